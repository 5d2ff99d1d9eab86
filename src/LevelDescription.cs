/*
 * Holds two text variants describing a level: in-game and dialog.
 */
using UnityEngine;

public class LevelDescription
{
	public string inGameDescription;
	public string dialogDescription;
}
