/*
 * Shows a dialog announcing an item the player received, with a title, a count-and-name banner,
 * the item's icon and either a continue or an upgrade button. The dictionary overload and the
 * name-and-count overload both narrow down to the full Show. The full Show tints the colored
 * images, toggles the star burst and picks the button before calling the base Show. It stores the
 * dismiss callback, and Dismiss runs that callback before the base dismissal, so the upgrade path
 * fires it too.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ItemObtainedDialogController : DialogController
{
    public TextMeshProUGUI titleText;
    public TextMeshProUGUI bannerText;
    public Image iconImage;
    public Image starBurstImage;
    public List<Image> coloredImages = new List<Image>();
    public Color normalColor, specialColor;
    public GameObject continueButton;
    public GameObject upgradeButton;
    public TextMeshProUGUI upgradePipCount;

    /// <summary>
    /// Overwritten on every call of the full Show, even with null, so a callback from an earlier
    /// showing never carries over.
    /// </summary>
    private VoidDelegate dismissDelegate;

    public virtual void Show(string titleText, string bannerText, ItemDefinition itemDefinition, bool special = false, bool heroComponent = false, VoidDelegate dismissDelegate_ = null, string iconOverride = null)
    {
        this.titleText.text = titleText;
        this.bannerText.text = bannerText;
        dismissDelegate = dismissDelegate_;

        Color color = normalColor;
        if (special)
        {
            color = specialColor;
        }
        
        foreach(Image image in coloredImages)
        {
            image.color = color;
        }

        // The star burst is visible only for special items.
        starBurstImage.gameObject.SetActive(special);
        
        // A non-null override sprite name replaces the usual item icon setup entirely.
        if (iconOverride == null)
        {
            Utility.SetUpItemIconWithItemDefinition(iconImage, itemDefinition);
        }
        else
        {
            iconImage.sprite = Utility.LoadSprite(iconOverride);
        }
        
        // should we show upgrade button instead of continue?
        bool upgrade = heroComponent &&
                       User.Instance.BuyOrUpgradeHeroesCount > 0 &&
                       User.Instance.OptionalUpgradeButtonAvailable && 
                       FindObjectOfType<HeroDetailDialogController>() == null &&
                       !SceneController.Instance.InGame;
        
        // Exactly one of the two buttons is active. The pip count is written only when the upgrade
        // button is the one shown.
        continueButton.SetActive(!upgrade);
        upgradeButton.SetActive(upgrade);
        if (upgrade)
        {
            upgradePipCount.text = string.Format("{0}", User.Instance.BuyOrUpgradeHeroesCount);
        }
        
        base.Show();
    }

    public virtual void Show(Dictionary<string,int> purchase, VoidDelegate dismissDelegate_ = null, string iconOverride = null)
    {
        // An empty map still passes this check; only a null map or one with more than one entry
        // stops the dialog from showing.
        if (purchase == null || purchase.Count > 1)
        {
            Debug.Log("ItemObtainedDialogController - Null purchase or too many purchases");
            return;
        }
        
        Show(purchase.AnyKey(), purchase.AnyValue(), dismissDelegate_, iconOverride);
    }
    
    public virtual void Show(string itemName, int itemCount, VoidDelegate dismissDelegate_ = null, string iconOverride = null)
    {
        ItemDefinition itemDefinition = MetaData.Instance.ItemDefinitionForName(itemName);
        if (itemDefinition == null)
        {
            Debug.Log("ItemObtainedDialogController - Cannot find item");
            return;
        }

        // For example, a count of 3 gives "3" followed by the plural name, while a count of 1 or
        // less keeps the singular display name.
        string bannerText = string.Format("{0} {1}", itemCount, itemDefinition.displayName);
        if (itemCount > 1)
        {
            bannerText = string.Format("{0} {1}", itemCount, itemDefinition.PluralDisplayName);
        }
        
        // The item's own flags decide the special styling and whether the upgrade button may
        // appear.
        Show("YOU RECEIVED", bannerText, itemDefinition, itemDefinition.specialDialog, itemDefinition.heroComponent, dismissDelegate_, iconOverride);
    }

    public override void Dismiss()
    {
        if (dismissDelegate != null)
        {
            dismissDelegate();
        }
        
        base.Dismiss();
    }

    public void UpgradeButtonClicked()
    {
        // Dismiss follows, so the stored dismiss callback still runs after the hero detail dialog
        // is asked to show.
        DialogController.Get<HeroDetailDialogController>().ShowWithUpgradeableHero();
        Dismiss();
    }
}
