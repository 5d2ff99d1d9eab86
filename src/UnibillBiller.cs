/*
 * Connects the generic Biller base to the static Unibiller API. Initialise subscribes handlers to
 * Unibiller events and registers every product definition from MetaData. A ready callback without
 * a critical error builds billingProducts and marks the biller available. Purchase, failure,
 * deferral and restore events are translated into the base class's id-based calls. Finishing a
 * purchase is deferred: FinishPurchase only queues it, and InfrequentLateUpdate hands one queued
 * entry to Unibiller per call.
 */
using System;
using System.Collections.Generic;
using Unibill;
using UnityEngine;

/**
 * Biller implementaion that uses the Unibill services.
 */
internal class UnibillBiller : Biller
{
    public override string BillerCode {
        get {
            // Only Android reports the Google Play code; every other platform reports the unknown
            // code unless a subclass overrides this.
            if (Platform.Android)
                return BILLER_CODE_GOOGLE_PLAY;
            return BILLER_CODE_UNKNOWN;
        }
    }
    
    private bool initialiseCalled = false;
    
    public UnibillBiller()
    {}
    
    public override void Initialise ()
    {
        if (initialiseCalled)
            return; // only allow this once
        // The flag is set before the inventory check, so a missing inventory file is not retried
        // on later calls.
        initialiseCalled = true;
        
        infrequentLateUpdateDelay = 10.0f;
        
        // Without the inventory resource, no listeners are attached and Unibiller is never
        // initialised, so OnBillerReady never runs.
        if (Resources.Load ("unibillInventory.json") == null) {
            Debug.LogError ("[UnibillBiller Init] You must define your purchasable inventory within the inventory editor!");
            return;
        }
        
        // Hook up listeners
        Unibiller.onBillerReady += OnBillerReady;
        Unibiller.onTransactionsRestored += OnRestored;
        Unibiller.onPurchaseFailed += OnFailed;
        Unibiller.onPurchaseCompleteEvent += OnPurchased;
        Unibiller.onPurchaseDeferred += OnDeferred;
        
        // Create the list of product definitions
        List<Unibill.ProductDefinition> unibillProductDefinitions = new List<Unibill.ProductDefinition> ();
        // Only id and type are carried over into each Unibill definition.
        foreach (ProductDefinition def in MetaData.Instance.productDefinitions.Values)
            unibillProductDefinitions.Add (new Unibill.ProductDefinition (def.id, def.type));
        
        // initialize Unibiller
        Unibiller.Initialise (unibillProductDefinitions);
    }
    
    protected override void StartPurchase (string productId, string developerPayload = "")
    {
        Unibiller.initiatePurchase (productId, developerPayload);
    }

    private Queue<PendingConsume> pendingConsumes = new Queue<PendingConsume>();
    /// <summary>
    /// The purchase is not finished immediately. It waits in FIFO order until InfrequentLateUpdate
    /// dequeues it; for example, three finishes queued together need three InfrequentLateUpdate
    /// calls.
    /// </summary>
    protected override void FinishPurchase (string productId, string transactionId) 
    {
        pendingConsumes.Enqueue(new PendingConsume(productId, transactionId));
    }
    
    public override void RestoreTransactions ()
    {
        Unibiller.restoreTransactions ();
    }
    
    public override void ClearTransactions () 
    {
        Unibiller.clearTransactions ();
    }

    
    // Event handlers
    
    protected void OnBillerReady (UnibillState state)
    {
        // Any state other than CRITICAL_ERROR loads products and sets Available. A critical error
        // leaves both untouched.
        if (state != UnibillState.CRITICAL_ERROR) {
            LoadProducts ();
            Available = true;
        }
    }
    
    private void LoadProducts ()
    {
        // Each call replaces the dictionary wholesale. Items not available to purchase are left
        // out.
        billingProducts = new Dictionary<String, BillingProduct> ();
        
        // Go through all purchasable items in unibill
        foreach (PurchasableItem item in Unibiller.AllPurchasableItems) {
            // Check only those that are available to purchase
            if (item.AvailableToPurchase) {
                // create a BillingProduct to store the item info in the Billing static class
                BillingProduct product = new BillingProduct ();
                product.id = item.Id;
                product.localizedTitle = item.localizedTitle;
                product.localizedDescription = item.localizedDescription;
                product.localizedPrice = item.localizedPriceString;
                product.localPrice = item.priceInLocalCurrency;
                product.currency = item.isoCurrencySymbol;
                
                // Dictionary.Add throws if Unibiller lists two items with the same Id.
                billingProducts.Add (item.Id, product);
            }
        }
    }
    
    protected void OnRestored (bool success)
    {
        OnTransactionsRestored (success);
    }
    
    /// <summary>
    /// This is virtual so the iOS biller can substitute a refreshed receipt. Here the receipt is
    /// passed through unchanged, even when empty.
    /// </summary>
    protected virtual void OnPurchased (PurchaseEvent purchaseEvent)
    {
        OnPurchased (purchaseEvent.PurchasedItem.Id, purchaseEvent.TransactionId, purchaseEvent.Receipt, purchaseEvent.PurchasedItem.priceInLocalCurrency, purchaseEvent.PurchasedItem.isoCurrencySymbol);
    }
    
    protected void OnDeferred (PurchasableItem item)
    {
        base.OnDeferred (item.Id);
    }
    
    protected void OnFailed (PurchaseFailedEvent purchaseFailedEvent)
    {
        // The dialog is skipped only for user cancellation, but the failure is reported to the
        // base class in every case, using the reason's enum name.
        if (purchaseFailedEvent.Reason != PurchaseFailureReason.UserCancelled)
            GenericDialogController.ShowDialogWithMessage (string.Format ("Could not purchase \"{0}\" for reason \"{1}\"", purchaseFailedEvent.PurchasedItem.localizedTitle, purchaseFailedEvent.Reason), "CONTINUE", null, null);
        
        OnFailed (purchaseFailedEvent.PurchasedItem.Id, purchaseFailedEvent.Reason.ToString ());
    }
    #region TV FIX
    
    private class PendingConsume
    {
        public string productId;
        public string transactionId;

        public PendingConsume(string productId, string transactionId)
        {
            this.productId = productId;
            this.transactionId = transactionId;
        }
    }

    protected override void InfrequentLateUpdate()
    {
        base.InfrequentLateUpdate();
        // An empty queue makes this a no-op. Otherwise exactly one pending consume is finished per
        // call.
        if (pendingConsumes.Count <= 0) return;
        PendingConsume pendingConsume = pendingConsumes.Dequeue();
        
        Unibiller.finishPurchase(pendingConsume.productId, pendingConsume.transactionId);
    }
    #endregion
}
