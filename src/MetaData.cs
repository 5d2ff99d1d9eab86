/*
 * Holds the game's loaded definition tables, keyed by name, id or type, and reachable through the
 * static Instance, which reads the session's copy. On top of the raw tables it builds derived
 * indexes on first property access. These group one-to-one price entries and single-item billing
 * products by the item they grant, group levels by region, sort heroes by display priority, and
 * collect root quests. Each index is stored in a private field and reused afterwards. DeriveData
 * rebuilds only the price-exchange index eagerly, and the product index also needs Biller's
 * product list to be loaded.
 */
using System;
using System.Collections.Generic;

public class MetaData:
    CacheData<MetaData>
{
    /// <summary>
    /// Keyed by the runtime type rather than by a name.
    /// </summary>
    public System.Collections.Generic.Dictionary<System.Type,AbilityDescriptionDefinition> abilityDescriptionDefinitions;
    public System.Collections.Generic.Dictionary<string,BundleDefinition> bundleDefinitions;
    public System.Collections.Generic.Dictionary<int,ComboCalloutDefinition> comboCalloutDefinitions;
    public Constants constants;
    public System.Collections.Generic.Dictionary<string,DistressDefinition> distressDefinitions;
    public System.Collections.Generic.Dictionary<string,DropDefinition> dropDefinitions;
    public System.Collections.Generic.Dictionary<string,EnemyDefinition> enemyDefinitions;
    /// <summary>
    /// SortedList, so difficulties enumerate in ascending key order.
    /// </summary>
    public System.Collections.Generic.SortedList<int,GameDifficultyDefinition> gameDifficultyDefinitions;
    public System.Collections.Generic.Dictionary<string,HeroDefinition> heroDefinitions;
    public System.Collections.Generic.Dictionary<string,ItemDefinition> itemDefinitions;
    public System.Collections.Generic.Dictionary<string,ItemPriceDefinition> itemPriceDefinitions;
    public System.Collections.Generic.Dictionary<string,LevelDefinition> levelDefinitions;
    /// <summary>
    /// Each key maps to a list, so one key can carry several backgrounds.
    /// </summary>
    public System.Collections.Generic.Dictionary<string,System.Collections.Generic.List<MapBackgroundDefinition>> mapBackgroundDefinitions;
    public System.Collections.Generic.Dictionary<string,ProductDefinition> productDefinitions;
    public System.Collections.Generic.Dictionary<string,ProjectileDefinition> projectileDefinitions;
    public System.Collections.Generic.Dictionary<string,QuestDefinition> questDefinitions;
    public System.Collections.Generic.Dictionary<string,RegionDefinition> regionDefinitions;
    public System.Collections.Generic.Dictionary<string,SegmentDefinition> segmentDefinitions;
    public System.Collections.Generic.Dictionary<string,StoryBoardDefinition> storyBoardDefinitions;
    public System.Collections.Generic.Dictionary<string,TutorialDefinition> tutorialDefinitions;
    public System.Collections.Generic.Dictionary<int,WorldBackgroundDefinition> worldBackgroundDefinitions;
    public System.Collections.Generic.Dictionary<string,UITutorialDefinition> uiTutorialDefinitions;
    public System.Collections.Generic.Dictionary<int,LocalNotificationDefinition> localNotifications;
    /// <summary>
    /// SortedList, so user levels enumerate in ascending key order.
    /// </summary>
    public System.Collections.Generic.SortedList<int,UserLevel> userLevels;
    /// <summary>
    /// Built by DeriveItemPriceDefinitionExchanges; null means it has not been built yet.
    /// </summary>
    private System.Collections.Generic.Dictionary<ItemDefinition,System.Collections.Generic.List<ItemPriceDefinition>> _itemPriceDefinitionExchanges;
    /// <summary>
    /// Built by DeriveProductsForItemDefinition; stays null while Biller has no product list.
    /// </summary>
    private System.Collections.Generic.Dictionary<ItemDefinition, System.Collections.Generic.List<ProductDefinition>> _productsForItem;
    private System.Collections.Generic.Dictionary<string,System.Collections.Generic.Dictionary<string,LevelDefinition>> _levelDefinitionsByRegion;
    private System.Collections.Generic.List<HeroDefinition> _sortedHeroDefinitions;
    private System.Collections.Generic.List<QuestDefinition> _rootQuestDefinitions;
    /// <summary>
    /// Rebuilds the exchange index eagerly and replaces any earlier copy; the other lazy indexes
    /// keep whatever they already hold.
    /// </summary>
    public void DeriveData(){
        this.DeriveItemPriceDefinitionExchanges();
    }
    /// <summary>
    /// Static access goes through Session.metaData, and the lazy indexes live on that object, so a
    /// different MetaData placed there starts with its indexes unbuilt.
    /// </summary>
    public static MetaData Instance { get {
        return Session.metaData;
    }}
    public ItemDefinition ItemDefinitionForName(string itemDefinitionName){
        // Looks the name up in itemDefinitions with null as the default, which the derive methods
        // below test for to skip unknown names.
        return CollectionUtility.ValueForKey<string,ItemDefinition>(this.itemDefinitions, itemDefinitionName, null);
    }
    /// <summary>
    /// The caller owns the cache slot and passes it by ref so the helper can keep the resolved
    /// definition there between calls.
    /// </summary>
    public ItemDefinition CachedItemDefinitionForName(ref ItemDefinition cachedItemDefinition, string itemDefinitionName){
        return CollectionUtility.CachedValueForKey(this.itemDefinitions, ref cachedItemDefinition, itemDefinitionName, null);
    }
    public System.Collections.Generic.Dictionary<ItemDefinition,System.Collections.Generic.List<ItemPriceDefinition>> ItemPriceDefinitionExchanges { get {
        // Built on first read and then reused, so later edits to itemPriceDefinitions or
        // itemDefinitions do not show up unless DeriveData runs again.
        if(this._itemPriceDefinitionExchanges == null){
            this.DeriveItemPriceDefinitionExchanges();
        }
        return this._itemPriceDefinitionExchanges;
    }}
    private void DeriveItemPriceDefinitionExchanges(){
        // Starts from an empty map each time, so repeated calls replace the index rather than
        // append to it.
        this._itemPriceDefinitionExchanges = new System.Collections.Generic.Dictionary<ItemDefinition,System.Collections.Generic.List<ItemPriceDefinition>>();
        foreach(ItemPriceDefinition itemPriceDefinition in this.itemPriceDefinitions.Values){
            // Only price entries whose OneToOne is true are indexed.
            if(!itemPriceDefinition.OneToOne){
                continue;
            }
            // The granted item is whichever key AnyKey returns from purchase; a name missing from
            // itemDefinitions drops the entry.
            ItemDefinition itemDefinition = this.ItemDefinitionForName(CollectionUtility.AnyKey(itemPriceDefinition.purchase));
            if(itemDefinition == null){
                continue;
            }
            if(!this._itemPriceDefinitionExchanges.ContainsKey(itemDefinition)){
                this._itemPriceDefinitionExchanges.Add(itemDefinition, new System.Collections.Generic.List<ItemPriceDefinition>());
            }
            this._itemPriceDefinitionExchanges[itemDefinition].Add(itemPriceDefinition);
        }
        foreach(System.Collections.Generic.KeyValuePair<ItemDefinition,System.Collections.Generic.List<ItemPriceDefinition>> entry in this._itemPriceDefinitionExchanges){
            ItemDefinition itemDefinition = entry.Key;
            System.Collections.Generic.List<ItemPriceDefinition> itemPriceDefinitions = entry.Value;
            // Ascending by how many of the item each entry buys: entries buying 10, 1 and 5 end up
            // ordered 1, 5, 10. List.Sort is not stable, so equal counts may come out in any
            // order.
            itemPriceDefinitions.Sort((ItemPriceDefinition x, ItemPriceDefinition y) => x.PurchaseCountForItemDefinition(itemDefinition).CompareTo(y.PurchaseCountForItemDefinition(itemDefinition)));
        }
    }
    public System.Collections.Generic.Dictionary<ItemDefinition,System.Collections.Generic.List<ProductDefinition>> ProductsForItem { get {
        // Unlike the other indexes this can return null: if billing products are not loaded the
        // derive step returns without assigning, and the next read tries again.
        if(this._productsForItem == null){
            this.DeriveProductsForItemDefinition();
        }
        return this._productsForItem;
    }}
    private void DeriveProductsForItemDefinition(){
        if(Biller.Instance.billingProducts == null){
            return;
        }
        this._productsForItem = new System.Collections.Generic.Dictionary<ItemDefinition,System.Collections.Generic.List<ProductDefinition>>();
        foreach(ProductDefinition productDefinition in this.productDefinitions.Values){
            // Products Biller does not list by id are left out of the index.
            if(!Biller.Instance.billingProducts.ContainsKey(productDefinition.id)){
                continue;
            }
            // SinglePurchase means purchase has exactly one entry, so AnyKey below yields that
            // sole item name.
            if(!productDefinition.SinglePurchase){
                continue;
            }
            ItemDefinition itemDefinition = this.ItemDefinitionForName(CollectionUtility.AnyKey(productDefinition.purchase));
            if(itemDefinition == null){
                continue;
            }
            if(!this._productsForItem.ContainsKey(itemDefinition)){
                this._productsForItem.Add(itemDefinition, new System.Collections.Generic.List<ProductDefinition>());
            }
            this._productsForItem[itemDefinition].Add(productDefinition);
        }
        foreach(System.Collections.Generic.KeyValuePair<ItemDefinition,System.Collections.Generic.List<ProductDefinition>> entry in this._productsForItem){
            ItemDefinition itemDefinition = entry.Key;
            System.Collections.Generic.List<ProductDefinition> productDefinitions = entry.Value;
            // Same ascending order by granted count as the exchange index, e.g. products granting
            // 50, 10 and 25 sort to 10, 25, 50.
            productDefinitions.Sort((ProductDefinition x, ProductDefinition y) => x.PurchaseCountForItemDefinition(itemDefinition).CompareTo(y.PurchaseCountForItemDefinition(itemDefinition)));
        }
    }
    /// <summary>
    /// Maps region name to a map of level id to level. Levels with no region name are left out, and
    /// a repeated id within a region keeps the last one enumerated.
    /// </summary>
    public System.Collections.Generic.Dictionary<string,System.Collections.Generic.Dictionary<string,LevelDefinition>> LevelDefinitionsByRegion { get {
        if(this._levelDefinitionsByRegion == null){
            this._levelDefinitionsByRegion = new System.Collections.Generic.Dictionary<string,System.Collections.Generic.Dictionary<string,LevelDefinition>>();
            foreach(LevelDefinition levelDefinition in this.levelDefinitions.Values){
                if(levelDefinition.regionName == null){
                    continue;
                }
                if(!this._levelDefinitionsByRegion.ContainsKey(levelDefinition.regionName)){
                    this._levelDefinitionsByRegion[levelDefinition.regionName] = new System.Collections.Generic.Dictionary<string,LevelDefinition>();
                }
                this._levelDefinitionsByRegion[levelDefinition.regionName][levelDefinition.id] = levelDefinition;
            }
        }
        return this._levelDefinitionsByRegion;
    }}
    public System.Collections.Generic.List<HeroDefinition> SortedHeroDefinitions { get {
        if(this._sortedHeroDefinitions == null){
            // Copies from MetaData.Instance rather than from this object, so it reads the
            // session's hero table.
            this._sortedHeroDefinitions = new System.Collections.Generic.List<HeroDefinition>(MetaData.Instance.heroDefinitions.Values);
            // Negating the comparison gives descending displayPriority: priorities 1, 5 and 3
            // become 5, 3, 1.
            this._sortedHeroDefinitions.Sort((HeroDefinition element1, HeroDefinition element2) => -element1.displayPriority.CompareTo(element2.displayPriority));
        }
        return this._sortedHeroDefinitions;
    }}
    public System.Collections.Generic.List<QuestDefinition> RootQuestDefinitions { get {
        // Quests whose Root is true, in the dictionary's enumeration order with no sorting.
        if(this._rootQuestDefinitions == null){
            this._rootQuestDefinitions = new System.Collections.Generic.List<QuestDefinition>();
            foreach(System.Collections.Generic.KeyValuePair<string,QuestDefinition> entry in this.questDefinitions){
                if(entry.Value.Root){
                    this._rootQuestDefinitions.Add(entry.Value);
                }
            }
        }
        return this._rootQuestDefinitions;
    }}
    private void AOT_CompilationHints(){
        new System.Collections.Generic.Dictionary<string,AbilityDescriptionDefinition>();
        new System.Collections.Generic.Dictionary<string,BundleDefinition>();
        new System.Collections.Generic.Dictionary<string,DistressDefinition>();
        new System.Collections.Generic.Dictionary<string,EnemyDefinition>();
        new System.Collections.Generic.SortedList<int,GameDifficultyDefinition>();
        new System.Collections.Generic.Dictionary<string,ItemDefinition>();
        new System.Collections.Generic.Dictionary<string,ItemPriceDefinition>();
        new System.Collections.Generic.Dictionary<string,HeroDefinition>();
        new System.Collections.Generic.Dictionary<string,ProductDefinition>();
        new System.Collections.Generic.Dictionary<int,LevelDefinition>();
        new System.Collections.Generic.Dictionary<string,ProjectileDefinition>();
        new System.Collections.Generic.Dictionary<string,QuestDefinition>();
        new System.Collections.Generic.Dictionary<string,RegionDefinition>();
        new System.Collections.Generic.Dictionary<int,SegmentDefinition>();
        new System.Collections.Generic.Dictionary<string,StoryBoardDefinition>();
        new System.Collections.Generic.Dictionary<int,WorldBackgroundDefinition>();
        new System.Collections.Generic.Dictionary<string,DropDefinition>();
        new System.Collections.Generic.Dictionary<string,TutorialDefinition>();
        new System.Collections.Generic.Dictionary<string,UITutorialDefinition>();
        new System.Collections.Generic.Dictionary<int,LocalNotificationDefinition>();
        new System.Collections.Generic.SortedList<int,UserLevel>();
        new System.Collections.Generic.Dictionary<string,System.Collections.Generic.List<MapBackgroundDefinition>>();
        new System.Collections.Generic.Dictionary<string,System.Collections.Generic.Dictionary<string,LevelDefinition>>();
    }
}
