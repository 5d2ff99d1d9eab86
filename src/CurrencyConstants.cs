using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Which items and products of the metadata play the currency roles, the asset
/// Resources/CurrencyConstants. The definitions are looked up in the current metadata on each
/// read, so they stay the current ones when the metadata is loaded again.
/// </summary>
public class CurrencyConstants : ScriptableObject
{
	public string softCurrencyName;
	public string starCurrencyName;
	public string experienceName;
	public string levelUpItemName;
	public int levelUpItemAmount;
	public string dayPassItemName;
	public string dayPassProductId;
	public List<string> premiumCurrencyStoreProductIds;
	/// <summary>
	/// By item name: how many offers big enough to cover a shortfall the out-of-currency dialog
	/// passes over before it picks one (0 picks the first that covers it).
	/// </summary>
	public Dictionary<string, int> softUpsellSteps;
	public Dictionary<string, int> premiumUpsellSteps;

	private static CurrencyConstants instance;

	public static CurrencyConstants Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (CurrencyConstants)Resources.Load("CurrencyConstants", typeof(CurrencyConstants));
			}
			return instance;
		}
	}

	public ItemDefinition SoftCurrencyItemDefinition { get { return MetaData.Instance.ItemDefinitionForName(softCurrencyName); } }

	public ItemDefinition StarCurrencyItemDefinition { get { return MetaData.Instance.ItemDefinitionForName(starCurrencyName); } }

	public ItemDefinition ExperienceItemDefinition { get { return MetaData.Instance.ItemDefinitionForName(experienceName); } }

	/// <summary>
	/// Null when a level-up gives no item.
	/// </summary>
	public ItemDefinition LevelUpItemDefinition { get { return MetaData.Instance.ItemDefinitionForName(levelUpItemName); } }

	public ItemDefinition DayPassItemDefinition { get { return MetaData.Instance.ItemDefinitionForName(dayPassItemName); } }

	public ProductDefinition DayPassProductDefinition { get { return MetaData.Instance.productDefinitions.ValueForKey(dayPassProductId); } }

	/// <summary>
	/// The premium store's products in store order; ids the metadata lacks are left out.
	/// </summary>
	public List<ProductDefinition> PremiumCurrencyStoreProductDefinitions
	{
		get
		{
			List<ProductDefinition> productDefinitions = new List<ProductDefinition>();
			foreach (string productId in premiumCurrencyStoreProductIds)
			{
				ProductDefinition productDefinition = MetaData.Instance.productDefinitions.ValueForKey(productId);
				if (productDefinition != null)
				{
					productDefinitions.Add(productDefinition);
				}
			}
			return productDefinitions;
		}
	}

	public int SoftUpsellStepCountForItem(ItemDefinition itemDefinition)
	{
		return softUpsellSteps.ValueForKey(itemDefinition.name, 0);
	}

	public int PremiumUpsellStepCountForItem(ItemDefinition itemDefinition)
	{
		return premiumUpsellSteps.ValueForKey(itemDefinition.name, 0);
	}
}
