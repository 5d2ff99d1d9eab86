/*
 * Holds one region's map data and derives its progress from the levels that MetaData groups under
 * its regionName. The level map and the locking level are fetched lazily and cached, and star
 * totals are summed over those levels. Unlocked combines having levels with the locking level's
 * completion, and UnlockedDifficulty also compares collected stars against the per-difficulty lock
 * in difficultyStarLocks. The static members scan every region in MetaData, or every level
 * progress in User, to count unlocked or attempted regions.
 */
using System.Collections.Generic;
using UnityEngine;

public class RegionDefinition {
    public string regionName;
    public string displayName;
    public string longDisplayName;
	public string prefabName;
    public string levelCompletedRequirement;
    /// <summary>
    /// Keyed by difficulty id, with the number of completed stars needed as the value. StarLock
    /// indexes it directly, so it must be set before any difficulty query.
    /// </summary>
    public Dictionary<int, int> difficultyStarLocks;
    
    public float xPosition;
    public float yPosition;

    public string sprite;
    public float mapWidth;
    public float mapHeight;

    /// <summary>
    /// The cache is filled on the first non-null lookup. A null result is not cached, so the lookup
    /// repeats until MetaData has levels for regionName.
    /// </summary>
    private Dictionary<string, LevelDefinition> _levelDefinitions;
    private LevelDefinition _lockingLevelDefinition;

    public static RegionDefinition RegionDefinitionForName(string regionName) {
        return MetaData.Instance.regionDefinitions.ValueForKey(regionName);
    }
    //accessors
    public Dictionary<string, LevelDefinition> LevelDefinitions {
        get {
            if (_levelDefinitions == null) {
                _levelDefinitions = MetaData.Instance.LevelDefinitionsByRegion.ValueForKey(regionName);
            }
            return _levelDefinitions;
        }
    }
    /// <summary>
    /// Sums each level's CompletedStarCount, and returns zero when the region has no level map.
    /// </summary>
    public int CompletedStarCount {
        get {
            if (LevelDefinitions == null) {
                return 0;
            }
            int starsCollected = 0;
            foreach (LevelDefinition levelDefinition in LevelDefinitions.Values) {
                starsCollected += levelDefinition.CompletedStarCount;
            }
            return starsCollected;
        }
    }
    /// <summary>
    /// Same sum as CompletedStarCount, but it uses each level's StarCount for the given difficulty.
    /// </summary>
    public int CompletedStarCountForDifficulty(GameDifficultyDefinition gameDifficultyDefinition) {
        if (LevelDefinitions == null) {
            return 0;
        }
        int starsCollected = 0;
        foreach (LevelDefinition levelDefinition in LevelDefinitions.Values) {
            starsCollected += levelDefinition.StarCount(gameDifficultyDefinition);
        }
        return starsCollected;
    }
    /// <summary>
    /// Sums each level's own MaximumStarCount, so levels may contribute different maxima, unlike
    /// MaximumStarCountPerDifficulty.
    /// </summary>
    public int MaximumStarCount {
        get {
            if (LevelDefinitions == null) {
                return 0;
            }
            int maximumStarCount = 0;
            foreach (LevelDefinition levelDefinition in LevelDefinitions.Values) {
                maximumStarCount += levelDefinition.MaximumStarCount;
            }
            return maximumStarCount;
        }
    }
    public int MaximumStarCountPerDifficulty {
        get {
            if (LevelDefinitions == null) {
                return 0;
            }
            // Counts every level as able to earn LevelProgress.MaxStars; for example, 4 levels
            // with a MaxStars of 3 give 12.
            return LevelDefinitions.Count * LevelProgress.MaxStars;
        }
    }
    /// <summary>
    /// When a region has a locking level, only a completed LevelProgress on that level unlocks it.
    /// A locking level whose LevelProgress is null keeps the region locked.
    /// </summary>
    public bool Unlocked {
        get {
            // if has no levels
            if (!HasLevels) {
                return false;
            }
            
            // if there is no locking level, or if its locking level is completed
            if (
                LockingLevelDefinition == null ||
                (LockingLevelDefinition.LevelProgress != null && LockingLevelDefinition.LevelProgress.Completed)
            ) {
                return true;
            }

            return false;
        }
    }
    public bool HasLevels {
        get {
            return LevelDefinitions != null && LevelDefinitions.Count > 0;
        }
    }
    public bool UnlockedDifficulty(GameDifficultyDefinition gameDifficultyDefinition) {
        // Written as not-less-than, so the region must be unlocked and CompletedStarCount must
        // reach the lock. With a lock of 10, 10 collected stars pass and 9 fail.
        return Unlocked && !(CompletedStarCount < StarLock(gameDifficultyDefinition));
    }
    /// <summary>
    /// A difficulty with no entry has a lock of zero, which any non-negative star count passes.
    /// </summary>
    public int StarLock(GameDifficultyDefinition gameDifficultyDefinition) {
        if (difficultyStarLocks.ContainsKey(gameDifficultyDefinition.id)) {
            return difficultyStarLocks[gameDifficultyDefinition.id];
        }
        return 0;
    }
    public LevelDefinition LockingLevelDefinition {
        get {
            // Resolved once and then cached. A null levelCompletedRequirement skips the lookup,
            // and the property keeps returning null.
            if (_lockingLevelDefinition == null && levelCompletedRequirement != null) {
                _lockingLevelDefinition = LevelDefinition.LevelDefinitionForId(levelCompletedRequirement);
            }
            return _lockingLevelDefinition;
        }
    }
    /// <summary>
    /// Recomputed on each call by counting every region in MetaData whose Unlocked is true.
    /// </summary>
    public static int RegionsUnlocked {
        get {
            int unlockedCount = 0;
            foreach (RegionDefinition regionDefinition in MetaData.Instance.regionDefinitions.Values) {
                if (regionDefinition.Unlocked) {
                    unlockedCount++;
                }
            }
            return unlockedCount;
        }
    }
    public static int RegionsWithAttempts {
        get {
            // A set is used so that a region with several attempted levels is counted once.
            HashSet<RegionDefinition> regionDefinitions = new HashSet<RegionDefinition>();
            // Progress ids that have no level definition in MetaData are skipped.
            foreach (string id in User.Instance.levelProgresses.Keys) {
                LevelDefinition levelDefinition = MetaData.Instance.levelDefinitions.ValueForKey(id);
                if (levelDefinition == null) {
                    continue;
                }
		        if (levelDefinition.Attempts > 0) {
                    regionDefinitions.Add(levelDefinition.RegionDefinition);
                }
            }
            return regionDefinitions.Count;
        }
    }
    /// <summary>
    /// Falls back to displayName when no long name is set.
    /// </summary>
    public string LongDisplayName {
        get {
            if (longDisplayName == null) {
                return displayName;
            }
            return longDisplayName;
        }
    }
}
