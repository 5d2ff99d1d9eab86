using System.Collections.Generic;
using UnityEngine;

public abstract class Biller : MonoBehaviorSingleton<Biller> {
	// Codes sent to the server.
	public const string BILLER_CODE_UNKNOWN = "na";
	public const string BILLER_CODE_GOOGLE_PLAY = "gp";
	public const string BILLER_CODE_IOS = "ios";
	public const string BILLER_CODE_FACEBOOK = "fb";

	private VoidDelegate successDelegate;
	private VoidDelegate failDelegate;

	public bool Available { get; protected set; }
	public Dictionary<string, BillingProduct> billingProducts { get; protected set; }

	public abstract string BillerCode { get; }

	private bool _processing;

	/// <summary>
	/// Setting this to true registers the biller as a loading reason and false unregisters it, so
	/// every purchase path must clear it exactly once or the loading dialog stays up.
	/// </summary>
	private bool Processing {
		set {
			_processing = value;
			if (value) {
				LoadingDialogController.RegisterLoadingReason(this);
			} else {
				LoadingDialogController.UnregisterLoadingReason(this);
			}
		}

		get {
			return _processing;
		}
	}

	/// <summary>
	/// Gets the default IAB provided by the platform.
	/// </summary>
	/// <value>The instance.</value>
	public static Biller Instance {
		get {
			return Platform.IOS ? (Biller)MonoBehaviorSingleton<IOSUniBiller>.Instance : (Biller)MonoBehaviorSingleton<UnibillBiller>.Instance;
		}
	}

	/// <summary>
	/// Initializes the IAB. Biller is not marked as available until completion.
	/// </summary>
	public abstract void Initialise();

	/// <summary>
	/// Begins a purchase for a requested product.
	/// </summary>
	/// <param name="productId">identifier.</param>
	public void Purchase(string productId, VoidDelegate successDelegate_ = null, VoidDelegate failDelegate_ = null) {

		// Only one purchase may run at a time; a second request while one is pending shows the
		// unavailable dialog instead of overwriting the stored callbacks.
		if (!Available || Processing) {
			Biller.ShowNotAvailableDialog();
			return;
		}

		// Delegates are kept in fields, so they belong to the single in-flight purchase and are
		// replaced by the next one.
		Processing = true;
		successDelegate = successDelegate_;
		failDelegate = failDelegate_;
		StartPurchase(productId);
	}

	protected abstract void StartPurchase(string productId, string developerPayload = "");

	/// <summary>
	/// Confirms that a purchased product has been delivered.
	/// </summary>
	/// <param name="productId">identifier.</param>
	protected abstract void FinishPurchase(string productId, string transactionId);

	//---------------------------------------------------
	// Purchase Callbacks

	public void OnPurchased(string productId, string transactionId, string receipt, decimal localPrice, string localCurrency) {

		// Verify product is valid.
		ProductDefinition productDefinition = MetaData.Instance.productDefinitions.ValueForKey(productId);
		// An unknown product returns without clearing Processing or calling the fail delegate.
		if (productDefinition == null) {
			Debug.LogError("Purchased unknown product [" + productId + "]? We should never delete products.");
			return;
		}

		VerifyProductCommand verifyProductCommand = new VerifyProductCommand();
		verifyProductCommand.productId = productId;
		verifyProductCommand.billerCode = BillerCode;
		verifyProductCommand.transactionId = transactionId;
		verifyProductCommand.localPrice = localPrice;
		verifyProductCommand.localCurrency = localCurrency;
		verifyProductCommand.receipt = receipt;

		// Provisioning and FinishPurchase wait for the server verdict; the store transaction is
		// not finished until the receipt is verified.
		verifyProductCommand.OnServerResponded += OnPaymentCommandHandled;
		MonoBehaviorSingleton<RequestQueue>.Instance.AddRequest(verifyProductCommand, true);
	}

	public void OnDeferred(string productId) {
		Processing = false;
	}

	public void OnFailed(string productId, string reason) {
		if (failDelegate != null) {
			failDelegate();
		}
		Processing = false;
	}

	public void OnTransactionsRestored(bool success) {
		Processing = false;
	}

	//---------------------------------------------------
	// Server Callback

	public void OnPaymentCommandHandled(RequestCommand command, RequestResponse response) {
		// Cleared before any early return so a failed verification still releases the loading
		// reason.
		Processing = false;
		VerifyProductCommand verifyProductCommand = command as VerifyProductCommand;
		VerifyProductResponse verifyProductResponse = response as VerifyProductResponse;
		// Looked up before the success check, but only dereferenced for tracking after a
		// successful verification.
		BillingProduct billingProduct = billingProducts.ValueForKey(verifyProductCommand.productId);

		// A response of the wrong type counts as a failure, and FinishPurchase is skipped so the
		// transaction stays open.
		if (verifyProductResponse == null || !verifyProductResponse.success) {
			if (failDelegate != null) {
				failDelegate();
			}
			return;
		}

		// Give user the product (consumables are still given)
		if (verifyProductResponse.provisioned) {
			var definition = MetaData.Instance.productDefinitions.ValueForKey(verifyProductCommand.productId);
			// Read before Provision so the dialog shows the count defined for the product.
			var countPurchased = definition != null ? definition.ReceiveCount : 0;
			if (definition != null && definition.Provision()) {
				// Stays empty when the definition has no purchase contents.
				var itemName = string.Empty;
				if (definition.purchase != null)
					itemName = definition.purchase.AnyKey();
				// The success delegate is only reached through this dialog, so it is not called
				// when the product is not provisioned or Provision returns false.
				DialogController.Get<ItemObtainedDialogController>().Show(itemName, countPurchased, successDelegate, definition.iconName);
			}
		}

		// Confirm use of product (consumable products are consumed)
		FinishPurchase(verifyProductCommand.productId, verifyProductCommand.transactionId);

		// Track virtual purchase
		MonoBehaviorSingleton<AdsTracking>.Instance.TrackPurchase(billingProduct.id, billingProduct.localPrice, billingProduct.currency);
		MonoBehaviorSingleton<GameAnalytics>.Instance.TrackTransaction(billingProduct.id, billingProduct.localPrice, billingProduct.currency, verifyProductCommand.receipt);
	}

	public static void ShowNotAvailableDialog() {
		GenericDialogController.ShowDialogWithMessage("Store is temporarily unavailable. Try again soon", "CONTINUE");
	}

	/// <summary>
	/// Restores transactions that were purchased before.
	/// </summary>
	public abstract void RestoreTransactions();

	/// <summary>
	/// Clears all non-consumable products in the current user by purchase type.
	/// </summary>
	public abstract void ClearTransactions();
}
