/*
 * Shows a level-up summary for a hero: the stats whose formatted values changed between the old
 * and new level, a reward scaled by the levels gained, and a delayed level-up animation on the
 * hero preview. HeroLeveledUp records level-ups in static fields, and ShowIfAble later enqueues
 * the dialog on the ExecuteQueue and clears the pending flag. Because oldLevel is taken only from
 * the first call while a display is pending, several level-ups before the dialog shows merge into
 * one summary from the earliest old level to the latest progress. Show relies on heroProgress
 * having been set by HeroLeveledUp.
 */
#region

using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

#endregion

public class LevelUpDialogController : DialogController
{
    public TextMeshProUGUI titleText;
    public TextMeshProUGUI subTitleText;
    public Button continueButton;
    public Button closeButton;
    public PlayerPreviewController playerPreview;
    private float animationTime;
    public GameObject[] statParents;
    public TextMeshProUGUI[] statNameTexts;
    public TextMeshProUGUI[] oldValueTexts;
    public TextMeshProUGUI[] newValueTexts;
    public GameObject levelUpRewardGameObject;
    public Image levelUpRewardIcon;
    public TextMeshProUGUI levelUpRewardItemName;
    public TextMeshProUGUI levelUpRewardItemAmount;
    public RectTransform  container;
    public float animationDelay = 1.2f;
    public float heightFor0 = 320;
    public float heightPerItem = 45;
    public Vector3 cameraOffset;
    /// <summary>
    /// Static so level-ups can be recorded before any dialog instance is fetched or shown.
    /// </summary>
    private static bool needToDisplay;
    private static int oldLevel;
    private static HeroProgress heroProgress;

    public override void Show()
    {
        playerPreview.SetUpWithHeroDefinition(heroProgress.HeroDefinition, true);
        // The copy stands for the hero at the old level; both stat arrays are cleared and rebuilt
        // with armor and module stats so the two sides are computed the same way. This also
        // rebuilds the live progress's own PlayerValueArray, not just the copy's.
        var oldHeroProgress = heroProgress.Copy;
        oldHeroProgress.Level = oldLevel;
        oldHeroProgress.PlayerValueArray.Clear();
        heroProgress.PlayerValueArray.Clear();
        heroProgress.ApplyArmorStats(heroProgress.PlayerValueArray);
        oldHeroProgress.ApplyArmorStats(oldHeroProgress.PlayerValueArray);
        heroProgress.ApplyModuleStats(heroProgress.PlayerValueArray);
        oldHeroProgress.ApplyModuleStats(oldHeroProgress.PlayerValueArray);
        var statNames = heroProgress.StatNames;
        var oldStatFormattedValues = oldHeroProgress.StatFormattedValues;
        var newStatFormattedValues = heroProgress.StatFormattedValues;
        var usableStatNames = new List<string>();
        var usableStatOldValues = new List<string>();
        var usableStatNewValues = new List<string>();
        // The three lists stay index-aligned; only stats whose formatted text differs are kept, so
        // a stat shown as "10" at both levels is dropped.
        for (var i = 0; i < statNames.Count; i++)
        {
            if (oldStatFormattedValues[i] != newStatFormattedValues[i])
            {
                usableStatNames.Add(statNames[i]);
                usableStatOldValues.Add(oldStatFormattedValues[i]);
                usableStatNewValues.Add(newStatFormattedValues[i]);
            }
        }
        // All stat rows are hidden first so rows left over from a previous showing do not remain
        // visible beyond the changed stats.
        Utility.SetActive(statParents, false);
        // The three counts are always equal because the lists are filled together; the minimum
        // only bounds the loop.
        for (var i = 0; i < Mathf.Min(new[] {usableStatNames.Count, usableStatOldValues.Count, usableStatNewValues.Count}); i++)
        {
            Utility.SetUpStat(statNameTexts, newValueTexts, statParents, i, usableStatNames[i], usableStatNewValues[i],
                oldValueTexts, usableStatOldValues[i]);
        }
        var levelUpReward = CurrencyConstants.Instance.LevelUpItemDefinition;
        levelUpRewardGameObject.SetActive(levelUpReward != null);
        if (levelUpReward != null)
        {
            // With levelUpItemAmount 5 and a jump from level 1 to 3, the reward shows "+10".
            var amount = CurrencyConstants.Instance.levelUpItemAmount*(heroProgress.Level - oldLevel);
            levelUpRewardIcon.sprite = Utility.LoadSprite(levelUpReward.iconName);
            levelUpRewardItemName.text = levelUpReward.displayName;
            levelUpRewardItemAmount.text = string.Format("+{0}", amount);
        }
        // The panel grows per changed stat: three changed stats give 320 + 45 * 3 = 455.
        container.sizeDelta = new Vector2(container.sizeDelta.x, heightFor0 + heightPerItem*usableStatNames.Count);
        subTitleText.text = string.Format("{0} has reached {1}", heroProgress.HeroDefinition.displayName,
            heroProgress.LevelFormattedValue);
        // The level-up animation fires in LateUpdate once this time is reached.
        animationTime = Time.time + animationDelay;
        // Show can run many times on the same dialog, so old listeners are removed to keep Dismiss
        // from being added again each time.
        closeButton.onClick.RemoveAllListeners();
        continueButton.onClick.RemoveAllListeners();
        closeButton.onClick.AddListener(Dismiss);
        continueButton.onClick.AddListener(Dismiss);
        // The camera sits at half the hero's height times the preview's y scale, plus
        // cameraOffset: height 2 with scale 1.5 puts it 1.5 units up before the offset.
        playerPreview.previewCamera.transform.position = heroProgress.HeroDefinition.height/2*
                                                             playerPreview.playerPreview.transform.localScale.y*
                                                             Vector3.up +  cameraOffset;
        base.Show();
    }

    protected override void LateUpdate()
    {
        base.LateUpdate();
        if (Time.time >= animationTime && animationTime > 0)
        {
            playerPreview.playerPreview.GetComponent<PlayerAnimatorInterface>().LevelUp();
            // Resetting to 0 makes the animationTime > 0 check fail, so the animation plays once
            // per Show.
            animationTime = 0;
        }
    }

    /// <summary>
    /// heroProgress always takes the latest call's value, but oldLevel is kept from the first call
    /// until the dialog is enqueued.
    /// </summary>
    public static void HeroLeveledUp(HeroProgress heroProgress_, int oldLevel_)
    {
        heroProgress = heroProgress_;
        if (!needToDisplay)
        {
            oldLevel = oldLevel_;
        }
        needToDisplay = true;
    }

    public static void ShowIfAble()
    {
        if (!needToDisplay)
        {
        return;
        }
        var controller = Get<LevelUpDialogController>();
        VoidDelegate showController = () => { controller.Show(); };
        // Showing is deferred through the ExecuteQueue; the flag is cleared at once so further
        // calls enqueue nothing until the next level-up.
        MonoBehaviorSingleton<ExecuteQueue>.Instance.Enqueue(new DialogExecutable(controller, showController, true));
        needToDisplay = false;
    }
}
