/*
 * One row in the premium currency store, bound to a product definition and the billing product
 * with the same id. Setup stores both and calls Refresh, which fills the name, localized price,
 * counts, bonus, flavor and icon. Optional views are skipped when unassigned; the name, price and
 * icon views are required. A successful purchase asks the owning dialog to rebuild its cells, so
 * bonus state is read again.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PremiumCurrencyStoreCellController : StoreCellController
{
	/// <summary>
	/// Assigned by the dialog after setup; only OnSuccess uses it.
	/// </summary>
	public StoreDialogController storeDialogController;
	public Image purchaseIconImage;
	public Image purchaseItemIconImage;
	public TextMeshProUGUI priceNameText;
	public TextMeshProUGUI purchaseCountText;
	public TextMeshProUGUI purchaseBonusText;
	public TextMeshProUGUI costText;
	public TextMeshProUGUI flavorText;
	public TextMeshProUGUI bonusFlavorText;
	public GameObject flavor;
	public GameObject oneTimeOffer;
	protected ProductDefinition productDefinition;

	private BillingProduct billingProduct;
	
	public void SetUpWithProductDefinition(ProductDefinition productDefinition_)
	{
		this.productDefinition = productDefinition_;
		// Looked up once here; Refresh reads the localized price from it each time.
		this.billingProduct = Biller.Instance.billingProducts.ValueForKey(this.productDefinition.id);
		
		Refresh();
	}

	public void BuyButtonClicked()
	{
		MonoBehaviorSingleton<SoundController>.Instance.PlayAudioClip(Session.Sounds.storePremiumCurrencyButton);
		
		Biller.Instance.Purchase(this.productDefinition.id, this.OnSuccess);
	}

	private void OnSuccess()
	{
		this.storeDialogController.RefreshCells();
	}

	public override void Refresh ()
	{
		priceNameText.text = this.productDefinition.displayName;
		costText.text = this.billingProduct.localizedPrice;

		bool hasBonus = this.productDefinition.BonusOfferAvailable;

		if (this.oneTimeOffer != null)
		{
			// The one-time-offer badge needs both an available bonus and bonus flavor text.
			this.oneTimeOffer.SetActive(hasBonus && this.productDefinition.bonusFlavorText != null);
		}

		if (this.purchaseBonusText != null)
		{
			// Cleared first so a row that was set up earlier does not keep an old bonus line when
			// this product has no bonus.
			this.purchaseBonusText.text = string.Empty;
		}

		if (this.flavor != null)
		{
			this.flavor.SetActive(!string.IsNullOrEmpty(this.productDefinition.flavorText));
		}

		if (this.flavorText != null)
		{
			this.flavorText.text = this.productDefinition.flavorText;
		}

		if (this.bonusFlavorText != null)
		{
			this.bonusFlavorText.text = this.productDefinition.bonusFlavorText;
		}

		if (this.purchaseCountText != null)
		{
			// The "n0" format adds group separators and no decimals, so 12500 shows as "12,500" in
			// an English culture.
			this.purchaseCountText.text = string.Format("{0:n0}", this.productDefinition.purchase.AnyValue());
		}

		if (this.purchaseItemIconImage != null)
		{
			Utility.SetUpItemIconWithItemDefinition(this.purchaseItemIconImage, MetaData.Instance.itemDefinitions.ValueForKey(this.productDefinition.purchase.AnyKey()));
		}

		if (hasBonus && this.purchaseBonusText != null && productDefinition.purchaseBonus != null)
		{
			this.purchaseBonusText.text = string.Format("BONUS +{0}!", this.productDefinition.purchaseBonus.AnyValue());
		}

		// An explicit icon name wins; otherwise the icon of the purchased item is shown.
		if (productDefinition.iconName != null)
		{
			this.purchaseIconImage.sprite = Utility.LoadSprite(this.productDefinition.iconName);
		}
		else
		{
			ItemDefinition itemDefinition = MetaData.Instance.itemDefinitions.ValueForKey(this.productDefinition.purchase.AnyKey());
			Utility.SetUpItemIconWithItemDefinition(this.purchaseIconImage, itemDefinition);	
		}
	}
}
