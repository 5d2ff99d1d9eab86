/// <summary>
/// Category names given with item count changes.
/// </summary>
public static class ItemUpdateCategories
{
	/// <summary>
	/// Names the exchange used, e.g. "Buy Currency premiumToSoft".
	/// </summary>
	public static string BuyCurrencyDetailedCategory(ItemPriceDefinition itemPriceDefinition)
	{
		return string.Format("Buy Currency {0}", itemPriceDefinition.id);
	}
}
