/*
 * Holds the tuning data for one hero: combat values, stat tables for levels, evolutions, modules
 * and armor, and names that point into shared lookup tables. The reference properties resolve
 * those names or types against MetaData.Instance collections through CollectionUtility. Each
 * passes a private backing field by ref and null as the fallback, so MetaData must be loaded
 * before the first read. Other properties build resource names by appending fixed suffixes. Unlock
 * and upsell state are read from User.Instance on every access.
 */
using System;
using System.Collections.Generic;

public class HeroDefinition
{
	public string displayDescription = string.Empty;
	public float defaultReactionTime = 3.0f;
	public int comboCountForHalfMaxSpeed = 40;
	public int comboCountForHalfMaxStagger = 60;
	public float comboMaxExtraSpeed = 3.0f;
	public float comboMaxExtraStagger = 250;
	public string moduleDisplayDescription = string.Empty;
	public string armorDisplayDescription = string.Empty;

	/// <summary>
	/// Looks up buildStoryBoardName in the story board definitions; null is passed as the fallback
	/// value.
	/// </summary>
	public StoryBoardDefinition BuildStoryBoard
	{
		get
		{
			return CollectionUtility.CachedValueForKey (MetaData.Instance.storyBoardDefinitions, ref _buildStoryBoard, buildStoryBoardName, null);
		}
	}

	/// <summary>
	/// The armor, module and evolution price properties all resolve their name lists against the
	/// same itemPriceDefinitions table, and each has its own backing list.
	/// </summary>
	public List<ItemPriceDefinition> ArmorUpgradePriceDefinitions
	{
		get
		{
			return CollectionUtility.CachedValuesForKeys<string, ItemPriceDefinition> (MetaData.Instance.itemPriceDefinitions, ref _armorUpgradePriceDefinitions, armorUpgradePriceNames);
		}
	}

	public List<ItemPriceDefinition> ModuleUpgradePriceDefinitions
	{
		get
		{
			return CollectionUtility.CachedValuesForKeys<string, ItemPriceDefinition> (MetaData.Instance.itemPriceDefinitions, ref _moduleUpgradePriceDefinitions, moduleUpgradePriceNames);
		}
	}

	public List<ItemPriceDefinition> EvolutionPriceDefinitions
	{
		get
		{
			return CollectionUtility.CachedValuesForKeys<string, ItemPriceDefinition> (MetaData.Instance.itemPriceDefinitions, ref _evolutionPriceDefinitions, evolutionPriceNames);
		}
	}

	/// <summary>
	/// Built from name with a fixed suffix, e.g. a name of "knight" gives "knightpreview";
	/// PlayerGameObjectPoolName uses the same pattern, giving "knightplayer".
	/// </summary>
	public string PreviewGameObjectPoolName
	{
		get
		{
			return name + "preview";
		}
	}

	public string PlayerGameObjectPoolName
	{
		get
		{
			return name + "player";
		}
	}

	/// <summary>
	/// Resolves a single buildPriceName in the same price table that the list properties use.
	/// </summary>
	public ItemPriceDefinition BuildPriceDefinition
	{
		get
		{
			return CollectionUtility.CachedValueForKey
			(
				MetaData.Instance.itemPriceDefinitions,
				ref _buildPriceDefinition,
				buildPriceName, 
				null
			);
		}
	}

	public string name;
	public int displayPriority;
	public string displayName;
	public string displayIcon;
	public string buildStoryBoardName;
	public string buildPriceName;
	public string levelProgressRequired;
	public string displayImage;
	public string prefabName;
	public string defaultAnimationSet;
	public int defaultAttackAnimationCount;
	public float depth;
	public float height;
	public float baseAnimatorSpeed;
	public float dazedDuration;
	public float attackRange;
	public float critFraction;
	public float superCritFraction;
	public List<int> criticalMultiplierRange;
	public List<int> superCriticalMultiplierRange;
	public float damageVariance;
	public float rangeLeewayLength;
	public float speed;
	public float staggerForce;
	public float staggeringDuration;
	public float targetingLength;
	public float targetingSpeed;
	public float windDownDuration;
	public float reactionTime;
	public float deflectedProjectileSpeedMultiplier;

	public List<string> evolutionPriceNames;
	public List<float> evolutionArmors;
	public List<float> evolutionHealths;
	public List<float> evolutionSpeeds;
	public List<float> evolutionStrengths;
	public List<float> evolutionReactionTimes;

