/*
 * Shows the pre-mission dialog for either a regular level or a distress mission, and starts the
 * mission once the player pays its cost. ShowWithLevelDefinition or ShowWithDistressDefinition
 * stores one of the two definitions, clears the other and calls Show, which fills texts, items,
 * costs, hero preview and rating before the base Show. SelectedLevelDefinition,
 * SelectedItemPriceDefinition and Distress are all derived from whichever definition is set. While
 * enabled, hero, evolution, level, armor and module events re-run SetUpHero. The play button
 * checks the hero rating on regular levels, makes the purchase, and on success plays a pre-mission
 * storyboard or loads the game scene.
 */
#region

using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

#endregion

public class LevelInfoDialogController : DialogController
{
    public LevelInfoHeroSelectionController levelInfoHeroSelectionController;
    public List<GameObject> distressObjects;
    public List<GameObject> nonDistressObjects;
    public List<Image> coloredImages;
    public Color distressColor;
    public Color nonDistressColor;
    public Button equipButton;
    public Button playButton;
    public Button closeButton;
    public TextMeshProUGUI levelNameText;
    public TextMeshProUGUI instructionText;
    public GameObject useEnergyButton;
    public PlayerPreviewController playerPreviewController;
    public ItemScrollController itemScrollController;
    public GameObject heroPip;
    public TextMeshProUGUI heroPipCount;
    public GameObject itemScrollPanel;
    public Color heroRatingUnmetColor = Color.red;
    public Color heroRatingUnrecommendedColor = Color.yellow;
    public Color heroRatingRecommendedColor = Color.green;
    public GameObject heroRatingParent;
    public TextMeshProUGUI heroRatingText;
    public Image costIcon;
    public TextMeshProUGUI costAmount;
    public Vector3 mainDialogOffsetWithHeroSelect;
    public Vector3 mainDialogOffsetWithoutHeroSelect;
    public GameObject mainDialog;
    private LevelDefinition levelDefinition;
    private DistressDefinition distressDefinition;
    private GenericDialogController lockedGameModeDialogController;

