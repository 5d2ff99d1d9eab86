using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One level of a region: its segments, goals (a goal of zero or less is no goal), rewards, drops,
/// story boards, hero requirements and the energy price per difficulty. The id is the level
/// number, which orders the levels.
/// </summary>
public class LevelDefinition : IComparable<LevelDefinition>
{
	public string id;
	public string displayName;
	public string regionName;
	public LevelDescription levelDescription;
	public string music;
	/// <summary>
	/// The hero walks forward by itself; otherwise it holds its ground.
	/// </summary>
	public bool running;
	public List<string> segments;
	public float distanceGoal;
	public float tossGoal;
	public int comboGoal;
	public int killGoal;
	public List<string> killGoalEnemyNames;
	public int comboRewardTarget;
	public int comboReward;
	public int healthReward;
	public int flawlessReward;
	/// <summary>
	/// Drop name to chance.
	/// </summary>
	public Dictionary<string, float> dropChances;
	public string preStoryBoardName;
	public string postStoryBoardName;
	public List<string> requiredHeroes;
	public int minimumHeroRating;
	public int recommendedHeroRating;
	/// <summary>
	/// Game difficulty id to the name of the item price paid to play.
	/// </summary>
	public Dictionary<int, string> costNames;

	private RegionDefinition _regionDefinition;
	private StoryBoardDefinition _preStoryBoardDefinition;
	private StoryBoardDefinition _postStoryBoardDefinition;
	private List<HeroDefinition> _requiredHeroDefinitions;
	private Dictionary<ItemDefinition, RandomItemDefinitionDetail> _randomItemDefinitionDetails;

	public static LevelDefinition LevelDefinitionForId(string id)
	{
		return MetaData.Instance.levelDefinitions.ValueForKey(id);
	}

	public int CompareTo(LevelDefinition other)
	{
		return int.Parse(id).CompareTo(int.Parse(other.id));
	}

	public RegionDefinition RegionDefinition { get {
		return MetaData.Instance.regionDefinitions.CachedValueForKey(ref _regionDefinition, regionName, null);
	}}

	public LevelDescription LevelDescription { get {
		if (levelDescription == null)
		{
			levelDescription = new LevelDescription();
		}
		return levelDescription;
	}}

	public bool HasDistanceGoal { get { return distanceGoal > 0; } }
	public bool HasKillGoal { get { return killGoal > 0; } }
	public bool HasComboGoal { get { return comboGoal > 0; } }
	public bool HasTossGoal { get { return tossGoal > 0; } }

	#region progress
	/// <summary>
	/// Never null: the user creates an empty progress on first access.
	/// </summary>
	public LevelProgress LevelProgress { get { return User.Instance.LevelProgress(id); } }
	public bool Completed { get { return LevelProgress.Completed; } }
	public int Attempts { get { return LevelProgress.Attempts; } }
	public int CompletedStarCount { get { return LevelProgress.CompletedStarCount; } }
	public int StarCount(GameDifficultyDefinition gameDifficultyDefinition)
	{
		return LevelProgress.StarCount(gameDifficultyDefinition);
	}
	/// <summary>
	/// Three stars on each difficulty.
	/// </summary>
	public int MaximumStarCount { get { return LevelProgress.MaxStars * MetaData.Instance.gameDifficultyDefinitions.Count; } }

	/// <summary>
	/// A level opens on a difficulty its region has unlocked once the level numbered before it has
	/// a star on that difficulty; the first level and the user's ungated levels need only the
	/// region.
	/// </summary>
	public bool UnlockedForAnyDifficulty { get {
		LevelDefinition previousLevelDefinition = LevelDefinitionForId((int.Parse(id) - 1).ToString());
		foreach (GameDifficultyDefinition gameDifficultyDefinition in MetaData.Instance.gameDifficultyDefinitions.Values)
		{
			if (RegionDefinition.UnlockedDifficulty(gameDifficultyDefinition) && (previousLevelDefinition == null || User.Instance.UngatedLevels.Contains(id) || previousLevelDefinition.StarCount(gameDifficultyDefinition) > 0))
			{
				return true;
			}
		}
		return false;
	}}
	#endregion

	#region story boards
	public StoryBoardDefinition PreStoryBoardDefinition { get {
		return MetaData.Instance.storyBoardDefinitions.CachedValueForKey(ref _preStoryBoardDefinition, preStoryBoardName, null);
	}}

	public StoryBoardDefinition PostStoryBoardDefinition { get {
		return MetaData.Instance.storyBoardDefinitions.CachedValueForKey(ref _postStoryBoardDefinition, postStoryBoardName, null);
	}}
	#endregion

	#region heroes and price
	/// <summary>
	/// Null when any hero may play.
	/// </summary>
	public List<HeroDefinition> RequiredHeroDefinitions { get {
		return MetaData.Instance.heroDefinitions.CachedValuesForKeys(ref _requiredHeroDefinitions, requiredHeroes);
	}}

	/// <summary>
	/// Ratings scale with the difficulty, e.g. 300 at a 1.5 multiplier gives 450.
	/// </summary>
	public int MinimumHeroRatingForDifficulty(GameDifficultyDefinition gameDifficultyDefinition)
	{
		return Mathf.RoundToInt(minimumHeroRating * gameDifficultyDefinition.heroRatingMultiplier);
	}

	public int RecommendedHeroRatingForDifficulty(GameDifficultyDefinition gameDifficultyDefinition)
	{
		return Mathf.RoundToInt(recommendedHeroRating * gameDifficultyDefinition.heroRatingMultiplier);
	}

	/// <summary>
	/// Null when the level has no price for that difficulty.
	/// </summary>
	public ItemPriceDefinition CostForDifficulty(int gameDifficultyDefinitionId)
	{
		return MetaData.Instance.itemPriceDefinitions.ValueForKey(costNames.ValueForKey(gameDifficultyDefinitionId));
	}
	#endregion

	/// <summary>
	/// The possible drops, one detail per item; drops of the same item add their ranges to it.
	/// </summary>
	public Dictionary<ItemDefinition, RandomItemDefinitionDetail> RandomItemDefinitionDetails { get {
		if (_randomItemDefinitionDetails == null)
		{
			_randomItemDefinitionDetails = new Dictionary<ItemDefinition, RandomItemDefinitionDetail>();
			if (dropChances != null)
			{
				foreach (KeyValuePair<string, float> entry in dropChances)
				{
					DropDefinition dropDefinition = MetaData.Instance.dropDefinitions.ValueForKey(entry.Key);
					if (dropDefinition == null || dropDefinition.ItemDefinition == null)
					{
						continue;
					}
					if (!_randomItemDefinitionDetails.ContainsKey(dropDefinition.ItemDefinition))
					{
						_randomItemDefinitionDetails.Add(dropDefinition.ItemDefinition, new RandomItemDefinitionDetail(dropDefinition.ItemDefinition));
					}
					_randomItemDefinitionDetails[dropDefinition.ItemDefinition].AddRange(dropDefinition.dropRates, entry.Value);
				}
			}
		}
		return _randomItemDefinitionDetails;
	}}
}
