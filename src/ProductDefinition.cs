/*
 * Defines a purchasable product with per-currency price strings, items granted on purchase, and
 * extra items granted only while no earlier purchase is recorded. Provision credits the user with
 * those items and records the spend and the purchase count. PurchaseCount, read from the user's
 * product history, decides whether the bonus still applies, both in Provision and in ReceiveCount.
 */
using System.Collections.Generic;

public class ProductDefinition
{
    public string id;
    public PurchaseType type;
    public System.Collections.Generic.Dictionary<string,string> prices;
    public string displayName;
    public string iconName;
    public string description;
    public string flavorText;
    public string bonusFlavorText;
    public System.Collections.Generic.Dictionary<string,int> purchase;
    public System.Collections.Generic.Dictionary<string,int> purchaseBonus;
    public int PurchaseCountForItemDefinition(ItemDefinition itemDefinition){
        // An item the product does not grant counts as zero.
        return this.purchase.ValueForKey(itemDefinition.name, 0);
    }
    public bool SinglePurchase{get{
        return this.purchase != null && this.purchase.Count == 1;
    }}
    public bool Provision(){
        bool processed = this.purchase != null && this.purchase.Count > 0;
        if(processed){
            foreach(System.Collections.Generic.KeyValuePair<string,int> entry in this.purchase){
                ItemDefinition itemDefinition = MetaData.Instance.ItemDefinitionForName(entry.Key);
                User.Instance.UpdateItemCount(itemDefinition, entry.Value, "IAP");
            }
        }
        // BonusOfferAvailable is read before ProductHistory is bumped at the end, so the first
        // purchase still receives the bonus.
        if(this.BonusOfferAvailable){
            if(this.purchaseBonus != null){
                foreach(System.Collections.Generic.KeyValuePair<string,int> entry in this.purchaseBonus){
                    ItemDefinition itemDefinition = MetaData.Instance.ItemDefinitionForName(entry.Key);
                    User.Instance.UpdateItemCount(itemDefinition, entry.Value, "IAP");
                }
            }
        }
        User.Instance.spendCount++;
        string amountText;
        // Only a USD price adds to spendAmount, parsed with the invariant culture so text like
        // 4.99 reads the same under any locale; products without one still raise spendCount.
        if(this.prices.TryGetValue("USD", out amountText)){
            User.Instance.spendAmount += decimal.Parse(amountText, System.Globalization.CultureInfo.InvariantCulture);
        }
        // Raising the history count makes BonusOfferAvailable false for every later purchase.
        User.Instance.ProductHistory[this.id] = this.PurchaseCount + 1;
        return true;
    }
    /// <summary>
    /// Total units granted: a purchase of 100 and a bonus of 20 gives 120 before the first buy and
    /// 100 after.
    /// </summary>
    public int ReceiveCount { get {
        int receiveCount = 0;
        if(this.purchase != null){
            foreach(int count in this.purchase.Values){
                receiveCount += count;
            }
        }
        if(this.purchaseBonus != null){
            if(this.BonusOfferAvailable){
                foreach(int count in this.purchaseBonus.Values){
                    receiveCount += count;
                }
            }
        }
        return receiveCount;
    }}
    public bool BonusOfferAvailable { get {
        return this.PurchaseCount == 0;
    }}
    public int PurchaseCount { get {
        return User.Instance.ProductHistory.ValueForKey(this.id, 0);
    }}
}
