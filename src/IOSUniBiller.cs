/*
 * Adapts the shared Unibill biller to iOS by also fetching the Apple extensions object during
 * Initialise. When a completed purchase arrives with an empty receipt, it refreshes the app
 * receipt and reports the purchase using the refreshed token in its place. Restoring transactions
 * likewise requests a receipt refresh before the shared restore runs.
 */
using System;
using Unibill;
using UnityEngine;

/**
 * Biller implementation for IOS platforms using the Unibill services.
 */
internal class IOSUniBiller : UnibillBiller
{
    private IAppleExtensions appleExtensions;
    
    public override string BillerCode { get { return BILLER_CODE_IOS; } }
    
    public override void Initialise ()
    {
        base.Initialise ();
        // Both RestoreTransactions and the empty-receipt purchase path use this field, so
        // Initialise must run before either of them.
        appleExtensions = Unibiller.getAppleExtensions ();
    }
    
    protected override void OnPurchased (PurchaseEvent purchaseEvent)
    {
        // refresh the app receipt when the purchase came without one
        if (String.IsNullOrEmpty (purchaseEvent.Receipt))
            RefreshAppReceiptForPurchaseEvent (purchaseEvent);
        else
            OnPurchased (purchaseEvent.PurchasedItem.Id, purchaseEvent.TransactionId, purchaseEvent.Receipt, purchaseEvent.PurchasedItem.priceInLocalCurrency, purchaseEvent.PurchasedItem.isoCurrencySymbol);
    }

    public override void RestoreTransactions ()
    {   
        // refresh it before restoring transactions
        appleExtensions.refreshAppReceipt ();
        base.RestoreTransactions ();
    }    

    private void RefreshAppReceiptForPurchaseEvent (PurchaseEvent purchaseEvent)
    {
        // The handlers start as null so that each lambda can capture both variables and
        // unsubscribe the pair from inside its own body.
        Action<string> onRefreshed = null;
        Action onFailed = null;

        onRefreshed = (string token) => {
            appleExtensions.onAppReceiptRefreshed -= onRefreshed;
            appleExtensions.onAppReceiptRefreshFailed -= onFailed;

            // The refreshed token is passed as the receipt argument, along with the original
            // item's id, transaction, price and currency.
            OnPurchased (purchaseEvent.PurchasedItem.Id, purchaseEvent.TransactionId, token, purchaseEvent.PurchasedItem.priceInLocalCurrency, purchaseEvent.PurchasedItem.isoCurrencySymbol);
        };

        onFailed = () => {
            appleExtensions.onAppReceiptRefreshed -= onRefreshed;
            appleExtensions.onAppReceiptRefreshFailed -= onFailed;

            // On failure the purchase is only logged and never reported to the base biller.
            Debug.LogError ("[IOSUniBiller RefreshAppReceiptForPurchaseEvent] Failed to refresh app receipt.");
        };
        
        // Subscribing before the refresh call means a callback raised during refreshAppReceipt is
        // not missed, and either outcome removes both handlers.
        appleExtensions.onAppReceiptRefreshed += onRefreshed;
        appleExtensions.onAppReceiptRefreshFailed += onFailed;
        
        appleExtensions.refreshAppReceipt();
    }
}
