/*
 * Plain data for one difficulty level: its id, parent id and display name, scaling multipliers
 * that default to 1, and a node colour.
 */
using UnityEngine;

public class GameDifficultyDefinition
{
	public int id;
	public int parentId;
	public string displayName;
	public float maxHealthMultiplier = 1f;
	public float moveSpeedMultiplier = 1f;
	public float strengthMultiplier = 1f;
	public float windUpMultiplier = 1f;
	public float windDownMultiplier = 1f;
	public float dropMultiplier = 1f;
	public float experienceMultiplier = 1f;
	public float postGameCoinMultiplier = 1f;
	public float heroRatingMultiplier = 1f;
	public Color nodeColor = Color.cyan;
}
