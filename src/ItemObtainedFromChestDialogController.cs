/*
 * Extends the item dialog with closed and open chest pictures and a way to force special styling.
 * The chest Show sets the chest sprites, stores the forced flag, then calls the name-and-count
 * Show. Its call to the full Show reaches the override here, which ORs the stored flag into
 * special.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemObtainedFromChestDialogController : ItemObtainedDialogController
{
    public Image chestOpenImage;
    public Image chestClosedMaskImage;
    public Image chestClosedImage;

    /// <summary>
    /// Keeps its last value after showing, so later inherited Show calls on this instance are also
    /// styled as special if it was set.
    /// </summary>
    private bool forceSpecial;
    
    public void Show(string itemName, int itemCount, string chestIconImageName, bool special, VoidDelegate dismissDelegate_ = null)
    {
        Image[] chestClosedImages = new []{chestClosedMaskImage, chestClosedImage};
        Sprite chestClosedSprite = Utility.LoadSprite(chestIconImageName);
        foreach(Image image in chestClosedImages)
        {
            image.sprite = chestClosedSprite;
        }
        
        // The open sprite name is the chest name with "Open" appended, so "Chest" loads
        // "ChestOpen".
        chestOpenImage.sprite = Utility.LoadSprite(string.Format("{0}Open", chestIconImageName));
        
        forceSpecial = special;
        
        Show(itemName, itemCount, dismissDelegate_);
    }

    public override void Show(string titleText, string bannerText, ItemDefinition itemDefinition, bool special = false, bool heroComponent = false, VoidDelegate dismissDelegate_ = null, string iconOverride = null)
    {
        base.Show(titleText, bannerText, itemDefinition, forceSpecial || special, heroComponent, dismissDelegate_, iconOverride);
    }
}
