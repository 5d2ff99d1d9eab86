/*
 * Tracks one hero's saved progress (evolution, experience, armor and module levels) and turns it
 * into stats, ratings, prices and display text by indexing per-level lists in the HeroDefinition
 * found by heroName. Most values are read on demand from those lists with the current level as
 * index, so changing a field changes every derived value at once. Purchases go through
 * User.Instance.MakePurchase, then raise the local level, queue and send a command on RequestQueue
 * and notify GameDispatch. Level, PlayerValueArray and the animation and particle names are cached
 * in fields, and GainExperience and UpgradeModule reset the caches their changes would otherwise
 * leave out of date.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HeroProgress
{
    public string heroName;
    /// <summary>
    /// Count of evolutions bought; used directly as the index into the evolution stat lists and
    /// EvolutionPriceDefinitions, and split into tiers of PlayerConstants.subEvolutionCount by the
    /// two properties below.
    /// </summary>
    public int evolution;
    public int experience;
    /// <summary>
    /// A level of 0 here or in moduleLevel means nothing is built or installed; stat lists are read
    /// at level - 1 and price lists at level.
    /// </summary>
    public int armorLevel;
    public int moduleLevel;
    /// <summary>
    /// Only read by ModuleAbilityCooldownPercent in this class, where it is compared with the
    /// definition's moduleActiveAbilityRecharge.
    /// </summary>
    public int moduleAbilityCooldown;

    HeroDefinition _heroDefinition;
    /// <summary>
    /// Integer division gives the completed tier: with subEvolutionCount 3, evolutions 0 to 2 give
    /// 0 and 3 to 5 give 1.
    /// </summary>
    public int EvolutionLevel { get { return evolution / PlayerConstants.subEvolutionCount; } }
    /// <summary>
    /// Position 1 to subEvolutionCount within a tier: with 3 per tier, evolutions 1, 2, 3, 4 give
    /// 1, 2, 3, 1. At evolution 0 the C# remainder of -1 is -1, so the result is 0.
    /// </summary>
    public int EvolutionAtCurrentLevel { get { return ((evolution - 1) % PlayerConstants.subEvolutionCount) + 1; } }
    /// <summary>
    /// Looked up by heroName in MetaData.Instance.heroDefinitions through
    /// CollectionUtility.CachedValueForKey, with _heroDefinition passed by reference as its
    /// storage; nearly every property below goes through here.
    /// </summary>
    public HeroDefinition HeroDefinition { get { return CollectionUtility.CachedValueForKey<HeroDefinition>(MetaData.Instance.heroDefinitions, ref _heroDefinition, heroName, null); } }
    /// <summary>
    /// Copies only the persisted progress fields: moduleAbilityCooldown and every cached field
    /// start empty, so the copy derives everything afresh. The WithLevel descriptions raise
    /// moduleLevel on a copy to look at later levels without touching this hero.
    /// </summary>
    public HeroProgress Copy { get { return new HeroProgress() { heroName = heroName, evolution = evolution, experience = experience, armorLevel = armorLevel, moduleLevel = moduleLevel }; } }

    /// <summary>
    /// Start index for Level's search, so repeated reads do not rescan from 0; the search only
    /// moves forward, so this must not sit above the true level.
    /// </summary>
    int cachedLevel = 0;
    public int Level
    {
        get
        {
            // Level is the number of thresholds at or below experience, capped at the last index.
            // With thresholds 100, 250, 500, experience 120 stops at index 1 (250 > 120) giving
            // level 1, and 600 reaches the last index giving level 2. If cachedLevel is at or past
            // Count the loop is skipped and 0 is returned without touching the cache.
            for (int index = cachedLevel; index < HeroDefinition.levelExperiences.Count; index++)
            {
                if (index >= HeroDefinition.levelExperiences.Count - 1 || HeroDefinition.levelExperiences[index] > experience)
                {
                    cachedLevel = index;
                    return cachedLevel;
                }
            }

            return 0;
        }

        set
        {
            // The cache takes the requested level as given rather than being searched, so the
            // getter's next scan starts there.
            cachedLevel = value;
            // Level n starts at the threshold at index n-1 and level 0 at 0; an index past the end
            // falls back to the last threshold.
            experience = HeroDefinition.levelExperiences.ElementAtIndex(cachedLevel - 1, HeroDefinition.levelExperiences.LastElement(), 0);
        }
    }

    PlayerValueArray _playerValueArray;
    public PlayerValueArray PlayerValueArray
    {
        get
        {
            // Created on first use and pointed back at this hero through heroProgress; the stat
            // strings below read their totals from it by PlayerStat index.
            if (_playerValueArray == null)
            {
                _playerValueArray = new PlayerValueArray();
                _playerValueArray.heroProgress = this;
            }
            return _playerValueArray;
        }
    }

    public float PercentToNextLevel
    {
        get
        {
            int level = Level;
            // Threshold where the current level began, 0 for level 0. With thresholds 100, 250,
            // 500 and experience 175: level 1, current 100, next 250, so the result is 75 / 150 =
            // 0.5.
            int currentLevelExperience = HeroDefinition.levelExperiences.ElementAtIndex(level - 1, 0);
            // -1 past the last level makes the next check true; a hero at the top level with
            // experience at or past the last threshold is capped too, so both show 0 percent.
            int nextLevelExperience = HeroDefinition.levelExperiences.ElementAtIndex(level, -1);
            if (nextLevelExperience <= currentLevelExperience || experience >= nextLevelExperience)
                return 0.0f;

            float percent = (float)(experience - currentLevelExperience) / (nextLevelExperience - currentLevelExperience);
            return percent;
        }
    }

    #region gain experience
    public void GainExperience(int experienceGained)
    {
        // Read before adding so the comparison below sees exactly the level change caused by this
        // gain.
        int oldLevel = Level;
        experience += experienceGained;
        // Level's search only moves forward, so a loss searches again from level 0.
        if (experienceGained < 0)
            cachedLevel = 0;
        int newLevel = Level;

        // Raised on every call, even for a zero gain; the level event and the level-up dialog
        // follow only when the level differs, and the dialog is given the old level.
        GameDispatch.Instance.OnExperienceChanged(this);

        if (oldLevel != newLevel)
        {
            GameDispatch.Instance.OnLevelChanged(this);
            LevelUpDialogController.HeroLeveledUp(this, oldLevel);
        }
    }
    #endregion

    #region complete
    /// <summary>
    /// Levels are 0-based internally; players see one more.
    /// </summary>
    public int DisplayLevel { get { return Level + 1; } }
    /// <summary>
    /// A null next price means the price list has no entry at the current level, so no further
    /// purchase exists for that part.
    /// </summary>
    public bool ArmorComplete { get { return NextArmorUpgrade == null; } }
    public bool ModuleComplete { get { return NextModuleUpgrade == null; } }
    public bool EvolutionComplete { get { return NextEvolution == null; } }
    /// <summary>
    /// True at the last position of a tier; see EvolutionAtCurrentLevel.
    /// </summary>
    public bool EvolutionSubComplete { get { return EvolutionAtCurrentLevel == PlayerConstants.subEvolutionCount; } }
    #endregion

    #region unit stuff
    /// <summary>
    /// Evolution stats index by evolution directly and keep the last entry once evolution passes
    /// the list; level stats index by Level, and armor and module stats by level - 1 so level 0
    /// reads the 0 default.
    /// </summary>
    public float ArmorMultiplier { get { return HeroDefinition.evolutionArmors.ElementAtIndex(evolution, HeroDefinition.evolutionArmors.LastElement(), 0.0f); } }
    public float HealthMultiplier { get { return HeroDefinition.evolutionHealths.ElementAtIndex(evolution, HeroDefinition.evolutionHealths.LastElement(), 0.0f); } }
    public float StrengthMultiplier { get { return HeroDefinition.evolutionStrengths.ElementAtIndex(evolution, HeroDefinition.evolutionStrengths.LastElement(), 0.0f); } }
    public float SpeedMultiplier { get { return HeroDefinition.evolutionSpeeds.ElementAtIndex(evolution, HeroDefinition.evolutionSpeeds.LastElement(), 0.0f); } }
    public float ReactionTimeAdder { get { return HeroDefinition.evolutionReactionTimes.ElementAtIndex(evolution, HeroDefinition.evolutionReactionTimes.LastElement(), 0.0f); } }
    public float HealthAdder { get { return HeroDefinition.levelHealths.ElementAtIndex(Level, HeroDefinition.levelHealths.LastElement(), 0.0f); } }
    public float StrengthAdder { get { return HeroDefinition.levelStrengths.ElementAtIndex(Level, HeroDefinition.levelStrengths.LastElement(), 0.0f); } }
    public float ArmorArmorAdder { get { return HeroDefinition.armorArmors.ElementAtIndex(armorLevel - 1, HeroDefinition.armorArmors.LastElement(), 0.0f); } }
    public float ArmorCustomStat1Value { get { return HeroDefinition.armorCustomStat1Values.ElementAtIndex(armorLevel - 1, HeroDefinition.armorCustomStat1Values.LastElement(), 0.0f); } }
    public float ArmorCustomStat2Value { get { return HeroDefinition.armorCustomStat2Values.ElementAtIndex(armorLevel - 1, HeroDefinition.armorCustomStat2Values.LastElement(), 0.0f); } }
    public float ModuleStrengthAdder { get { return HeroDefinition.moduleStrengths.ElementAtIndex(moduleLevel - 1, HeroDefinition.moduleStrengths.LastElement(), 0.0f); } }
    /// <summary>
    /// Module ability values default to -1 at module level 0, which keeps both
    /// ModuleActiveAbilityAvailable and ModulePassiveAbilityAvailable false until a module is
    /// installed.
    /// </summary>
    public float ModuleActiveAbilityMagnitude { get { return HeroDefinition.moduleActiveAbilityMagnitudes.ElementAtIndex(moduleLevel - 1, HeroDefinition.moduleActiveAbilityMagnitudes.LastElement(), -1.0f); } }
    public float ModuleActiveAbilityDuration { get { return HeroDefinition.moduleActiveAbilityDurations.ElementAtIndex(moduleLevel - 1, HeroDefinition.moduleActiveAbilityDurations.LastElement(), -1.0f); } }
    public float ModulePassiveAbilityMagnitude { get { return HeroDefinition.modulePassiveAbilityMagnitudes.ElementAtIndex(moduleLevel - 1, HeroDefinition.modulePassiveAbilityMagnitudes.LastElement(), -1.0f); } }
    public float ModulePassiveAbilityDuration { get { return HeroDefinition.modulePassiveAbilityDurations.ElementAtIndex(moduleLevel - 1, HeroDefinition.modulePassiveAbilityDurations.LastElement(), -1.0f); } }

    #endregion


    #region string stuff
    #region stat names
    public static string StrengthString { get { return "Attack (ATK)"; } }
    public static string MaxArmorString { get { return "Armor (DEF)"; } }
    public static string MaxHealthString { get { return "Health (HP)"; } }
    public static string RangeString { get { return "Range"; } }
    public static string ReactionTimeString { get { return "Reflexes"; } }
    public static string CritFractionString { get { return "Crit Chance"; } }
    public static string StaggerForceString { get { return "Knockback"; } }
    public static string SpeedString { get { return "Speed"; } }
    public static string DazedDurationString { get { return "Recovery"; } }
    public static string HeroRatingString { get { return "Power Level"; } }
    #endregion

    #region level
    public static string LevelString { get { return "Level"; } }
    public static string ArmorLevelString { get { return "Level"; } }
    public static string ModuleLevelString { get { return "Level"; } }
    public static string ArmorLevelStringShort { get { return "Lvl"; } }
    public static string ModuleLevelStringShort { get { return "Lvl"; } }
    #endregion

    #region upgrade/build/evolve strings
    /// <summary>
    /// armorLevel 0 means nothing is built yet, so the first purchase is labelled as building
    /// rather than upgrading.
    /// </summary>
    public string UpgradeArmorActionString
    {
        get
        {
            if (armorLevel <= 0)
                return "Build";
            return "Upgrade";
        }
    }
    public string UpgradeModuleActionString
    {
        get
        {
            if (moduleLevel <= 0)
                return "Install";
            return "Upgrade";
        }
    }
    public string EvolveActionString
    {
        get
        {
            // True one step before a tier's last position, so the next purchase reaches
            // EvolutionSubComplete; with 3 per tier, evolutions 2 and 5 show Promote.
            if (EvolutionAtCurrentLevel == PlayerConstants.subEvolutionCount - 1)
                return "Promote";
            return "Evolve";
        }
    }
    public static string BuildActionString { get { return "Assemble"; } }
    #endregion

    #region level formatted strings
    public string LevelFormattedValue { get { return string.Format("{0} {1}", LevelString, DisplayLevel); } }
    public string ArmorLevelFormattedValue { get { return string.Format("{0} {1}", ArmorLevelString, armorLevel); } }
    public string ModuleLevelFormattedValue { get { return string.Format("{0} {1}", ModuleLevelString, moduleLevel); } }
    public string ArmorLevelFormattedValueShort { get { return string.Format("{0} {1}", ArmorLevelStringShort, armorLevel); } }
    public string ModuleLevelFormattedValueShort { get { return string.Format("{0} {1}", ModuleLevelStringShort, moduleLevel); } }
    #endregion

    #region stat formatted strings
    public static string PowerString { get { return "HP, DEF, ATK"; } }
    /// <summary>
    /// The format groups thousands and keeps at most one decimal: 1.5 prints as x1.5 and 2.0 as x2.
    /// </summary>
    public string PowerMultiplierFormattedValue { get { return string.Format("x{0:#,0.#}", ArmorMultiplier); } }
    public string SpeedMultiplierFormattedValue { get { return string.Format("x{0:#,0.##}", SpeedMultiplier); } }
    public string ReactionTimeAdderFormattedValue { get { return string.Format("+{0:#,0.##}", ReactionTimeAdder); } }

    /// <summary>
    /// These read stat totals from PlayerValueArray, indexed by casting the PlayerStat enum to int,
    /// so they include whatever sources have been applied to that array.
    /// </summary>
    public string StrengthFormattedValue { get { return string.Format("{0:#,0.##}", PlayerValueArray[(int)PlayerStat.Strength]); } }
    public string MaxArmorFormattedValue { get { return string.Format("{0:#,0.##}", PlayerValueArray[(int)PlayerStat.MaxArmor]); } }
    public string MaxHealthFormattedValue { get { return string.Format("{0:#,0.##}", PlayerValueArray[(int)PlayerStat.MaxHealth]); } }
    /// <summary>
    /// Displayed range is AttackRange plus AttackSize.
    /// </summary>
    public string RangeFormattedValue { get { return string.Format("{0:#,0.##}", PlayerValueArray[(int)PlayerStat.AttackRange] + PlayerValueArray[(int)PlayerStat.AttackSize]); } }
    public string ReactionTimeFormattedValue { get { return string.Format("{0:#,0.##}", PlayerValueArray[(int)PlayerStat.ReactionTime]); } }
    /// <summary>
    /// P1 formats a fraction as a percentage with one decimal, so 0.125 reads as 12.5 with the
    /// culture's percent sign.
    /// </summary>
    public string CritFractionFormattedValue { get { return string.Format("{0:P1}", PlayerValueArray[(int)PlayerStat.CritFraction]); } }
    public string StaggerForceFormattedValue { get { return string.Format("{0:#,0.##}", PlayerValueArray[(int)PlayerStat.StaggerForce]); } }
    public string SpeedFormattedValue { get { return string.Format("{0:#,0.##}", PlayerValueArray[(int)PlayerStat.Speed]); } }
    /// <summary>
    /// The trailing s is not a format character and is copied as a unit suffix: 2.5 gives 2.5s.
    /// </summary>
    public string DazedDurationFormattedValue { get { return string.Format("{0:#,0.##s}", PlayerValueArray[(int)PlayerStat.DazedDuration]); } }

    public string ArmorCustomStat1ModifierFormattedValue
    {
        get
        {
            // A format string from the definition takes precedence and receives the raw value as
            // argument 0; without one the generic sign-or-multiplier formatting is used.
            if (HeroDefinition.armorCustomStat1Format != null)
                return string.Format(HeroDefinition.armorCustomStat1Format, ArmorCustomStat1Value);

            return ArmorCustomStatFormattedValue(HeroDefinition.armorCustomStat1IsMultiplier, ArmorCustomStat1Value);
        }
    }

    public string ArmorCustomStat2ModifierFormattedValue
    {
        get
        {
            if (HeroDefinition.armorCustomStat2Format != null)
                return string.Format(HeroDefinition.armorCustomStat2Format, ArmorCustomStat2Value);
            return ArmorCustomStatFormattedValue(HeroDefinition.armorCustomStat2IsMultiplier, ArmorCustomStat2Value);
        }
    }

    /// <summary>
    /// Returns null when the modifier changes nothing, so callers must handle a missing string. A
    /// multiplier shows unless it is exactly 1 (1.5 gives x1.5); an adder gets an explicit plus
    /// when positive (2 gives +2), keeps its minus when negative, and 0 gives null.
    /// </summary>
    public static string ArmorCustomStatFormattedValue(bool isMultiplier, float value)
    {
        if (isMultiplier)
        {
            if (value != 1.0f)
                return string.Format("x{0:#,0.#}", value);
        }
        else if (value > 0f)
            return string.Format("+{0:#,0.#}", value);
        else if (value < 0f)
            return string.Format("{0:#,0.#}", value);

        return null;
    }

    public string ArmorArmorAdderFormattedValue { get { return string.Format("+{0:#,0.#}", ArmorArmorAdder); } }
    /// <summary>
    /// Unlike the Modifier variants, these show the stat's total from PlayerValueArray at the index
    /// of the definition's custom stat type.
    /// </summary>
    public string ArmorCustomStat1FormattedValue { get { return string.Format("{0:#,0.##}", PlayerValueArray[(int)HeroDefinition.armorCustomStat1Type]); } }
    public string ArmorCustomStat2FormattedValue { get { return string.Format("{0:#,0.##}", PlayerValueArray[(int)HeroDefinition.armorCustomStat2Type]); } }
    public string ModuleStrengthAdderFormattedValue { get { return string.Format("+{0:#,0.#}", ModuleStrengthAdder); } }
    #endregion

    #region ability descriptions
    public string ModuleActiveAbilityDescription
    {
        get
        {
            // Availability comes from the module values at the current module level; see
            // ModuleActiveAbilityAvailable.
            if (!ModuleActiveAbilityAvailable)
                return "Inactive. Level too low.";

            return HeroDefinition.ModuleActiveAbilityDescriptionDefinition.FormatAbilityDescription(ModuleActiveAbilityMagnitude, ModuleActiveAbilityDuration);
        }
    }

    public string ModulePassiveAbilityDescription
    {
        get
        {
            if (!ModulePassiveAbilityAvailable)
                return "Inactive. Level too low.";

            return HeroDefinition.ModulePassiveAbilityDescriptionDefinition.FormatAbilityDescription(ModulePassiveAbilityMagnitude, ModulePassiveAbilityDuration);
        }
    }

    public string ModuleActiveAbilityShortDescription
    {
        get
        {
            if (!ModuleActiveAbilityAvailable)
                return "<color=#FF1111>Locked</color>";

            return HeroDefinition.ModuleActiveAbilityDescriptionDefinition.FormatAbilityShortDescription(ModuleActiveAbilityMagnitude, ModuleActiveAbilityDuration);
        }
    }

    public string ModulePassiveAbilityShortDescription
    {
        get
        {
            if (!ModulePassiveAbilityAvailable)
                return "<color=#FF1111>Locked</color>";

            return HeroDefinition.ModulePassiveAbilityDescriptionDefinition.FormatAbilityShortDescription(ModulePassiveAbilityMagnitude, ModulePassiveAbilityDuration);
        }
    }

    public string ModuleActiveAbilityShortDescriptionWithLevel
    {
        get
        {
            if (!ModuleActiveAbilityAvailable)
            {
                // Raises a copy's module level until the ability turns on or no further upgrade
                // exists, then shows that level in red: from level 0 with the first positive
                // values at index 1, level 1 fails and level 2 succeeds, giving Lvl 2. The loop
                // ends because NextModuleUpgrade turns null once moduleLevel reaches the price
                // list's length.
                HeroProgress heroProgress = Copy;
                while (!heroProgress.ModuleActiveAbilityAvailable && heroProgress.NextModuleUpgrade != null)
                {
                    heroProgress.moduleLevel++;
                }
                return string.Format("<color=#FF1111>{0}</color>", heroProgress.ModuleLevelFormattedValueShort);
            }

            return ModuleActiveAbilityShortDescription;
        }
    }

    public string ModulePassiveAbilityShortDescriptionWithLevel
    {
        get
        {
            if (!ModulePassiveAbilityAvailable)
            {
                // Same search as the active ability, using the passive values.
                HeroProgress heroProgress = Copy;
                while (!heroProgress.ModulePassiveAbilityAvailable && heroProgress.NextModuleUpgrade != null)
                {
                    heroProgress.moduleLevel++;
                }
                return string.Format("<color=#FF1111>{0}</color>", heroProgress.ModuleLevelFormattedValueShort);
            }

            return ModulePassiveAbilityShortDescription;
        }
    }

    public string ModuleActiveAbilityDisplayNameWithQuestionMarks { get {
            // Hides the ability's name until it is available.
            if (!ModuleActiveAbilityAvailable)
                return "???";
            return HeroDefinition.ModuleActiveAbilityDescriptionDefinition.displayName;
        } }

    public string ModulePassiveAbilityDisplayNameWithQuestionMarks
    {
        get
        {
            if (!ModulePassiveAbilityAvailable)
                return "???";
            return HeroDefinition.ModulePassiveAbilityDescriptionDefinition.displayName;
        }
    }
    #endregion

    #region stat formatted string lines
    public List<string> StatNames
    {
        get
        {
            // Parallel to StatFormattedValues: both hold 17 entries in the same order, so an entry
            // added to one must go at the same position in the other. Each read builds a new list.
            return new List<string>()
        {
            HeroProgress.LevelString,
            HeroProgress.ArmorLevelString,
            HeroProgress.ModuleLevelString,
            HeroProgress.HeroRatingString,
            HeroProgress.StrengthString,
            HeroProgress.MaxArmorString,
            HeroProgress.MaxHealthString,
            HeroProgress.RangeString,
            HeroProgress.ReactionTimeString,
            HeroProgress.CritFractionString,
            HeroProgress.StaggerForceString,
            HeroProgress.SpeedString,
            HeroProgress.DazedDurationString,
            HeroDefinition.armorCustomStat1Name,
            HeroDefinition.armorCustomStat2Name,
            HeroDefinition.ModuleActiveAbilityDescriptionDefinition.displayName,
            HeroDefinition.ModulePassiveAbilityDescriptionDefinition.displayName,
        };
        }
    }

    public List<string> StatFormattedValues
    {
        get
        {

            return new List<string>()
        {
            this.DisplayLevel.ToString(),
            armorLevel.ToString(),
            moduleLevel.ToString(),
            HeroRating.ToString(),
            StrengthFormattedValue,
            MaxArmorFormattedValue,
            MaxHealthFormattedValue,
            RangeFormattedValue,
            ReactionTimeFormattedValue,
            CritFractionFormattedValue,
            StaggerForceFormattedValue,
            SpeedFormattedValue,
            DazedDurationFormattedValue,
            ArmorCustomStat1FormattedValue,
            ArmorCustomStat2FormattedValue,
            ModuleActiveAbilityShortDescription,
            ModulePassiveAbilityShortDescription,
        };
        }
    }
    #endregion

    public int HeroRating
    {
        get
        {
            // Level and evolution adders read 0 once past their lists, while the multiplier and
            // the armor and module adders keep the last entry; armor and module index at level - 1
            // so level 0 adds 0.
            float levelAdder = HeroDefinition.heroRatingLevelAdders.ElementAtIndex(Level, 0f);
            float evolutionAdder = HeroDefinition.heroRatingEvolutionAdders.ElementAtIndex(evolution, 0f);
            float evolutionMultiplier = HeroDefinition.heroRatingEvolutionMultipliers.ElementAtIndex(evolution, HeroDefinition.heroRatingEvolutionMultipliers.LastElement(), 0f);
            float armorAdder = HeroDefinition.heroRatingArmorAdders.ElementAtIndex(armorLevel - 1, HeroDefinition.heroRatingArmorAdders.LastElement(), 0f);
            float moduleAdder = HeroDefinition.heroRatingModuleAdders.ElementAtIndex(moduleLevel - 1, HeroDefinition.heroRatingModuleAdders.LastElement(), 0f);

            // All four adders are summed before the evolution multiplier applies: adders 10, 5, 3
            // and 2 with multiplier 1.5 give 30.
            return Mathf.RoundToInt(((levelAdder + evolutionAdder + armorAdder + moduleAdder) * evolutionMultiplier));
        }
    }
    #endregion

    #region upgrading/evolving
    #region evolve hero
    public bool EvolveHero(VoidDelegate retryDelegate = null, VoidDelegate failDelegate = null, VoidDelegate successDelegate = null)
    {
        // The purchase is attempted first; on failure nothing changes and the retry and fail
        // delegates are handed to MakePurchase.
        if (!User.Instance.MakePurchase(NextEvolution, "Evolve Hero", false, retryDelegate, failDelegate))
        {
            return false;
        }

        // Local state changes before the command is queued, and the command carries only the
        // hero's name, not the new evolution.
        evolution++;

		UpgradeHeroCommand command = new UpgradeHeroCommand();
		command.heroName = heroName;
		MonoBehaviorSingleton<RequestQueue>.Instance.AddRequest(command);
		MonoBehaviorSingleton<RequestQueue>.Instance.SendRequests();

        // The success callback runs before OnEvolutionChanged is raised, and both see the new
        // evolution.
        if (successDelegate != null)
            successDelegate();

		GameDispatch.Instance.OnEvolutionChanged(this);

        return true;
    }
    #endregion

    #region upgrade armor
    public bool UpgradeArmor(VoidDelegate retryDelegate = null, VoidDelegate failDelegate = null, VoidDelegate successDelegate = null)
    {
        // Same sequence as EvolveHero: purchase, raise the level, queue and send the command, run
        // the callback, then raise the event.
        if (!User.Instance.MakePurchase(NextArmorUpgrade, "Upgrade Armor", false, retryDelegate, failDelegate))
        {
            return false;
        }

        armorLevel++;

		UpgradeArmorCommand command = new UpgradeArmorCommand();
		command.heroName = HeroDefinition.name;
        MonoBehaviorSingleton<RequestQueue>.Instance.AddRequest(command);
        MonoBehaviorSingleton<RequestQueue>.Instance.SendRequests();

        if (successDelegate != null)
			successDelegate();

		GameDispatch.Instance.OnArmorChanged(this);

        return true;
    }
    #endregion

    #region upgrade module
    public bool UpgradeModule(VoidDelegate retryDelegate = null, VoidDelegate failDelegate = null, VoidDelegate successDelegate = null)
    {
        // Same sequence as EvolveHero, followed by clearing the animation and particle name
        // caches.
        if (!User.Instance.MakePurchase(NextModuleUpgrade, "Upgrade Module", false, retryDelegate, failDelegate))
        {
            return false;
        }

        moduleLevel++;

        UpgradeModuleCommand command = new UpgradeModuleCommand();
        command.heroName = heroName;
        MonoBehaviorSingleton<RequestQueue>.Instance.AddRequest(command);
        MonoBehaviorSingleton<RequestQueue>.Instance.SendRequests();

        if (successDelegate != null)
            successDelegate();

        GameDispatch.Instance.OnModuleChanged(this);

		// Module level picks the animation set, so cached particle and animation names are cleared
		// after an install or upgrade.
		_attackParticleStrings = null;
		_ultraIntroParticleString = _ultraParticleString = _idleAnimation = null;

        return true;
    }
    #endregion

    #region next prices
    /// <summary>
    /// The next purchase for level n is the price entry at index n; once the level equals the
    /// list's length this is null, which marks the part complete. With three armor prices,
    /// armorLevel 3 gives null.
    /// </summary>
    public ItemPriceDefinition NextArmorUpgrade { get { return HeroDefinition.ArmorUpgradePriceDefinitions.ElementAtIndex(armorLevel, null); } }
    public ItemPriceDefinition NextModuleUpgrade { get { return HeroDefinition.ModuleUpgradePriceDefinitions.ElementAtIndex(moduleLevel, null); } }
    public ItemPriceDefinition NextEvolution { get { return HeroDefinition.EvolutionPriceDefinitions.ElementAtIndex(evolution, null); } }
    #endregion

    #region item defs
    public ItemDefinition ArmorPiece
    {
        get
        {
            // Reads the price entry that bought the current level (index level - 1) and returns
            // the hero-component item among its costs, which may be null.
            ItemPriceDefinition priceDefinition = HeroDefinition.ArmorUpgradePriceDefinitions.ClampedElementAtIndex(armorLevel - 1);
            return priceDefinition.HeroComponentItemDefinition;
        }
    }
    public ItemDefinition ModulePiece
    {
        get
        {
            ItemPriceDefinition priceDefinition = HeroDefinition.ModuleUpgradePriceDefinitions.ClampedElementAtIndex(moduleLevel - 1);
            return priceDefinition.HeroComponentItemDefinition;
        }
    }
    public ItemDefinition HeroPiece
    {
        get
        {
            ItemPriceDefinition priceDefinition = HeroDefinition.EvolutionPriceDefinitions.ClampedElementAtIndex(evolution - 1);
            return priceDefinition.HeroComponentItemDefinition;
        }
    }

    /// <summary>
    /// The null check short-circuits, so CanAffordPurchase is only asked about an existing price.
    /// </summary>
    public bool CanUpgradeArmor { get { return NextArmorUpgrade != null && User.Instance.CanAffordPurchase(NextArmorUpgrade); } }
    public bool CanUpgradeModule { get {  return NextModuleUpgrade != null && User.Instance.CanAffordPurchase(NextModuleUpgrade); } }
    public bool CanEvolveHero { get { return NextEvolution != null && User.Instance.CanAffordPurchase(NextEvolution); } }

	#region utilities
	/// <summary>
	/// Counts affordable purchases, from 0 to 3.
	/// </summary>
	public int UpgradeCount
	{
		get
		{
			int count = 0;

			if (CanUpgradeArmor) count++;
			if (CanUpgradeModule) count++;
			if (CanEvolveHero) count++;

			return count;
		}
	}

	public bool HasBeenUpgraded
	{
		get
		{
			return (evolution >= 1 || armorLevel >= 1 || moduleLevel >= 1);
		}
	}
	#endregion
	#endregion
	#endregion


	#region module stuff
	/// <summary>
	/// Any installed module switches to the module animation set and attack count; evolution and
	/// armor leave them unchanged, which is why only UpgradeModule clears the name caches.
	/// </summary>
	public int AttackAnimationCount { get { if (moduleLevel > 0) return HeroDefinition.moduleAttackAnimationCount; return HeroDefinition.defaultAttackAnimationCount; } }
	public string AnimationSet { get { if (moduleLevel > 0) return HeroDefinition.moduleAnimationSet; return HeroDefinition.defaultAnimationSet; } }

	private List<string> _attackParticleStrings;
	public List<string> AttackParticleStrings
	{
		get
		{
			// Cached, and refilled only after UpgradeModule clears it.
			if (_attackParticleStrings == null)
			{
				_attackParticleStrings = new List<string>();
				// Builds one name per attack index: set X with two attacks gives X/Attack0 and
				// X/Attack1.
				for (int index = 0; index < AttackAnimationCount; index++)
					_attackParticleStrings.Add(string.Format("{0}/Attack{1}", AnimationSet, index));
			}
			return _attackParticleStrings;
		}
	}

	private string _ultraIntroParticleString;
	public string UltraIntroParticleString
	{
		get
		{
			if (_ultraIntroParticleString == null)
			{
				// Cleared by UpgradeModule, so a module install picks up its animation set.
				_ultraIntroParticleString = string.Format("{0}/AttackUltraIntro", AnimationSet);
			}
			return _ultraIntroParticleString;
		}
	}

	private string _ultraParticleString;
	public string UltraParticleString
	{
		get
		{
			if (_ultraParticleString == null)
			{
				_ultraParticleString = string.Format("{0}/AttackUltra", AnimationSet);
			}
			return _ultraParticleString;
		}
	}

	private string _idleAnimation;
	public string IdleAnimation
	{
		get
		{
			if (_idleAnimation == null)
			{
				_idleAnimation = string.Format("{0}/Idle", AnimationSet); 
			}
			return _idleAnimation;
		}
	}

    /// <summary>
    /// Either a positive duration or a positive magnitude turns the ability on; the -1 defaults at
    /// module level 0 leave it off.
    /// </summary>
    public bool ModuleActiveAbilityAvailable { get { return ModuleActiveAbilityDuration > 0 || ModuleActiveAbilityMagnitude > 0; } }
    public bool ModulePassiveAbilityAvailable { get { return ModulePassiveAbilityDuration > 0 || ModulePassiveAbilityMagnitude > 0; } }

	/// <summary>
	/// Ratio of moduleAbilityCooldown to the definition's recharge, clamped to 0..1: 5 of 20 gives
	/// 0.25, and 30 of 20 gives 1.
	/// </summary>
	public float ModuleAbilityCooldownPercent { get { return Mathf.Clamp((float)moduleAbilityCooldown / HeroDefinition.moduleActiveAbilityRecharge, 0.0f, 1.0f); }  }
	#endregion

    /// <summary>
    /// Tags passed with every SetAdder and SetMultiplier call here, so the Unapply methods can
    /// remove these contributions by tag through UnsetSource.
    /// </summary>
    private string armorSource = "ArmorStatSource";
    private string moduleSource = "ModuleStatSource";
    public void ApplyArmorStats(PlayerValueArray playerValueArray)
    {
        // At armor level 0 nothing is set, and values set earlier under armorSource stay until
        // UnapplyArmorStats is called.
        if (armorLevel <= 0)
            return;

        playerValueArray.SetAdder(PlayerStat.MaxArmor, ArmorArmorAdder, armorSource);
        // Each custom stat is skipped when its type is None and otherwise goes in as a multiplier
        // or an adder according to the definition's flag.
        if (HeroDefinition.armorCustomStat1Type != PlayerStat.None)
        {
            if (HeroDefinition.armorCustomStat1IsMultiplier)
                playerValueArray.SetMultiplier(HeroDefinition.armorCustomStat1Type, ArmorCustomStat1Value, armorSource);
            else
                playerValueArray.SetAdder(HeroDefinition.armorCustomStat1Type, ArmorCustomStat1Value, armorSource);
        }
        if (HeroDefinition.armorCustomStat2Type != PlayerStat.None)
        {
            if (HeroDefinition.armorCustomStat2IsMultiplier)
                playerValueArray.SetMultiplier(HeroDefinition.armorCustomStat2Type, ArmorCustomStat2Value, armorSource);
            else
                playerValueArray.SetAdder(HeroDefinition.armorCustomStat2Type, ArmorCustomStat2Value, armorSource);
        }
    }

    public void UnapplyArmorStats(PlayerValueArray playerValueArray)
    {
        playerValueArray.UnsetSource(armorSource);
    }

    public void ApplyModuleStats(PlayerValueArray playerValueArray)
    {
        // The module contributes only a Strength adder, and nothing at module level 0.
        if (moduleLevel <= 0)
            return;

        playerValueArray.SetAdder(PlayerStat.Strength, ModuleStrengthAdder, moduleSource);
    }

    public void UnapplyModuleStats(PlayerValueArray playerValueArray)
    {
        playerValueArray.UnsetSource(moduleSource);
    }
}
