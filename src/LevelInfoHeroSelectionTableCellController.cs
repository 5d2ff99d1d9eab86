/*
 * One hero entry in the level info hero strip, showing the hero's name and icon, its rating when
 * owned or its build cost when not, whether it is the current hero, and whether the selected level
 * locks it out. SetUpWithHeroDefinition stores the hero, its progress looked up by name and the
 * dialog, then runs the owned, selection and info updates. SelectHero ignores locked heroes, makes
 * an owned hero current and queues a sync command, and opens the hero detail dialog for an unowned
 * one.
 */
#region

using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

#endregion

public class LevelInfoHeroSelectionTableCellController : MonoBehaviour
{
    private HeroDefinition heroDefinition;
    private HeroProgress   heroProgress;
    private LevelInfoDialogController levelInfoDialogController;
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI ratingText;
    public Image icon;
    public GameObject[] selectedObjects;
    public GameObject[] unselectedObjects;
    public GameObject[] ownedObjects;
    public GameObject[] unownedObjects;
    public TextMeshProUGUI[] costTexts;
    public Image[] costIcons;
    public Outline iconOutline;
    public GameObject disabledGameObject;

    public void SetUpWithHeroDefinition(HeroDefinition heroDefinition_, LevelInfoDialogController levelInfoDialogController_)
    {
        heroDefinition        = heroDefinition_;
        // heroProgress is null when the user does not own the hero; UpdateOwned reads it only in
        // its owned branch.
        heroProgress          = User.Instance.heroProgresses.ValueForKey(heroDefinition.name);
        // The dialog must be stored before Locked is evaluated below, because Locked reads the
        // selected level through it.
        levelInfoDialogController = levelInfoDialogController_;
        UpdateOwned();
        UpdateSelection();
        UpdateInfo();
        disabledGameObject.SetActive(Locked);
    }

    public void UpdateInfo()
    {
        nameText.text = heroDefinition.displayName;
        icon.sprite = Utility.LoadSprite(heroDefinition.displayIcon);
    }

    public void UpdateSelection()
    {
        // A reference comparison between the user's current hero definition and this cell's.
        var selected = User.Instance.CurrentHeroDefinition == heroDefinition;
        foreach (var selectedObject in selectedObjects)
        {
            selectedObject.SetActive(selected);
        }
        foreach (var unselectedObject in unselectedObjects)
        {
            unselectedObject.SetActive(!selected);
        }
    }

    public void UpdateOwned()
    {
        var owned = Owned;
        foreach (var ownedObject in ownedObjects)
        {
            ownedObject.SetActive(owned);
        }
        foreach (var unownedObject in unownedObjects)
        {
            unownedObject.SetActive(!owned);
        }
        // Owned heroes show their rating with a white icon and no outline; unowned ones show the
        // build cost with a black icon and an outline.
        if (owned)
        {
            ratingText.text = string.Format("{0}", heroProgress.HeroRating);
            icon.color = Color.white;
            iconOutline.enabled = false;
        }
        else
        {
            Utility.SetUpCosts(heroDefinition.BuildPriceDefinition, costTexts, costIcons);
            icon.color = Color.black;
            iconOutline.enabled = true;
        }
    }

    public void SelectHero()
    {
        if (Locked)
        {
            return;
        }
        if (Owned)
        {
            // Queues a sync request with the hero name and then changes the current hero locally.
            MonoBehaviorSingleton<RequestQueue>.Instance.AddRequest(new SyncCurrentHeroCommand {hero = heroDefinition.name});
            User.Instance.CurrentHero = heroDefinition.name;
            MonoBehaviorSingleton<SoundController>.Instance.PlayAudioClip(Session.Sounds.levelInfoSelectHeroSelectUnlocked);
        }
        else
        {
            var controller = DialogController.Get<HeroDetailDialogController>();
            controller.ShowWithHeroDefinition(heroDefinition);
            MonoBehaviorSingleton<SoundController>.Instance.PlayAudioClip(Session.Sounds.levelInfoSelectHeroSelectLocked);
        }
    }

    /// <summary>
    /// Looks the progress up again on each call rather than using the cached heroProgress.
    /// </summary>
    public bool Owned
    {
        get
        {
            return User.Instance.heroProgresses.ValueForKey(heroDefinition.name) != null;
        }
    }

    /// <summary>
    /// Null when there is no dialog or no selected level, which Locked treats as no restriction.
    /// </summary>
    public List<HeroDefinition> RequiredHeroDefinitions
    {
        get
        {
            if (levelInfoDialogController == null || levelInfoDialogController.SelectedLevelDefinition == null)
            {
                return null;
            }
            return levelInfoDialogController.SelectedLevelDefinition.RequiredHeroDefinitions;
        }
    }

    /// <summary>
    /// With a required list of [A], A's cell is unlocked and B's is locked; a null list unlocks
    /// every hero, while an empty, non-null list locks them all.
    /// </summary>
    public bool Locked
    {
        get
        {
            if (RequiredHeroDefinitions == null)
            {
                return false;
            }
            return !RequiredHeroDefinitions.Contains(heroDefinition);
        }
    }
}