    /// <summary>
    /// Awake runs once per object, so these listeners are added once and repeated Show calls do not
    /// stack extra handlers.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        equipButton.onClick.AddListener(EquipHero);
        playButton.onClick.AddListener(UseEnergyButtonPressed);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        RegisterEvents();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        UnregisterEvents();
    }

    /// <summary>
    /// Unregistering on both disable and destroy keeps the singleton dispatcher from calling
    /// SetUpHero on a dialog that is no longer active.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        UnregisterEvents();
    }

    private void RegisterEvents()
    {
        // These events pass a HeroProgress, which SetUpHero takes as its optional parameter.
        Singleton<GameDispatch>.Instance.HeroChanged += SetUpHero;
        Singleton<GameDispatch>.Instance.EvolutionChanged += SetUpHero;
        Singleton<GameDispatch>.Instance.LevelChanged += SetUpHero;
        Singleton<GameDispatch>.Instance.ArmorChanged += SetUpHero;
        Singleton<GameDispatch>.Instance.ModuleChanged += SetUpHero;
    }

    private void UnregisterEvents()
    {
        Singleton<GameDispatch>.Instance.HeroChanged -= SetUpHero;
        Singleton<GameDispatch>.Instance.EvolutionChanged -= SetUpHero;
        Singleton<GameDispatch>.Instance.LevelChanged -= SetUpHero;
        Singleton<GameDispatch>.Instance.ArmorChanged -= SetUpHero;
        Singleton<GameDispatch>.Instance.ModuleChanged -= SetUpHero;
    }

    /// <summary>
    /// Clearing distressDefinition makes Distress false and makes SelectedLevelDefinition and
    /// SelectedItemPriceDefinition use this level.
    /// </summary>
    public void ShowWithLevelDefinition(LevelDefinition levelDefinition)
    {
        distressDefinition        = null;
        this.levelDefinition = levelDefinition;
        Show();
    }

    /// <summary>
    /// Clearing levelDefinition makes SelectedLevelDefinition and SelectedItemPriceDefinition fall
    /// through to the distress definition's level and cost.
    /// </summary>
    public void ShowWithDistressDefinition(DistressDefinition distressDefinition)
    {
        this.distressDefinition = distressDefinition;
        levelDefinition    = null;
        Show();
    }

    /// <summary>
    /// Expects one of the ShowWith methods to have set a definition first, because
    /// SelectedLevelDefinition is dereferenced here without a null check.
    /// </summary>
    public override void Show()
    {
        // Regular levels show the current difficulty after the name in the form "{name} -
        // {difficulty}"; distress missions show the level name alone.
        if (distressDefinition == null)
        {
            levelNameText.text = string.Format("{0} - {1}", SelectedLevelDefinition.displayName,
                Session.GameDifficultyDefinition.displayName);
        }
        else
        {
            levelNameText.text = SelectedLevelDefinition.displayName;
        }
        instructionText.text = SelectedLevelDefinition.LevelDescription.dialogDescription;
        // Copies the dictionary's values into a new list in the dictionary's enumeration order.
        itemScrollController.SetupWithItems(new List<RandomItemDefinitionDetail>(SelectedLevelDefinition
            .RandomItemDefinitionDetails.Values));

        equipButton.gameObject.SetActive(User.Instance.HeroUpgradesUnlocked);
        // When the level requires specific heroes, the current hero becomes the first owned hero,
        // in heroDefinitions enumeration order, that appears in the required list; if none is
        // owned the current hero is left as it was.
        if (SelectedLevelDefinition.RequiredHeroDefinitions != null &&
            SelectedLevelDefinition.RequiredHeroDefinitions.Count > 0)
        {
            foreach (var heroDefinition in MetaData.Instance.heroDefinitions.Values)
            {
                if (User.Instance.OwnsHero(heroDefinition.name) &&
                    SelectedLevelDefinition.RequiredHeroDefinitions.Contains(heroDefinition))
                {
                    User.Instance.CurrentHero = heroDefinition.name;
                    break;
                }
            }
        }
        // Refreshed after the possible hero switch so the strip's selection and lock states match
        // the new current hero and level.
        levelInfoHeroSelectionController.Refresh();
        foreach (var gameObject in nonDistressObjects)
        {
            gameObject.SetActive(!Distress);
        }
        foreach (var gameObject in distressObjects)
        {
            gameObject.SetActive(Distress);
        }
        foreach (var image in coloredImages)
        {
            if (Distress)
            {
                image.color = distressColor;
            }
            else
            {
                image.color = nonDistressColor;
            }
        }
        // Regular levels show the cost for the current difficulty, distress missions their own
        // cost, as chosen by SelectedItemPriceDefinition.
        Utility.SetUpCosts(SelectedItemPriceDefinition, new[] {costAmount}, new[] {costIcon});
        // Called with no argument so the preview is always rebuilt here.
        SetUpHero();

        // The close button appears only once either the fixed unlock level or this level itself
        // has been completed.
        var completedLevel = User.Instance.LevelProgress(PlayerConstants.levelInfoCloseUnlockLevel).Completed ||
                             SelectedLevelDefinition.LevelProgress.Completed;
        closeButton.gameObject.SetActive(completedLevel);
        // The hero strip is shown only after heroSelectUnlockLevel is completed, and the main
        // dialog moves to one of two inspector offsets depending on whether the strip is visible.
        var canShowHeroSelection = User.Instance.LevelProgress(PlayerConstants.heroSelectUnlockLevel).Completed;
        levelInfoHeroSelectionController.gameObject.SetActive(canShowHeroSelection);
        if (canShowHeroSelection)
        {
            mainDialog.transform.localPosition = mainDialogOffsetWithHeroSelect;
        }
        else
        {
            mainDialog.transform.localPosition = mainDialogOffsetWithoutHeroSelect;
        }

        // The base Show comes last so the dialog is fully configured before it is displayed.
        base.Show();
    }

    /// <summary>
    /// heroProgress is null when called from Show and is the changed hero when called from an
    /// event; the preview is rebuilt only for the current hero or a null argument, while the pip
    /// and rating are always refreshed because they read the current hero. For example, an
    /// ArmorChanged event for another hero leaves the preview alone but still updates the rating.
    /// </summary>
    private void SetUpHero(HeroProgress heroProgress = null)
    {
        if (heroProgress == User.Instance.CurrentHeroProgress || heroProgress == null)
        {
            playerPreviewController.SetUpWithHeroDefinition(User.Instance.CurrentHeroDefinition, true);
        }
        var heroUpgradeCount     = User.Instance.CurrentHeroProgress.UpgradeCount;
        // The pip shows only for a positive upgrade count: 3 shows "3", 0 hides it.
        heroPip.SetActive(heroUpgradeCount > 0);
        heroPipCount.text = string.Format("{0}", heroUpgradeCount);
        UpdateHeroRating();
    }

    /// <summary>
    /// Session fields are set before any check so the game scene can read the chosen level and
    /// distress mission after the purchase.
    /// </summary>
    public void UseEnergyButtonPressed()
    {
        Session.LevelDefinition = SelectedLevelDefinition;
        Session.distressDefinition   = distressDefinition;
        // The rating gate applies only to regular levels; distress missions go straight to the
        // purchase.
        if (!Distress)
        {
            if (User.Instance.CurrentHeroProgress == null || SelectedLevelDefinition == null)
            {
                return;
            }
            // A rating below the minimum for the current difficulty shows a prompt whose button
            // runs EquipHero, and no purchase is attempted.
            if (User.Instance.CurrentHeroProgress.HeroRating <
                SelectedLevelDefinition.MinimumHeroRatingForDifficulty(Session.GameDifficultyDefinition))
            {
                var message = string.Format("{0}'s {1} is too low to complete this mission.",
                    User.Instance.CurrentHeroDefinition.displayName, HeroProgress.HeroRatingString);
                var buttonTitle = string.Format("UPGRADE", User.Instance.CurrentHeroDefinition.displayName);
                GenericDialogController.ShowDialogWithMessage(message, buttonTitle, EquipHero, null);
                return;
            }
        }
        // MakePurchase gets this method and UseEnergyButtonSuccess as callbacks; only a false
        // return is handled here, by playing the failure sound.
        var purchaseSuccess = User.Instance.MakePurchase(SelectedItemPriceDefinition, "Use Energy", true,
            UseEnergyButtonPressed, null, UseEnergyButtonSuccess);
        if (!purchaseSuccess)
        {
            MonoBehaviorSingleton<SoundController>.Instance.PlayAudioClip(Session.Sounds.levelInfoPlayFail);
        }
    }

    private void UseEnergyButtonSuccess()
    {
        MonoBehaviorSingleton<SoundController>.Instance.PlayAudioClip(Session.Sounds.levelInfoPlaySuccess);
        // A pre-mission storyboard plays only when one exists and the level is not yet completed,
        // with LoadGameScene as its completion callback; otherwise the scene loads at once.
        if (Session.LevelDefinition.PreStoryBoardDefinition != null && !Session.LevelDefinition.Completed)
        {
            MonoBehaviorSingleton<StoryBoardController>.Instance.PlayStoryBoard(
                Session.LevelDefinition.PreStoryBoardDefinition,
                MonoBehaviorSingleton<SceneController>.Instance.LoadGameScene);
        }
        else
        {
            MonoBehaviorSingleton<SceneController>.Instance.LoadGameScene();
        }
    }

    public void UpdateHeroRating()
    {
        // The rating line is hidden for distress missions and when the level or current hero
        // progress is missing.
        if (Distress || SelectedLevelDefinition == null || User.Instance.CurrentHeroProgress == null)
        {
            heroRatingParent.gameObject.SetActive(false);
            return;
        }
        var recommendedHeroRating = SelectedLevelDefinition.RecommendedHeroRatingForDifficulty(Session.GameDifficultyDefinition);
        var minimumHeroRating = SelectedLevelDefinition.MinimumHeroRatingForDifficulty(Session.GameDifficultyDefinition);
        // A minimum or recommended rating of zero or less means the level sets no rating, so the
        // line is hidden.
        if (minimumHeroRating <= 0 || recommendedHeroRating <= 0)
        {
            heroRatingParent.gameObject.SetActive(false);
        }
        else
        {
            heroRatingParent.gameObject.SetActive(true);
            var heroRating = User.Instance.CurrentHeroProgress.HeroRating;
            // Three bands, e.g. recommended 100 and minimum 60: rating 120 is green "Recommended";
            // 100 is yellow because green needs a strictly greater rating; 60 is yellow; 59 is red
            // "Minimum". In each format the rating label is argument {1} and is printed before the
            // number.
            if (heroRating > recommendedHeroRating)
            {
                heroRatingText.color = heroRatingRecommendedColor;
                heroRatingText.text = string.Format("Recommended {1}: {0}", recommendedHeroRating,
                    HeroProgress.HeroRatingString);
            }
            else if (heroRating >= minimumHeroRating)
            {
                heroRatingText.color = heroRatingUnrecommendedColor;
                heroRatingText.text = string.Format("Recommended {1}: {0}", recommendedHeroRating,
                    HeroProgress.HeroRatingString);
            }
            else
            {
                heroRatingText.color = heroRatingUnmetColor;
                heroRatingText.text = string.Format("Minimum {1}: {0}", minimumHeroRating, HeroProgress.HeroRatingString);
            }
        }
    }

    /// <summary>
    /// Opens the hero detail dialog for the current hero; used by the equip button and by the
    /// low-rating prompt.
    /// </summary>
    public void EquipHero()
    {
        MonoBehaviorSingleton<SoundController>.Instance.PlayAudioClip(Session.Sounds.levelInfoUpgrade);
        Get<HeroDetailDialogController>().ShowWithHeroDefinition(User.Instance.CurrentHeroDefinition);
    }

    /// <summary>
    /// levelDefinition takes priority; for a distress mission the level comes from the distress
    /// definition, and with neither set the result is null.
    /// </summary>
    public LevelDefinition SelectedLevelDefinition
    {
        get
        {
            if (levelDefinition != null)
            {
                return levelDefinition;
            }
            if (distressDefinition != null)
            {
                return distressDefinition.LevelDefinition;
            }
            return null;
        }
    }

    public ItemPriceDefinition SelectedItemPriceDefinition
    {
        get
        {
            if (levelDefinition != null)
            {
                // Regular levels are priced per difficulty, looked up by the current difficulty's
                // id.
                return levelDefinition.CostForDifficulty(Session.GameDifficultyDefinition.id);
            }
            if (distressDefinition != null)
            {
                return distressDefinition.Cost;
            }
            return null;
        }
    }

    private bool Distress
    {
        get { return distressDefinition != null; }
    }
}
