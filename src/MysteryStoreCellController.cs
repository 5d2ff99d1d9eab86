/*
 * One offer in the mystery store: it reads the mystery at a given index from the user's mysteries
 * and shows its name, icon, price, optional descriptions, sold-out marker and optional countdown
 * to the next refresh. Buying goes through the user's purchase flow and on success asks the owning
 * store dialog to purchase the mystery at this index. The item list button opens
 * ItemListDialogController set up for the same index and store dialog.
 */
#region

using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

#endregion

public class MysteryStoreCellController : SafeMonoBehaviour
{
    public Image          costIconImage;
    public TextMeshProUGUI costCountText;
    public Image          mysteryIconImage;
    public TextMeshProUGUI mysteryNameText;
    public TextMeshProUGUI description1Text;
    public TextMeshProUGUI description2Text;
    public TextMeshProUGUI timerText;
    public GameObject      soldOut;
    [HideInInspector] public MysteryStoreDialogController mysteryStoreDialogController;
    private int mysteryIndex;
    private MysteryDefinition mysteryDefinition;

    public void SetUpWithMysteryIndex(int mysteryIndex_, MysteryStoreDialogController mysteryStoreDialogController_)
    {
        mysteryIndex            = mysteryIndex_;
        mysteryStoreDialogController = mysteryStoreDialogController_;
        // The definition is cached here; Refresh reads this cached one, so a changed mysteries
        // list needs another SetUpWithMysteryIndex call.
        mysteryDefinition       = User.Instance.mysteries.ElementAtIndex(mysteryIndex);
        Refresh();
    }

    public void BuyButtonClicked()
    {
        // Disabled mysteries, shown by the sold-out marker, ignore clicks and play no sound.
        if (mysteryDefinition.disabled)
        {
            return;
        }
        MonoBehaviorSingleton<SoundController>.Instance.PlayAudioClip(Session.Sounds.storeMysteryButton);
        // Passes this method and BuyButtonSuccess as callbacks to the purchase flow; its return
        // value is not checked here.
        User.Instance.MakePurchase(mysteryDefinition.PriceDefinition, "Purchase Mystery", false, BuyButtonClicked,
            null, BuyButtonSuccess);
    }

    private void BuyButtonSuccess()
    {
        mysteryStoreDialogController.PurchaseMystery(mysteryIndex);
    }

    public void Refresh()
    {
        mysteryNameText.text = mysteryDefinition.displayName;
        mysteryIconImage.sprite = Utility.LoadSprite(mysteryDefinition.iconName);
        Utility.SetUpCosts(mysteryDefinition.PriceDefinition, new[]{costCountText}, new[]{costIconImage});
        // The description and sold-out fields are null-checked so the same component works in cell
        // layouts that lack them.
        if (description1Text != null)
        {
            description1Text.text = mysteryDefinition.description1;
        }
        if (description2Text != null)
        {
            description2Text.text = mysteryDefinition.description2;
        }
        if (soldOut != null)
        {
            soldOut.SetActive(mysteryDefinition.disabled);
        }
    }

    protected override void InfrequentLateUpdate()
    {
        if (timerText == null)
        {
            return;
        }
        // Remaining seconds are clamped at zero: a refresh time of 1000 read at skewed time 1030
        // shows 0, not -30.
        timerText.text = string.Format("REFRESHES IN: {0}", StringUtility.FormatAsTime(Math.Max(0, User.Instance.mysteryNextRefreshTime - Utility.ClientServerSkewedSecondsSince1970()), 0));
    }

    public void ItemListButtonClicked()
    {
        var dialogController = DialogController.Get<ItemListDialogController>();
        dialogController.SetUpForMysteryIndex(mysteryIndex, mysteryStoreDialogController);
        dialogController.Show();
    }
}
