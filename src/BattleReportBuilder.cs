/*
 * Builds the battle report sent to the server and applies its results to the local user.
 * StartReport fills in the level, region, difficulty and speed fields, then sends a battle-start
 * request at once. During play, callers add rewards, battle time and tutorial chains. EndReport
 * runs CaptureData, DeriveData and ApplyChanges in that order, because each step reads fields the
 * step before it wrote, and then queues the report with two settings syncs and sends them. Reward
 * and star properties are computed on demand from the report, the level definition and the
 * time-scale balance constants.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleReportBuilder
{
    /// <summary>
    /// Filled in stages by StartReport, the Add methods and EndReport, and finally queued as a
    /// request itself.
    /// </summary>
    public BattleReportCommand report = new BattleReportCommand();
    /// <summary>
    /// Holds chains that were completed without an immediate save; EndReport saves them only when
    /// the battle was won, and the set drops duplicate names.
    /// </summary>
    public HashSet<string> completedTutorialChains = new HashSet<string>();

    /// <summary>
    /// Counts the stars newly earned this battle; DeriveData assigns it on a win and
    /// StarCountDifference exposes it.
    /// </summary>
    int starCountDifference = 0;
    LevelDefinition _levelDefinition;

    /// <summary>
    /// Soft currency picked up during the battle. It is kept out of the reward dictionaries so that
    /// TotalReward can scale it with the end-game multiplier.
    /// </summary>
    int softCurrencyFound = 0;

    //---Properties

    LevelDefinition LevelDefinition
    {
        get
        {
            // Keyed by report.levelNumber, so it resolves the right level only after StartReport
            // has set that number.
            return MetaData.Instance.levelDefinitions.CachedValueForKey(ref _levelDefinition, report.levelNumber);
        }
    }

    //---Reporting

    public void StartReport()
    {
        // Resets the pickup total so that currency from an earlier battle does not carry over.
        softCurrencyFound = 0;
        // distressName is set only for distress battles, and DistressEncounter tests it for null.
        if(Session.distressDefinition != null)
        {
            report.distressName = Session.distressDefinition.name;
        }
        report.regionName = Session.RegionDefinition.regionName;
        report.levelNumber = Session.LevelDefinition.id;
        report.gameDifficultyId = GameController.gameController.gameDifficultyDefinition.id;
        // Records the speed the battle is played at; EndGameRewardMultiplier and the speed
        // comparisons read this value, not the user's later one.
        report.playedUserTimeScaleMultiplier = User.Instance.TimeScaleMultiplier;

        BattleStartCommand battleStartCommand = new BattleStartCommand();
        battleStartCommand.levelNumber = Session.LevelDefinition.id;
        battleStartCommand.gameDifficultyId = GameController.gameController.gameDifficultyDefinition.id;
        // Passing true sends the command now instead of waiting for the next batch.
        RequestQueue.Instance.AddRequest(battleStartCommand, true);
        
        GameDispatch.Instance.OnBattleStarted(report);
    }

    public void EndReport()
    {
        // Order matters: DeriveData needs report.won from CaptureData, and ApplyChanges needs the
        // stars and winOnlyRewards that DeriveData sets.
        CaptureData();
        DeriveData();
        ApplyChanges();
        
        if(DistressEncounter && Won)
        {
            User.Instance.DistressSettings.Complete(Session.distressDefinition);
        }

        if(Won)
        {
            // Deferred chains are saved only on a win; after a loss they are not written into the
            // report here.
            foreach (string chainName in completedTutorialChains)
            {
                report.SaveTutorialChainCompletion(chainName);
            }
            DistressDefinition.RefreshActiveDistressDefinition(Session.LevelDefinition);
        }

        GameDispatch.Instance.OnBattleCompleted(report);
        // The report and both syncs are queued in this order, and SendRequests then flushes them.
        RequestQueue.Instance.AddRequest(report);
        RequestQueue.Instance.AddRequest(new SyncDistressSettingsCommand());
        RequestQueue.Instance.AddRequest(new SyncUserSettingsCommand());
        RequestQueue.Instance.SendRequests();
    }

    void CaptureData()
    {
        // A win needs both a living player and a met level goal. A player who is alive but has not
        // met the goal counts as aborted.
        if(GameController.playerController.Alive && GameController.gameController.LevelGoalMet)
        {
            report.won = true;
        }
        else if(!GameController.playerController.Alive)
        {
            report.loseReason = GameResult.DEFEATED;
        }
        else
        {
            report.loseReason = GameResult.ABORTED;
        }

        report.totalHitsTaken = GameController.playerController.totalHitsTaken;
        report.totalHealthDamage = GameController.playerController.totalHealthDamage;
        report.totalMisses = GameController.playerController.totalMisses;
        report.maxComboCount = GameController.gameController.maxComboCount;

        report.moduleAbilityCooldown = User.Instance.CurrentHeroProgress.moduleAbilityCooldown;
        // Captured here because RawScaleMultiplierDelta and PlayerHealthReward later read it from
        // the report.
        report.playerHealthAndArmorFraction = GameController.playerController.HealthAndArmorPercent;
        report.currentHero = User.Instance.CurrentHeroDefinition.name;
        report.currentHeroRating = User.Instance.CurrentHeroProgress.HeroRating;
        report.frameRate = SceneController.Instance.AverageFrameRate;
    }

    void DeriveData()
    {
        // Stars returns 0 unless report.won is set, so a loss always records zero stars.
        report.stars = Stars;

        if(report.won)
        {
            // We check old count just before adding new stars
            AdsTracking.Instance.TrackLevelCompletion(Session.LevelDefinition, report.gameDifficultyId);
            int oldStarCount = User.Instance.LevelProgress(report.levelNumber).StarCount(report.gameDifficultyId);

            // Track firsts and reward 
            if(oldStarCount == 0)
            {
                GameDispatch.Instance.OnLevelFirstWin(report);
            }

            // Only improvements pay out. An old count of 1 and a new count of 3 grant 2 star
            // currency, while an old 3 and a new 1 give max(0, -2) = 0.
            starCountDifference = Mathf.Max(0, report.stars - oldStarCount);
            if(starCountDifference > 0)
            {
                User.Instance.UpdateItemCount(CurrencyConstants.Instance.StarCurrencyItemDefinition, starCountDifference, "Battle Reward");
            }

            // The soft currency entry is set, not added to, with TotalReward, which already
            // includes softCurrencyFound scaled by the multiplier.
            report.winOnlyRewards.SetValueForKey(CurrencyConstants.Instance.SoftCurrencyItemDefinition.name, TotalReward);
        }
        else
        {
            // After a loss, clearing this means ApplyChanges grants nothing that is won-only.
            // Neutral rewards are still granted, and pickup soft currency never reaches either
            // dictionary.
            report.winOnlyRewards.Clear();
        }
    }

    void ApplyChanges()
    {
        // Applied at the end of every battle, distress or not; the delta is computed from the
        // value before this addition.
        User.Instance.TimeScaleMultiplier += AdjustedScaleMultiplierDelta;
        report.newUserTimeScaleMultiplier = User.Instance.TimeScaleMultiplier;

        // Distress battles record neither level progress nor the last played level.
        if(!DistressEncounter)
        {
            User.Instance.settings.lastLevelNumber = report.levelNumber;
            User.Instance.UpdateLevelProgress(report.levelNumber, report.gameDifficultyId, report.stars, report.battleDuration);
        }

        // Each item name is looked up again in the metadata to turn the report entry back into a
        // definition.
        foreach(KeyValuePair<string, int> pair in report.winOnlyRewards)
        {
            ItemDefinition itemDefinition = MetaData.Instance.itemDefinitions.ValueForKey(pair.Key);
            User.Instance.UpdateItemCount(itemDefinition, pair.Value, "Battle Reward");
        }

        foreach(KeyValuePair<string, int> pair in report.neutralRewards)
        {
            ItemDefinition itemDefinition = MetaData.Instance.itemDefinitions.ValueForKey(pair.Key);
            User.Instance.UpdateItemCount(itemDefinition, pair.Value, "Battle Reward");
        }
    }

    //---AddItemDefinition

    public void AddWinOnlyItemDefinition(ItemDefinition itemDefinition, int itemCount)
    {
        AddItemDefinition(report.winOnlyRewards, itemDefinition, itemCount);
    }

    public void AddNeutralItemDefinition(ItemDefinition itemDefinition, int itemCount)
    {
        AddItemDefinition(report.neutralRewards, itemDefinition, itemCount);
    }

    void AddItemDefinition(Dictionary<string, int> rewards, ItemDefinition itemDefinition, int itemCount)
    {
        if(rewards == null || itemDefinition == null)
        {
            return;
        }

        // Experience and soft currency bypass the dictionary: experience goes straight to the game
        // controller, and soft currency goes to softCurrencyFound.
        if(itemDefinition == CurrencyConstants.Instance.ExperienceItemDefinition)
        {
            GameController.gameController.IncreaseExperience(itemCount);
            return;
        }

        if(itemDefinition == CurrencyConstants.Instance.SoftCurrencyItemDefinition)
        {
            softCurrencyFound += itemCount;
            return;
        }

        // Repeated adds of the same item are summed by name, so adding 2 and then 3 of one item
        // leaves 5.
        int count = rewards.ValueForKey(itemDefinition.name, 0);
        count += itemCount;
        rewards.SetValueForKey(itemDefinition.name, count);
    }

    public void AddToBattleDuration(float time)
    {
        // Accumulates across calls; ApplyChanges passes the total to level progress.
        report.battleDuration += time;
    }

    //---TimeScaleMultiplier

    public float EndGameRewardMultiplier
    {
        get
        {
            TimeScaleBalanceConstants constants = Constants.Instance.timeScaleBalanceConstants;
            
            float normalizedScaleMultiplier = 0f;
            // If the width is zero or negative, the factor stays 0, which gives the lower-bound
            // reward multiplier.
            if(constants.TimeScaleMultiplierWidth > 0f)
            {
                normalizedScaleMultiplier = (report.playedUserTimeScaleMultiplier - constants.lowerBound) / constants.TimeScaleMultiplierWidth;
            }
            // Mathf.Lerp clamps its factor to 0..1. Example: a lowerBound of 0.8, a width of 0.4
            // and a played speed of 1.0 give a factor of 0.5; reward multipliers of 1 and 2 then
            // give 1.5, which is multiplied by the session's post-game coin multiplier.
            return Session.PostGameCoinMultiplier * Mathf.Lerp(constants.lowerBoundRewardMultiplier, constants.upperBoundRewardMultiplier, normalizedScaleMultiplier);
        }
    }

    public float AdjustedScaleMultiplierDelta
    {
        get
        {
            TimeScaleBalanceConstants constants = Constants.Instance.timeScaleBalanceConstants;

            float startingDelta = RawScaleMultiplierDelta;
            float currentScaleMultiplier = User.Instance.TimeScaleMultiplier;
            // Clamping keeps the user's speed inside the bounds. A current speed of 1.9, a raw
            // delta of +0.2 and an upper bound of 2.0 give 2.0, so the delta is 0.1. Reading this
            // after ApplyChanges gives a different answer, because the current speed has already
            // moved.
            float finalScaleMultiplier = Mathf.Clamp(currentScaleMultiplier + startingDelta, constants.lowerBound, constants.upperBound);
            return finalScaleMultiplier - currentScaleMultiplier;
        }
    }

    float RawScaleMultiplierDelta
    {
        get
        {
            TimeScaleBalanceConstants constants = Constants.Instance.timeScaleBalanceConstants;
            // A win in good health speeds the game up and a win in poor health slows it down;
            // between the two thresholds nothing changes. Any non-win, whether defeat or abort,
            // takes deathDelta. The increase threshold is checked first.
            if(Won)
            {
                if(report.playerHealthAndArmorFraction >= constants.increaseHealthFraction)
                {
                    return constants.increaseDelta;
                }
                else if (report.playerHealthAndArmorFraction <= constants.decreaseHealthFraction)
                {
                    return constants.decreaseDelta;
                }
                return 0f;
            }
            return constants.deathDelta;
        }
    }
    
    //---PostGameRewards

    public int ComboReward
    {
        get
        {
            // A target of zero or less turns the combo reward off and avoids dividing by zero.
            if(LevelDefinition.comboRewardTarget <= 0)
            {
                return 0;
            }

            // Example: a target of 10, a max combo of 5 and a reward of 100 give 0.5 * 100 = 50.
            // Combos beyond the target clamp to the full reward, and the int cast truncates.
            float normalizedMaxCombo = Mathf.Clamp(report.maxComboCount / (float) LevelDefinition.comboRewardTarget, 0f, 1f);
            return (int) (normalizedMaxCombo * LevelDefinition.comboReward);
        }
    }

    public int PlayerHealthReward
    {
        get
        {
            // The health reward is paid only when no flawless reward applies. A fraction of 0.75
            // and a healthReward of 40 give 30.
            if(FlawlessReward <= 0)
            {
                return (int) (report.playerHealthAndArmorFraction * LevelDefinition.healthReward);
            }
            return 0;
        }
    }

    public int FlawlessReward
    {
        get
        {
            if(Flawless)
            {
                return LevelDefinition.flawlessReward;
            }
            return 0;
        }
    }

    public int TotalReward
    {
        get
        {
            // Example: 20 found + 50 combo + 0 flawless + 30 health at a multiplier of 1.5 gives
            // 150; the cast truncates any fraction.
            return (int) (EndGameRewardMultiplier * (SoftCurrencyFound + ComboReward + FlawlessReward + PlayerHealthReward));
        }
    }

    public int SoftCurrencyFound { get { return softCurrencyFound; } }
    
    public int CurrentStars
    {
        get
        {
            // Reads the live player controller rather than the report. The result is 0 if the
            // player is dead, 3 with no hits and no health damage, 2 with hits but no health
            // damage, and 1 otherwise.
            if(!GameController.playerController.Alive)
            {
                return 0;
            }
            else if(GameController.playerController.totalHitsTaken <= 0 && GameController.playerController.totalHealthDamage <= 0f)
            {
                return 3;
            }
            else if(GameController.playerController.totalHealthDamage <= 0f)
            {
                return 2;
            }
            return 1;
        }
    }
    
    public int Stars
    {
        get
        {
            // Gates the live star count on report.won, so the result has meaning only after
            // CaptureData.
            if(!report.won)
            {
                return 0;
            }
            return CurrentStars;
        }
    }
    
    //---LogData

    public bool SpeedSame { get { return report.playedUserTimeScaleMultiplier == report.newUserTimeScaleMultiplier; } }
    public bool SpeedUp { get { return report.playedUserTimeScaleMultiplier < report.newUserTimeScaleMultiplier; } }
    /// <summary>
    /// True only when the new speed is lower. newUserTimeScaleMultiplier is set in ApplyChanges,
    /// and SpeedSame uses exact float equality.
    /// </summary>
    public bool SpeedDown { get { return !SpeedSame && !SpeedUp; } }

    public bool DistressEncounter { get { return report.distressName != null; } }
    /// <summary>
    /// Requires both no misses and no hits taken; health damage is not checked here.
    /// </summary>
    public bool Flawless { get { return report.totalMisses == 0 && report.totalHitsTaken == 0; } }
    public int GameDifficultyId { get { return report.gameDifficultyId; } }
    public int MaxComboCount { get { return report.maxComboCount; } }
    public string LevelNumber { get { return report.levelNumber; } }
    public int StarCountDifference { get { return starCountDifference; } }
    public float TimeScaleMultiplier { get { return report.playedUserTimeScaleMultiplier; } }
    public bool Won { get { return report.won; } }

    //---Tutorials

    public void CompleteTutorialChain(string chainName, bool saveImmediately = false)
    {
        // Deferred chains wait for the win check in EndReport, while immediate ones go into the
        // report whether or not the battle is won.
        if(saveImmediately == false)
        {
            completedTutorialChains.Add(chainName);
        }
        else
        {
            report.SaveTutorialChainCompletion(chainName);
        }
    }
}
