/*
 * Holds one player's state in public fields and derives game values from it, reading definitions
 * and constants from MetaData.Instance, EnergyConstants and Constants. Spending goes through
 * CanAffordPurchase and then MakePurchase. MakePurchase changes item counts through
 * UpdateItemCount, which raises ItemCountUpdated and ItemUsedUp, and then queues a PurchaseCommand
 * on RequestQueue. A hero is owned exactly when heroProgresses has an entry for its name;
 * BuildHero buys the hero, adds that entry, queues a BuildHeroCommand and then switches
 * CurrentHero. Several collection fields may be null, so the matching properties create them on
 * first read, while several aggregates test the raw fields themselves.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class User
{
    // User Stats
    public int id;
    public Settings settings;
    public AccountSettings accountSettings;
    public float timeScaleMultiplier;
    /// <summary>
    /// Read through Items, which creates it on first access; ItemCount and UpdateItemCount in this
    /// class use ItemDefinition.Count and UpdateCount rather than this field.
    /// </summary>
    public Dictionary<string, int> items;
    /// <summary>
    /// Compared against Utility.ClientServerSkewedSecondsSince1970 in the EnergyFullTime getter,
    /// which lowers it to a cap each time it is read.
    /// </summary>
    public double energyFullTime;
    public Dictionary<string, LevelProgress> levelProgresses;
    public Dictionary<string, QuestProgress> questProgresses;
    public Dictionary<string, HeroProgress> heroProgresses;
    public List<string> questsCompleted;
    public HashSet<string> ungatedLevels;
    public List<MysteryDefinition> mysteries;
    public Dictionary<string, MysteryDefinition> heroUpsellMysteries;
    public double mysteryNextRefreshTime;
    public DistressSettings distressSettings;
    public BundleInfo bundleInfo;
    public Dictionary<string, int> productHistory;
    /// <summary>
    /// The only collection created inline; CompletedAnyTutorials still tests it for null because
    /// the public field can be overwritten.
    /// </summary>
    public HashSet<string> tutorialsCompleted = new HashSet<string>();
    public HashSet<string> uiTutorialsCompleted;
    public int spendCount;
    public decimal spendAmount;
    public double dayPassNextCollectTime;
    public double dayPassEndTime;
    public int sessionNo;
    public string sessionSalt1;
    public string sessionSalt2;
    public string currentHero;
    public string createdTime;

    private UserLevel cachedLevel;
    private UserLevel cachedNextLevel;

    // Item changed event.
    public delegate void ParameterItemDefinitionIntString(ItemDefinition item, int count, string category);

    /// <summary>
    /// Both events start with an empty handler, so they can be raised without a null check even
    /// when nothing has subscribed; each receives the count argument given to UpdateItemCount,
    /// which is negative for spending.
    /// </summary>
    public event ParameterItemDefinitionIntString ItemCountUpdated = (ItemDefinition a, int b, string c) => { };
    public event ParameterItemDefinitionIntString ItemUsedUp = (ItemDefinition a, int b, string c) => { };

    // MysteryUI:
    public delegate void ParameterVoid();

    /// <summary>
    /// Raised right after UpdateMysteries or UpdateHeroUpsellMysteries replaces its field; the
    /// empty default handlers again avoid null checks.
    /// </summary>
    public event ParameterVoid MysteriesUpdated = () => { };
    public event ParameterVoid HeroUpsellMysteriesUpdated = () => { };

    public Dictionary<string, int> Items
    {
        get
        {
            if (items == null)
            {
                items = new Dictionary<string, int>();
            }
            return items;
        }
    }

    /// <summary>
    /// Reads the count from the definition itself; a null definition counts as zero.
    /// </summary>
    public int ItemCount(ItemDefinition itemDefinition)
    {
        if (itemDefinition == null)
        {
            return 0;
        }

        return itemDefinition.Count;
    }

    /// <summary>
    /// Passes count to ItemDefinition.UpdateCount and then raises ItemCountUpdated; ItemUsedUp also
    /// fires only when count was negative and the resulting Count is zero or below. For example, if
    /// passing -3 leaves Count at 0, both events fire, while any positive count raises only
    /// ItemCountUpdated. A null definition returns false with no events.
    /// </summary>
    public bool UpdateItemCount(ItemDefinition itemDefinition, int count, string category)
    {
        if (itemDefinition == null)
        {
            return false;
        }

        itemDefinition.UpdateCount(count);

        ItemCountUpdated(itemDefinition, count, category);

        if (count < 0 && itemDefinition.Count <= 0)
        {
            ItemUsedUp(itemDefinition, count, category);
        }

        return true;
    }

    public double TimeLeftTillNextEnergy
    {
        get
        {
            // Time until the next single energy is the remaining time to full energy modulo the
            // recharge duration, floored at zero. For example, full in 250 s with a 100 s recharge
            // gives 250 % 100 = 50 s; once the full time has passed, the remainder is zero or
            // negative and Max returns 0.
            return Mathf.Max(0, (float)(EnergyFullTime - Utility.ClientServerSkewedSecondsSince1970()) % EnergyConstants.Instance.energyRechargeDuration);
        }
    }

    private HeroDefinition _currentHeroDefinition;

    public HeroDefinition CurrentHeroDefinition
    {
        // _currentHeroDefinition is passed by ref to the helper along with the resolved
        // CurrentHero name; the CurrentHero setter resets it to null whenever the stored hero
        // changes.
        get { return CollectionUtility.CachedValueForKey(MetaData.Instance.heroDefinitions, ref _currentHeroDefinition, CurrentHero); }
    }

    public HeroProgress CurrentHeroProgress
    {
        // Looks up progress under the resolved name, so it follows the default-hero fallback of
        // CurrentHero.
        get { return CollectionUtility.ValueForKey(heroProgresses, CurrentHero); }
    }

    public string CurrentHero
    {
        get
        {
            // Returns the stored name only if it is set, has a hero definition and is owned;
            // otherwise it returns PlayerConstants.defaultHero, so an unknown or unbuilt name
            // never reaches callers.
            if (currentHero != null && CollectionUtility.ValueForKey(MetaData.Instance.heroDefinitions, currentHero) != null && OwnsHero(currentHero))
            {
                return currentHero;
            }
            else
            {
                return PlayerConstants.defaultHero;
            }
        }
        set
        {
            // Compares against the raw field, not the getter. On a change it clears the cached
            // definition before notifying GameDispatch with CurrentHeroProgress; if the new name
            // is not owned, that progress resolves for the default hero.
            if (currentHero != value)
            {
                this.currentHero = value;
                _currentHeroDefinition = null;
                Singleton<GameDispatch>.Instance.OnHeroChanged(CurrentHeroProgress);
            }
        }
    }

    public bool CanAffordPurchase(ItemPriceDefinition itemPriceDefinition)
    {
        ItemDefinition missing;
        int missingAmount;
        return CanAffordPurchase(itemPriceDefinition, out missing, out missingAmount);
    }

    /// <summary>
    /// Checks each cost entry against held counts, but checks purchase entries only for a known
    /// item name. Null or empty cost and purchase lists both pass, so the method returns true.
    /// </summary>
    public bool CanAffordPurchase(ItemPriceDefinition itemPriceDefinition, out ItemDefinition missingItemDefinition, out int missingAmount)
    {
        // Inits out variables.
        missingItemDefinition = null;
        missingAmount = 0;

        if (itemPriceDefinition == null)
        {
            Debug.LogError("Cannot afford a null itemPriceDefinition");

            return false;
        }

        bool didCost = (itemPriceDefinition.cost != null && itemPriceDefinition.cost.Count > 0);
        bool didPurchase = (itemPriceDefinition.purchase != null && itemPriceDefinition.purchase.Count > 0);

        if (didCost)
        {
            foreach (KeyValuePair<string, int> entry in itemPriceDefinition.cost)
            {
                ItemDefinition itemDefinition = MetaData.Instance.ItemDefinitionForName(entry.Key);
                // An unknown item name fails the check with missingItemDefinition left null, which
                // makes MakePurchase skip the out-of-currency dialog.
                if (itemDefinition == null)
                {
                    return false;
                }
                // Stops at the first short item and reports the shortfall; a cost of 50 with 30
                // held gives missingAmount 20, and later cost entries are not examined.
                if (ItemCount(itemDefinition) < entry.Value)
                {
                    missingItemDefinition = itemDefinition;
                    missingAmount = entry.Value - ItemCount(itemDefinition);
                    return false;
                }
            }
        }

        if (didPurchase)
        {
            foreach (KeyValuePair<string, int> entry in itemPriceDefinition.purchase)
            {
                ItemDefinition itemDefinition = MetaData.Instance.ItemDefinitionForName(entry.Key);
                if (itemDefinition == null)
                {
                    return false;
                }
            }
        }

        return true;
    }

    public bool MakePurchase(ItemPriceDefinition itemPriceDefinition,
                             string category,
                             bool sendRequest = true,
                             VoidDelegate retryDelegate = null,
                             VoidDelegate failDelegate = null,
                             VoidDelegate successDelegate = null,
                             bool showPurchaseDialog = true)
    {
        // Check affordability.
        ItemDefinition missing;
        int missingAmount;
        // Every failure returns before any count changes; the dialog appears only for a real
        // shortfall, not for a null price or an unknown item name.
        if (!CanAffordPurchase(itemPriceDefinition, out missing, out missingAmount))
        {
            // Show insufficient funds popup if applicable.
            if (missing != null)
            {
                OutOfCurrencyDialogController dialog = DialogController.Get<OutOfCurrencyDialogController>();
                dialog.SetUpWithItemDefinitionAndDelegates(missing, itemPriceDefinition, retryDelegate, failDelegate);
                dialog.Show();
            }

            return false;
        }

        // CanAffordPurchase has already rejected a null price and unknown item names, so the
        // lookups below give definitions that UpdateItemCount accepts.
        bool didCost = (itemPriceDefinition.cost != null && itemPriceDefinition.cost.Count > 0);
        bool didPurchase = (itemPriceDefinition.purchase != null && itemPriceDefinition.purchase.Count > 0);

        if (didCost)
        {
            // Costs are applied as negative counts, so ItemUsedUp fires for any item spent down to
            // zero or below.
            foreach (KeyValuePair<string, int> entry in itemPriceDefinition.cost)
            {
                ItemDefinition itemDefinition = MetaData.Instance.ItemDefinitionForName(entry.Key);
                UpdateItemCount(itemDefinition, -entry.Value, category);
            }
        }

        if (didPurchase)
        {
            foreach (KeyValuePair<string, int> entry in itemPriceDefinition.purchase)
            {
                ItemDefinition itemDefinition = MetaData.Instance.ItemDefinitionForName(entry.Key);
                UpdateItemCount(itemDefinition, entry.Value, category);
            }
        }

        // Local counts change before the command is queued; BuildHero passes false here and queues
        // its own BuildHeroCommand instead.
        if (sendRequest)
        {
            PurchaseCommand purchaseCommand = new PurchaseCommand();
            purchaseCommand.itemPriceId = itemPriceDefinition.id;
            purchaseCommand.category = category;
            MonoBehaviorSingleton<RequestQueue>.Instance.AddRequest(purchaseCommand, true);
        }

        // When items are granted and the dialog is enabled, successDelegate goes to the
        // item-obtained dialog instead of being called here; on the other path it is invoked
        // directly.
        if (didPurchase && showPurchaseDialog)
        {
            ItemObtainedDialogController dialogController = DialogController.Get<ItemObtainedDialogController>();

            dialogController.Show(itemPriceDefinition.purchase, successDelegate, itemPriceDefinition.iconName);
        }
        else if (successDelegate != null)
        {
            successDelegate();
        }

        return true;
    }

    /// <summary>
    /// Pushes the sound and music flags from settings into SoundController and reschedules local
    /// notifications; settings must be non-null.
    /// </summary>
    public void RefreshUserSettings()
    {
        MonoBehaviorSingleton<SoundController>.Instance.SoundEnabled = settings.soundEnabled;
        MonoBehaviorSingleton<SoundController>.Instance.MusicEnabled = settings.musicEnabled;
        LocalNotificationHelper.Instance.ScheduleAllNotifications();
    }

    /// <summary>
    /// Goes through LevelProgress, which creates a missing entry, so the update always has a
    /// target.
    /// </summary>
    public void UpdateLevelProgress(string levelNumber, int gameDifficultyDefinitionId, int starCount, double time)
    {
        LevelProgress levelProgress = LevelProgress(levelNumber);

        levelProgress.Update(gameDifficultyDefinitionId, starCount, time);
    }

    /// <summary>
    /// Creates the dictionary and an empty LevelProgress on first use of a key, so callers always
    /// get a non-null result.
    /// </summary>
    public LevelProgress LevelProgress(string levelNumber)
    {
        LevelProgress levelprogress = CollectionUtility.ValueForKey(levelProgresses, levelNumber);

        if (levelprogress == null)
        {
            if (levelProgresses == null)
            {
                levelProgresses = new Dictionary<string, LevelProgress>();
            }
            levelprogress = new LevelProgress();
            levelProgresses[levelNumber] = levelprogress;
        }
        return levelprogress;
    }

    /// <summary>
    /// Lazy accessor; TeamLevel and the rating aggregates below read the raw heroProgresses field
    /// and handle null themselves.
    /// </summary>
    public Dictionary<string, HeroProgress> HeroProgresses
    {
        get
        {
            if (heroProgresses == null)
            {
                heroProgresses = new Dictionary<string, HeroProgress>();
            }

            return heroProgresses;
        }
    }

    public Dictionary<string, QuestProgress> QuestProgresses
    {
        get
        {
            if (questProgresses == null)
            {
                questProgresses = new Dictionary<string, QuestProgress>();
            }
            return questProgresses;
        }
    }

    public List<string> QuestsCompleted
    {
        get
        {
            if (questsCompleted == null)
            {
                questsCompleted = new List<string>();
            }
            return questsCompleted;
        }
    }

    public void UpdateMysteries(List<MysteryDefinition> mysteries_)
    {
        // Stores the caller's list reference as is, then notifies listeners.
        mysteries = mysteries_;
        MysteriesUpdated();
    }

    public void UpdateHeroUpsellMysteries(Dictionary<string, MysteryDefinition> heroUpsellMysteries_)
    {
        heroUpsellMysteries = heroUpsellMysteries_;
        HeroUpsellMysteriesUpdated();
    }

    /// <summary>
    /// Returns false if the hero is already owned or undefined, or if the purchase fails; on a
    /// shortfall, MakePurchase has already shown the out-of-currency dialog.
    /// </summary>
    public bool BuildHero(string heroName, VoidDelegate retryDelegate = null, VoidDelegate failDelegate = null, VoidDelegate successDelegate = null)
    {
        if (OwnsHero(heroName))
        {
            // no more upgrading other than the level ups
            return false;
        }

        HeroDefinition heroDefinition = CollectionUtility.ValueForKey(MetaData.Instance.heroDefinitions, heroName);

        if (heroDefinition == null)
        {
            return false;
        }
        // With sendRequest false, no PurchaseCommand is queued, and successDelegate is held back
        // here so that it runs below only after the hero is recorded.
        if (!MakePurchase(heroDefinition.BuildPriceDefinition, "Build Hero", false, retryDelegate, failDelegate, null, true))
        {
            return false;
        }
        HeroProgress newHero = new HeroProgress();

        newHero.heroName = heroName;
        // The new hero's module ability cooldown starts at its definition's
        // moduleActiveAbilityRecharge.
        newHero.moduleAbilityCooldown = newHero.HeroDefinition.moduleActiveAbilityRecharge;

        // Stores the helper's returned dictionary back into the field before the server is told
        // through BuildHeroCommand.
        heroProgresses = CollectionUtility.SetValueForKey(heroProgresses, heroName, newHero);

        BuildHeroCommand buildHeroCommand = new BuildHeroCommand();
        buildHeroCommand.heroName = heroName;

        MonoBehaviorSingleton<RequestQueue>.Instance.AddRequest(buildHeroCommand, true);

        if (successDelegate != null)
        {
            successDelegate();
        }

        if (heroDefinition.BuildStoryBoard != null)
        {
            MonoBehaviorSingleton<ExecuteQueue>.Instance.Enqueue(new StoryBoardExecutable(heroDefinition.BuildStoryBoard));
        }
        Singleton<GameDispatch>.Instance.OnHeroBuilt(newHero);

        // Switching heroes comes last because the CurrentHero getter falls back to the default
        // unless OwnsHero is true, which needs the entry added above; the setter then raises
        // OnHeroChanged for the new hero.
        CurrentHero = heroName;
        return true;
    }

    /// <summary>
    /// Ownership is defined only by the presence of a progress entry.
    /// </summary>
    public bool OwnsHero(string heroName)
    {
        return (CollectionUtility.ValueForKey(heroProgresses, heroName) != null);
    }

    public HeroProgress GetHeroProgress(string heroName)
    {
        return CollectionUtility.ValueForKey(heroProgresses, heroName);
    }

    /// <summary>
    /// Counts owned heroes with UpgradeCount above zero plus unowned heroes whose build price is
    /// affordable. For example, three definitions, one owned with 2 upgrades, one unowned and
    /// affordable, and one unowned and too costly, give 2.
    /// </summary>
    public int BuyOrUpgradeHeroesCount
    {
        get
        {
            int heroCount = 0;
            foreach (HeroDefinition heroDefinition in MetaData.Instance.heroDefinitions.Values)
            {
                if (OwnsHero(heroDefinition.name))
                {
                    // Direct indexing cannot miss here because OwnsHero has just confirmed the
                    // entry.
                    if (heroProgresses[heroDefinition.name].UpgradeCount > 0)
                    {
                        heroCount++;
                    }
                }
                else if (CanAffordPurchase(heroDefinition.BuildPriceDefinition))
                {
                    heroCount++;
                }
            }
            return heroCount;
        }
    }

    /// <summary>
    /// Uses the same ownership and definition checks as BuildHero, then only tests affordability,
    /// with no purchase and no dialog.
    /// </summary>
    public bool CanBuildHero(string heroName)
    {
        if (OwnsHero(heroName))
        {
            return false;
        }

        HeroDefinition heroDefinition = CollectionUtility.ValueForKey(MetaData.Instance.heroDefinitions, heroName);

        if (heroDefinition == null)
        {
            return false;
        }
        ItemPriceDefinition buyHeroRequirements = heroDefinition.BuildPriceDefinition;

        return CanAffordPurchase(buyHeroRequirements);
    }

    public DistressSettings DistressSettings
    {
        get
        {
            if (distressSettings == null)
            {
                distressSettings = new DistressSettings();
            }
            return distressSettings;
        }
    }

    public BundleInfo BundleInfo
    {
        get
        {
            if (bundleInfo == null)
            {
                bundleInfo = new BundleInfo();
            }
            return bundleInfo;
        }
        set
        {
            bundleInfo = value;
        }
    }

    public Dictionary<string, int> ProductHistory
    {
        get
        {
            if (productHistory == null)
            {
                productHistory = new Dictionary<string, int>();
            }
            return productHistory;
        }
    }

    public HashSet<string> UITutorialsCompleted
    {
        get
        {
            if (uiTutorialsCompleted == null)
            {
                uiTutorialsCompleted = new HashSet<string>();
            }
            return uiTutorialsCompleted;
        }
    }

    public HashSet<string> UngatedLevels
    {
        get
        {
            if (ungatedLevels == null)
            {
                ungatedLevels = new HashSet<string>();
            }

            return ungatedLevels;
        }
    }


    public AccountSettings AccountSettings
    {
        get
        {
            if (accountSettings == null)
            {
                accountSettings = new AccountSettings();
            }

            return accountSettings;
        }
    }

    public int CompletedStarCount
    {
        get
        {
            if (levelProgresses == null || levelProgresses.Count == 0)
            {
                return 0;
            }
            else
            {
                int starCount = 0;
                // Sums CompletedStarCount over every level entry; with no entries the result is
                // zero.
                foreach (LevelProgress levelProgress in levelProgresses.Values)
                {
                    starCount += levelProgress.CompletedStarCount;
                }
                return starCount;
            }
        }
    }

    public float TimeScaleMultiplier
    {
        get
        {
            // A stored value of zero or below, including an unset field, reads as 1.0 without
            // clamping.
            if (timeScaleMultiplier <= 0.0f)
            {
                return 1.0f;
            }
            else
            {
                // Positive values are clamped on read as well, because the public field can bypass
                // the setter; with bounds 0.5 to 2, a stored 3 reads as 2.
                TimeScaleBalanceConstants timeScaleBalanceConstants = Constants.Instance.timeScaleBalanceConstants;
                return Mathf.Clamp(timeScaleMultiplier, timeScaleBalanceConstants.lowerBound, timeScaleBalanceConstants.upperBound);
            }
        }
        set
        {
            TimeScaleBalanceConstants timeScaleBalanceConstants = Constants.Instance.timeScaleBalanceConstants;
            timeScaleMultiplier = Mathf.Clamp(value, timeScaleBalanceConstants.lowerBound, timeScaleBalanceConstants.upperBound);
        }
    }

    public bool CompletedAnyTutorials
    {
        get
        {
            return tutorialsCompleted != null && tutorialsCompleted.Count > 0;
        }
    }

    public bool IsSpender
    {
        get
        {
            return spendCount > 0;
        }
    }

    public static User Instance
    {
        // Returns the session's user, which need not be this object; AnyBuildableHeroDefinition
        // checks affordability through it.
        get { return Session.User; }
    }

    public int TeamLevel
    {
        get
        {
            int teamLevel = 0;
            if (heroProgresses == null)
            {
                return 0;
            }
            // Sums DisplayLevel only over progress entries whose name still has a hero definition;
            // other entries are skipped.
            foreach (KeyValuePair<string, HeroProgress> entry in heroProgresses)
            {
                HeroDefinition heroDefinition = CollectionUtility.ValueForKey(MetaData.Instance.heroDefinitions, entry.Key);
                if (heroDefinition == null)
                {
                    continue;
                }
                HeroProgress heroProgress = entry.Value;
                teamLevel += heroProgress.DisplayLevel;
            }
            return teamLevel;
        }
    }

    public int DaysSinceInstall
    {
        get
        {
            if (createdTime == null)
            {
                return 0;
            }
            // Parses createdTime with DateTime.Parse under the current culture and subtracts it
            // from local now; TimeSpan.Days truncates, so 2 days 23 hours gives 2. An unparseable
            // string throws FormatException.
            return (System.DateTime.Now - System.DateTime.Parse(createdTime)).Days;
        }
    }

    public int HeroRating(string heroName)
    {
        if (heroProgresses == null)
        {
            return 0;
        }
        HeroProgress heroProgress = CollectionUtility.ValueForKey(heroProgresses, heroName);
        if (heroProgress == null)
        {
            return 0;
        }
        return heroProgress.HeroRating;
    }

    public int HighestHeroRating
    {
        get
        {
            if (heroProgresses == null)
            {
                return 0;
            }
            // Starts at 0, so an empty dictionary, or one holding only negative ratings, yields 0.
            int highRating = 0;
            foreach (HeroProgress heroProgress in heroProgresses.Values)
            {
                highRating = System.Math.Max(highRating, heroProgress.HeroRating);
            }

            return highRating;
        }
    }

    public int TotalHeroRatings
    {
        get
        {
            if (heroProgresses == null)
            {
                return 0;
            }
            int totalRating = 0;
            foreach (HeroProgress heroProgress in heroProgresses.Values)
            {
                totalRating += heroProgress.HeroRating;
            }

            return totalRating;
        }
    }

    public int TotalHeroEvolutions
    {
        get
        {
            if (heroProgresses == null)
            {
                return 0;
            }
            int totalEvolutions = 0;
            foreach (HeroProgress heroProgress in heroProgresses.Values)
            {
                totalEvolutions += heroProgress.evolution;
            }

            return totalEvolutions;
        }
    }

    public int TotalHeroes
    {
        get
        {
            if (heroProgresses == null)
            {
                return 0;
            }
            return heroProgresses.Count;
        }
    }

    public GameDifficultyDefinition LastSelectedGameDifficulty
    {
        get
        {
            // Passes Session.EasiestGameDifficultyDefinition as the extra lookup argument;
            // settings must be non-null.
            return CollectionUtility.ValueForKey(MetaData.Instance.gameDifficultyDefinitions, settings.lastSelectedGameDifficultyId, Session.EasiestGameDifficultyDefinition);
        }
        set
        {
            // A null value stores the easiest difficulty's id instead.
            if (value == null)
            {
                settings.lastSelectedGameDifficultyId = Session.EasiestGameDifficultyDefinition.id;
            }
            else
            {
                settings.lastSelectedGameDifficultyId = value.id;
            }
        }
    }

    public HeroDefinition AnyArmorUpgradableHeroDefinition
    {
        get
        {
            // Returns the first matching hero in dictionary enumeration order, or null; Dictionary
            // order is not guaranteed, so the same is true of the similar lookups below.
            foreach (HeroProgress heroProgress in HeroProgresses.Values)
            {
                if (heroProgress.CanUpgradeArmor)
                {
                    return heroProgress.HeroDefinition;
                }
            }

            return null;
        }
    }

    public HeroDefinition AnyModuleUpgradableHeroDefinition
    {
        get
        {
            foreach (HeroProgress heroProgress in HeroProgresses.Values)
            {
                if (heroProgress.CanUpgradeModule)
                {
                    return heroProgress.HeroDefinition;
                }
            }

            return null;
        }
    }

    public HeroDefinition AnyEvolvableHeroDefinition
    {
        get
        {
            foreach (HeroProgress heroProgress in HeroProgresses.Values)
            {
                if (heroProgress.CanEvolveHero)
                {
                    return heroProgress.HeroDefinition;
                }
            }

            return null;
        }
    }

    public HeroDefinition AnyBuildableHeroDefinition
    {
        get
        {
            foreach (HeroDefinition heroDefinition in MetaData.Instance.heroDefinitions.Values)
            {
                // Checks through User.Instance rather than this object and returns the first
                // buildable definition, or null.
                if (User.Instance.CanBuildHero(heroDefinition.name))
                {

                    return heroDefinition;
                }
            }

            return null;
        }
    }

    public bool HasBuiltAnyHero
    {
        get
        {
            // True only with two or more progress entries; a single entry counts as no hero built.
            return HeroProgresses.Count > 1;
        }
    }

    public bool HasUpgradedAnyArmor
    {
        get
        {
            foreach (HeroProgress heroProgress in HeroProgresses.Values)
            {
                if (heroProgress.armorLevel > 0)
                {
                    return true;
                }
            }

            return false;
        }
    }

    public bool HasUpgradedAnyModule
    {
        get
        {
            foreach (HeroProgress heroProgress in HeroProgresses.Values)
            {
                if (heroProgress.moduleLevel > 0)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public bool HasEvolvedAnyHero
    {
        get
        {
            foreach (HeroProgress heroProgress in HeroProgresses.Values)
            {
                if (heroProgress.evolution > 0)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public bool OptionalUpgradeButtonAvailable
    {
        get
        {
            // Returns false while some action type is available that the player has never done,
            // for example an evolvable hero exists but every evolution is 0. It returns true once
            // each available type has been done at least once, or when none is available.
            if (AnyBuildableHeroDefinition != null && !HasBuiltAnyHero)
            {
                return false;
            }
            if (AnyEvolvableHeroDefinition != null && !HasEvolvedAnyHero)
            {
                return false;
            }
            if (AnyArmorUpgradableHeroDefinition != null && !HasUpgradedAnyArmor)
            {
                return false;
            }
            if (AnyModuleUpgradableHeroDefinition != null && !HasUpgradedAnyModule)
            {
                return false;
            }

            return true;
        }
    }

    public bool AnyHeroUpgradable
    {
        get
        {
            return (AnyBuildableHeroDefinition != null || AnyArmorUpgradableHeroDefinition != null || AnyModuleUpgradableHeroDefinition != null || AnyEvolvableHeroDefinition != null);
        }
    }


    public bool AnyHeroHasBeenUpgraded
    {
        get
        {
            foreach (HeroProgress heroProgress in HeroProgresses.Values)
            {
                if (heroProgress.HasBeenUpgraded)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public bool HeroUpgradesUnlocked
    {
        // Unlocked if any action is available now or any hero already shows an upgrade.
        get { return AnyHeroUpgradable || AnyHeroHasBeenUpgraded || AnyBuildableHeroDefinition != null; }
    }

    // Time at which energy is fully refilled (not the time of the next single energy).
    public double EnergyFullTime
    {
        get
        {
            int maxEnergy = EnergyConstants.Instance.maxEnergy;
            // Caps the stored time at now plus a full refill and writes the cap back, so reading
            // changes the field. For example, with maxEnergy 5, a 300 s recharge and now at 1000,
            // the cap is 2500 and a stored 4000 becomes 2500.
            double energyFullTimeMax = Utility.ClientServerSkewedSecondsSince1970() + maxEnergy * EnergyConstants.Instance.energyRechargeDuration;
            energyFullTime = Math.Min(energyFullTime, energyFullTimeMax);
            return energyFullTime;
        }
        set
        {
            // Stored unchecked; the cap is applied on the next read.
            this.energyFullTime = value;
        }
    }

    // Keeps these generic types for ahead-of-time compilation.
    private void AOT_CompilationHints()
    {
        new Dictionary<string, LevelProgress>();
        new Dictionary<string, QuestProgress>();
        new List<MysteryDefinition>();
    }
}
