/*
 * Describes one priced exchange as two maps from item name to count, purchase and cost, plus
 * display fields, and answers count and item lookups on those maps through MetaData.Instance. A
 * null map acts as empty, giving 0 counts and null items.
 */
using System.Collections.Generic;

public class ItemPriceDefinition
{
    public string id;

    public Dictionary<string, int> purchase;
    public Dictionary<string, int> cost;

    public string displayName;
    public string iconName;

    /// <summary>
    /// The null check on cost runs before itemDefinition is used, so AnyCostCount gives 0 when cost
    /// is null even though AnyCostItemDefinition is then null.
    /// </summary>
    public int CostCountForItemDefinition(ItemDefinition itemDefinition) { return cost == null ? 0 : cost.ValueForKey(itemDefinition.name, 0); }
    public int PurchaseCountForItemDefinition(ItemDefinition itemDefinition) { return purchase == null ? 0 : purchase.ValueForKey(itemDefinition.name, 0); }
    public int AnyCostCount { get { return CostCountForItemDefinition(AnyCostItemDefinition); } }
    public int AnyPurchaseCount { get { return PurchaseCountForItemDefinition(AnyPurchaseItemDefinition); } }
    public ItemDefinition AnyCostItemDefinition { get { return cost == null ? null : MetaData.Instance.ItemDefinitionForName(cost.AnyKey()); } }
    public ItemDefinition HeroComponentItemDefinition { get
    {
        if (cost == null)
            return null;

        // Returns the first cost item flagged heroComponent in the dictionary's enumeration order,
        // skipping names MetaData does not resolve.
        foreach (string key in cost.Keys)
        {
            ItemDefinition itemDef = MetaData.Instance.ItemDefinitionForName(key);
            if (itemDef != null && itemDef.heroComponent)
                return itemDef;
        }

        return null;
    } }
    public ItemDefinition AnyPurchaseItemDefinition { get { return purchase == null ? null : MetaData.Instance.ItemDefinitionForName(purchase.AnyKey()); } }
    public bool OneToOne { get { return SinglePurchase && SingleCost; } }
    public bool SinglePurchase { get { return purchase != null && purchase.Count == 1; } }
    public bool SingleCost { get { return cost != null && cost.Count == 1; } }

    private void AOT_CompilationHints()
    {
        new Dictionary<string, int>();
    }
}
