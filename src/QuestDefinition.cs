/*
 * Holds one quest's configuration and answers, against the current user's state, whether it is in
 * progress, completed, unlocked or available. AvailableQuests walks each root quest's tree
 * depth-first. A completed quest opens its children, an available one is collected, and a quest
 * that is in progress or blocked by a hero or region requirement stops that branch. Quest, region
 * and item definitions are looked up by name in MetaData, while progress and completion come from
 * User.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class QuestDefinition
{

	public string name;

	public string parentName;

	public string displayName;

	public List<string> childrenNames;

	public string platform;

	public string questProgressType;

	public float progressTarget;

	public string itemName;

	public string heroName;

	public bool requiresHeroOwned;

	public int time;

	public string enemyKeyword;

	public string rewardName;

	public int rewardAmount;

	public string regionName;

	public string levelId;

	public int gameDifficultyId;

	public string goalText;

	public static HashSet<QuestDefinition> AvailableQuests()
	{
		HashSet<QuestDefinition> available = new HashSet<QuestDefinition>();
		// A HashSet merges the results, so a quest reached from more than one root appears once.
		foreach (QuestDefinition rootQuestDefinition in MetaData.Instance.RootQuestDefinitions)
		{
			available.UnionWith(rootQuestDefinition.FirstAvailableQuestDefinitions());
		}

		return available;
	}

	private HashSet<QuestDefinition> FirstAvailableQuestDefinitions()
	{
		HashSet<QuestDefinition> available = new HashSet<QuestDefinition>();

		// An explicit stack gives a depth-first walk without recursion; children pushed later are
		// evaluated first.
		Stack<QuestDefinition> toEval = new Stack<QuestDefinition>();
		toEval.Push(this);

		while (toEval.Count > 0)
		{
			QuestDefinition questDefinition = toEval.Pop();
			// The order of tests matters: Available is checked only after the first two tests, so
			// the last branch is reached only when requirements are met, the quest is not in
			// progress and it is completed. Only then do its children become candidates.
			if (!questDefinition.RequirementsMet)
			{
				// Skip Quests that don't meet requirements
			}
			else if (questDefinition.InProgress)
			{
				// Skip Quests that are in progress
			}
			else if (questDefinition.Available)
			{
				// Quest is not in progress and is eligible, add it to the list and continue to next
				available.Add(questDefinition);
			}
			else if (questDefinition.childrenNames != null)
			{
				// Quest is not in progress or completed, add all eligible children
				foreach (string childName in questDefinition.childrenNames)
				{
					// Child names with no matching definition are skipped rather than causing a
					// lookup failure.
					if (MetaData.Instance.questDefinitions.ContainsKey(childName))
					{
						toEval.Push(MetaData.Instance.questDefinitions[childName]);
					}
				}
			}
		}

		return available;
	}

	public bool NetworkAchievement
	{
		get
		{
			// A non-empty platform marks the quest as a network achievement. Such quests get no
			// item reward on collection and are left out of the quest dialog and the toasts.
			return (false == string.IsNullOrEmpty(platform));
		}
	}

	public bool Available
	{
		get
		{
			if (InProgress || Completed)
			{
				return false;
			}
			if (false == RequirementsMet)
			{
				return false;
			}
			return true;
		}
	}

	public bool RequirementsMet
	{
		get
		{
			// The hero check applies only when heroName is set and requiresHeroOwned is true.
			if ( (heroName != null) && (requiresHeroOwned == true) && (User.Instance.OwnsHero(heroName) == false))
			{
				return false;
			}

			// When no region definition is found for regionName, the region condition passes; only
			// a found but locked region blocks the quest.
			RegionDefinition regionDefinition = CollectionUtility.ValueForKey(MetaData.Instance.regionDefinitions, regionName);
			if (regionDefinition != null && !regionDefinition.Unlocked)
			{
				return false;
			}

			return true;
		}
	}

	private ItemDefinition _rewardItemDefinition;
	public ItemDefinition RewardItemDefinition
	{
		get
		{
			return CollectionUtility.CachedValueForKey(MetaData.Instance.itemDefinitions, ref _rewardItemDefinition, rewardName);
		}
	}

	public float NetworkAchievementProgress
	{
		get
		{
			// Completed quests report 100 even though Collect removes their entry from
			// QuestProgresses.
			if (Completed)
			{
				return 100f;
			}

			QuestProgress questProgress = CollectionUtility.ValueForKey(User.Instance.QuestProgresses, name);
			if (questProgress == null)
			{
				return 0f;
			}

			// Progress over its target, scaled by 100 and clamped, so 2 of 5 becomes 40 and anything
			// past the target becomes 100.
			return Mathf.Clamp(questProgress.Progress / questProgress.ProgressTarget * 100f, 0f, 100f);
		}
	}

	public bool Root
	{
		get
		{
			return (string.IsNullOrEmpty(parentName));
		}
	}

	public bool InProgress
	{
		get
		{
			// A quest counts as in progress while User holds a QuestProgress under its name;
			// Collect removes that entry.
			return User.Instance.QuestProgresses.ContainsKey(name);
		}
	}

	public bool Completed
	{
		get
		{
			// A missing user or completion set is treated as not completed.
			if (User.Instance == null || User.Instance.QuestsCompleted == null)
			{
				return false;
			}

			return User.Instance.QuestsCompleted.Contains(name);
		}
	}
}
