/*
 * Describes a mystery entry whose price and item contents are named by strings and resolved
 * against MetaData's tables on demand, each result cached in a private field after lookup.
 */
using System.Collections.Generic;

public class MysteryDefinition
{
    public string name;
    public string iconName;
    public string displayName;
    public string priceName;
    public string description1;
    public string description2;
    public bool special;
    public bool disabled;
    public List<string> items;
    private ItemPriceDefinition _priceDefinition;
    private List<ItemDefinition> _itemDefinitions;
    public ItemPriceDefinition PriceDefinition { get {
        return MetaData.Instance.itemPriceDefinitions.CachedValueForKey(ref this._priceDefinition, this.priceName, null);
    }}
    public List<ItemDefinition> ItemDefinitions { get {
        // Resolves all the names in items into one cached list.
        return MetaData.Instance.itemDefinitions.CachedValuesForKeys(ref this._itemDefinitions, this.items);
    }}
}
