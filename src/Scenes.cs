/*
 * Scene names as compile-time string constants, so every reference uses one spelling.
 */
using UnityEngine;

public class Scenes
{
	public const string Game = "Game";
	public const string Home = "Home";
	public const string RegionalMap = "RegionalMap";
	public const string PreTitle = "PreTitle";
	public const string Title = "Title";
	public const string WorldMap = "WorldMap";
	public const string Preload = "Preload";
}
