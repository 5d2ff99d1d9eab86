/*
 * Builds the premium store list from the configured product definitions. It hides the day-pass
 * product while the user holds at least one day-pass item. A day-pass entry gets its own cell type
 * and a height of 350, and every other product gets 310. Show rebuilds the list before the base
 * dialog shows.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;

public class PremiumCurrencyStoreDialogController : StoreDialogController, IScrollDelegate
{
	public TextMeshProUGUI title;

	private List<ProductDefinition> productDefinitions;
	
	public PremiumCurrencyStoreDialogController() {}
	
	public override void Show()
	{
		this.RefreshCells();
		this.title.text = "STORE";
		base.Show();
	}

	public override void RefreshCells ()
	{
		// Copying into a new list lets removals below leave the configured list untouched.
		this.productDefinitions = new List<ProductDefinition>(CurrencyConstants.Instance.PremiumCurrencyStoreProductDefinitions);

		if (User.Instance.ItemCount(CurrencyConstants.Instance.DayPassItemDefinition) > 0)
		{
			// Walking backwards keeps RemoveAt from skipping the element after a removed one, and
			// every copy of the day pass is removed.
			for(int i = this.productDefinitions.Count - 1; i >= 0; i--)
			{
				if (this.productDefinitions[i] == CurrencyConstants.Instance.DayPassProductDefinition)
				{
					this.productDefinitions.RemoveAt(i);
				}
			}
		}

		base.RefreshCells();
	}
	
	public override GameObject CreateCellAtIndex(int index)
	{
		ProductDefinition productDefinition = this.productDefinitions.ElementAtIndex(index);
		PremiumCurrencyStoreCellController controller = null;
		if (productDefinition == CurrencyConstants.Instance.DayPassProductDefinition)
		{
			// Assigned to a PremiumCurrencyStoreCellController variable, so the day-pass cell
			// shares that setup path.
			controller = DialogController.Get<DayPassStoreCellController>();
		}
		else
		{
			controller = DialogController.Get<PremiumCurrencyStoreCellController>();
		}
		
		
		controller.SetUpWithProductDefinition(this.productDefinitions.ElementAtIndex(index));
		controller.storeDialogController = this;
		return controller.gameObject;
	}

	public override float CellSize(int index)
	{
		ProductDefinition productDefinition = this.productDefinitions.ElementAtIndex(index);
		if (productDefinition == CurrencyConstants.Instance.DayPassProductDefinition)
		{
			return 350f;
		}

		return 310f;
	}
	
	public override int CellCount
	{
		get
		{
			if (this.productDefinitions == null)
			{
				return 0;
			}
			
			return this.productDefinitions.Count;
		}
	}
}