	public List<int> levelExperiences;
	public List<float> levelHealths;
	public List<float> levelStrengths;

	public string moduleDisplayIcon;
	public string moduleDisplayName;
	public List<string> moduleUpgradePriceNames;
	public Type moduleActiveAbilityType;
	public List<float> moduleActiveAbilityDurations;
	public List<float> moduleActiveAbilityMagnitudes;
	public Type modulePassiveAbilityType;
	public List<float> modulePassiveAbilityDurations;
	public List<float> modulePassiveAbilityMagnitudes;
	public List<float> moduleStrengths;
	public int moduleActiveAbilityRecharge;
	public int moduleAttackAnimationCount;
	public string moduleAnimationSet;

	public string armorDisplayIcon;
	public string armorDisplayName;
	public List<string> armorUpgradePriceNames;
	public List<float> armorArmors;
	public string armorCustomStat1Name;
	public PlayerStat armorCustomStat1Type;
	public List<float> armorCustomStat1Values;
	public string armorCustomStat1Format;
	public bool armorCustomStat1IsMultiplier;
	public string armorCustomStat2Name;
	public PlayerStat armorCustomStat2Type;
	public List<float> armorCustomStat2Values;
	public string armorCustomStat2Format;
	public bool armorCustomStat2IsMultiplier;

	public List<float> heroRatingArmorAdders;
	public List<float> heroRatingModuleAdders;
	public List<float> heroRatingLevelAdders;
	public List<float> heroRatingEvolutionAdders;
	public List<float> heroRatingEvolutionMultipliers;

	public List<float> homePosition;

	/// <summary>
	/// These backing fields are written only through the ref arguments of the CollectionUtility
	/// calls above and below; no other code in the class assigns them.
	/// </summary>
	private StoryBoardDefinition _buildStoryBoard;
	private List<ItemPriceDefinition> _armorUpgradePriceDefinitions;
	private List<ItemPriceDefinition> _moduleUpgradePriceDefinitions;
	private List<ItemPriceDefinition> _evolutionPriceDefinitions;
	private ItemPriceDefinition _buildPriceDefinition;
	private AbilityDescriptionDefinition _moduleActiveAbilityDescriptionDefinition;
	private AbilityDescriptionDefinition _modulePassiveAbilityDescriptionDefinition;
	
	/// <summary>
	/// A null levelProgressRequired means there is no requirement, so the hero counts as unlocked.
	/// Any other value, including an empty string, is passed to User.Instance.LevelProgress, and
	/// the result's Completed flag decides.
	/// </summary>
	public bool Unlocked
	{
		get
		{
			if (levelProgressRequired == null)
				return true;
			
			var levelProgress = User.Instance.LevelProgress (levelProgressRequired);
		
			if (levelProgress.Completed)
				return true;
			
			return false;	
		}
	}

	/// <summary>
	/// Keyed by moduleActiveAbilityType, a Type rather than a string, against
	/// abilityDescriptionDefinitions; the passive variant below does the same with
	/// modulePassiveAbilityType.
	/// </summary>
	public AbilityDescriptionDefinition ModuleActiveAbilityDescriptionDefinition
	{
		get
		{
			return CollectionUtility.CachedValueForKey
			(
				MetaData.Instance.abilityDescriptionDefinitions,
				ref _moduleActiveAbilityDescriptionDefinition,
				moduleActiveAbilityType,
				null
			);
		}
	}

	public AbilityDescriptionDefinition ModulePassiveAbilityDescriptionDefinition
	{
		get
		{
			return CollectionUtility.CachedValueForKey
			(
				MetaData.Instance.abilityDescriptionDefinitions,
				ref _modulePassiveAbilityDescriptionDefinition,
				modulePassiveAbilityType,
				null
			);
		}
	}

	/// <summary>
	/// Reads the player's own heroUpsellMysteries rather than MetaData, keyed by this hero's name
	/// with a null fallback. It keeps no backing field, so every read does a fresh lookup.
	/// </summary>
	public MysteryDefinition UpsellMystery
	{
		get
		{
			return CollectionUtility.ValueForKey (User.Instance.heroUpsellMysteries, name, null);
		}
	}

	/// <summary>
	/// Unlike the pool names, this is built from prefabName rather than name, e.g. "Knight" gives
	/// "KnightSoundsParticles".
	/// </summary>
	public string SoundsParticlesPrefab
	{
		get
		{
			return prefabName + "SoundsParticles";
		}
	}
}
