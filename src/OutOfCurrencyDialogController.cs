/*
 * Offers ways to get an item the player lacks for a given price. Setup works out the shortfall,
 * then picks a soft-currency exchange and a real-money product whose amounts cover it. It shows a
 * button for each option found, and a how-to-get button when some level's drop table yields the
 * item. After either purchase succeeds the retry delegate runs and the dialog closes, while
 * closing runs the fail delegate. SetUpWithItemDefinitionAndDelegates must run before any button
 * handler, since they all read the fields it sets.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;

public class OutOfCurrencyDialogController : DialogController
{
	public Button buyButton;
	public Button getButton;
	public Button IAPButton;
	public TextMeshProUGUI titleText;
	public TextMeshProUGUI costItemCountText;
	public TextMeshProUGUI purchaseItemCountText;
	public TextMeshProUGUI IAPText;
	public Image costImage;
	public Image purchaseImage;
	
	private VoidDelegate retryDelegate;
	private VoidDelegate failDelegate;
	private ItemDefinition itemDefinition;
	/// <summary>
	/// Shortfall against the target price, set in setup and used by both pickers.
	/// </summary>
	private int additionalItemsNeeded;
	private ItemPriceDefinition itemPriceDefinition;
	private ProductDefinition productDefinition;

	public void SetUpWithItemDefinitionAndDelegates(ItemDefinition itemDefinition_, ItemPriceDefinition targetItemPriceDefinition, VoidDelegate retryDelegate_ = null, VoidDelegate failDelegate_ = null)
	{
		this.retryDelegate = retryDelegate_;
		this.failDelegate = failDelegate_;
		
		this.itemDefinition = itemDefinition_;
		// Example: a cost of 50 with 20 held gives a shortfall of 30.
		this.additionalItemsNeeded = targetItemPriceDefinition.cost.ValueForKey(itemDefinition.name) - User.Instance.ItemCount(itemDefinition);
		// Must follow the shortfall line, because both pickers compare purchase amounts against
		// it.
		this.itemPriceDefinition = ItemPriceDefinition();
		this.productDefinition = ProductDefinition();
		
		this.purchaseItemCountText.gameObject.SetActive(this.itemPriceDefinition != null);
		this.buyButton.gameObject.SetActive(this.itemPriceDefinition != null);
		// The real-money button needs both a matching product and an available billing service.
		this.IAPButton.gameObject.SetActive((productDefinition != null) && Biller.Instance.Available);

		if (this.itemPriceDefinition != null)
		{
			Utility.SetUpCosts(this.itemPriceDefinition, new TextMeshProUGUI[]{this.costItemCountText}, new Image[]{this.costImage}, new TextMeshProUGUI[]{this.purchaseItemCountText});
		}

		if (this.productDefinition != null)
		{
			// When both an exchange and a product exist, the product's amount is written to
			// purchaseItemCountText last and is what shows.
			Utility.SetUpItemCountUI(this.productDefinition.purchase, new TextMeshProUGUI[]{this.purchaseItemCountText});
			this.IAPText.text = string.Format("Buy for {0}", Biller.Instance.billingProducts.ValueForKey(this.productDefinition.id).localizedPrice);
		}

		this.getButton.gameObject.SetActive(this.HowToGetAvailable());

		if (this.itemDefinition != null)
		{
			this.titleText.text = string.Format("Not enough {0}", this.itemDefinition.PluralDisplayName);
			this.purchaseImage.sprite = Utility.LoadSprite(this.itemDefinition.iconName);
		}
	}

	public void OnCloseButtonPressed()
	{
		if (this.failDelegate != null)
		{
			this.failDelegate();
		}

		Dismiss();
	}

	public void OnBuyButtonPressed()
	{
		// OnBuyButtonSuccess is handed to MakePurchase so a completed exchange runs the retry
		// delegate and closes this dialog.
		User.Instance.MakePurchase(this.itemPriceDefinition, ItemUpdateCategories.BuyCurrencyDetailedCategory(this.itemPriceDefinition), true, this.OnBuyButtonPressed, this.OnCloseButtonPressed, this.OnBuyButtonSuccess, true);
	}

	public void OnBuyButtonSuccess()
	{
		if (this.retryDelegate != null)
		{
			this.retryDelegate();
		}
		
		Dismiss();
	}

	public void OnIAPButtonPressed()
	{
		Biller.Instance.Purchase(this.productDefinition.id, this.OnIAPButtonSuccess);
	}

	public void OnIAPButtonSuccess()
	{
		if (this.retryDelegate != null)
		{
			this.retryDelegate();
		}
		
		Dismiss();
	}

	public void OnGetButtonPressed()
	{
		HowToGetDialogController howToGetDialogController = DialogController.Get<HowToGetDialogController>();
		howToGetDialogController.SetUpForItemDefinition(this.itemDefinition);
		howToGetDialogController.Show();
	}

	/// <summary>
	/// Walks the exchanges in list order and keeps the last one-to-one entry seen. It counts the
	/// entries whose purchase covers the shortfall and stops once that count exceeds the soft
	/// upsell step count. Example: shortfall 30, step count 1, purchases 10, 50, 100, 500. The 10
	/// is kept, 50 makes the count 1, and 100 makes it 2 and stops, so 100 is returned. If nothing
	/// covers the shortfall, the last one-to-one entry is returned, and null if there is none.
	/// </summary>
	private ItemPriceDefinition ItemPriceDefinition()
	{
		if (this.itemDefinition == null)
		{
			return null;
		}

		List<ItemPriceDefinition> exchanges = MetaData.Instance.ItemPriceDefinitionExchanges.ValueForKey(this.itemDefinition);
		if (exchanges == null || exchanges.Count <= 0)
		{
			return null;
		}

		int upsellCount = CurrencyConstants.Instance.SoftUpsellStepCountForItem(this.itemDefinition);
		int upsellStepCount = 0;
		ItemPriceDefinition targetPriceDefinition = null;
		foreach(ItemPriceDefinition priceDefinition in exchanges)
		{
			if (!priceDefinition.OneToOne)
			{
				continue;
			}

			targetPriceDefinition = priceDefinition;
			if (targetPriceDefinition.purchase.ValueForKey(this.itemDefinition.name) >= this.additionalItemsNeeded)
			{
				upsellStepCount += 1;
			}

			if (upsellStepCount > upsellCount)
			{
				break;
			}
		}

		return targetPriceDefinition;
	}

	/// <summary>
	/// Same stepping rule as ItemPriceDefinition but with no one-to-one filter and the premium step
	/// count, so a non-empty product list always yields a product.
	/// </summary>
	private ProductDefinition ProductDefinition()
	{
		if (this.itemDefinition == null)
		{
			return null;
		}

		List<ProductDefinition> products = MetaData.Instance.ProductsForItem.ValueForKey(this.itemDefinition);
		if (products == null || products.Count <= 0)
		{
			return null;
		}

		int upsellCount = CurrencyConstants.Instance.PremiumUpsellStepCountForItem(this.itemDefinition);
		int upsellStepCount = 0;
		ProductDefinition targetProductDefinition = null;
		foreach(ProductDefinition productDefinition in products)
		{
			targetProductDefinition = productDefinition;
			if (targetProductDefinition.purchase.ValueForKey(this.itemDefinition.name) >= this.additionalItemsNeeded)
			{
				upsellStepCount += 1;
			}

			if (upsellStepCount > upsellCount)
			{
				break;
			}
		}

		return targetProductDefinition;
	}

	/// <summary>
	/// True when any level's drop chance keys name a drop definition whose item is this dialog's
	/// item; levels without a drop table are skipped.
	/// </summary>
	private bool HowToGetAvailable()
	{
		foreach (KeyValuePair<string, LevelDefinition> entry in MetaData.Instance.levelDefinitions)
		{
			LevelDefinition levelDefinition = entry.Value;
			if (levelDefinition.dropChances == null)
			{
				continue;
			}

			foreach (KeyValuePair<string, float> dropEntry in levelDefinition.dropChances)
			{
				DropDefinition dropDefinition = MetaData.Instance.dropDefinitions.ValueForKey(dropEntry.Key);
				if (dropDefinition != null && dropDefinition.ItemDefinition == this.itemDefinition)
				{
					return true;
				}
			}
		}

		return false;
	}
}
