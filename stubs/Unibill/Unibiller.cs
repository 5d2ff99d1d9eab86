// Stand-in for the Unibill billing service (Unibiller and its products, events and Apple extensions). It answers unpaid:
// a purchase fails unless a test's own call has set Unibiller.StandInPays.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

/// <summary>How a product is bought.</summary>
public enum PurchaseType
{
	Consumable,
}

namespace Unibill
{
	public class ProductDefinition
	{
		public string Id { get; private set; }

		public ProductDefinition(string id, PurchaseType type)
		{
			Id = id;
		}
	}

	public enum UnibillState
	{
		SUCCESS,
		CRITICAL_ERROR,
	}

	public enum PurchaseFailureReason
	{
		UserCancelled,
		PaymentDeclined,
	}

	public class PurchasableItem
	{
		public string Id { get; internal set; }
		public bool AvailableToPurchase { get; internal set; }
		public string localizedTitle { get; internal set; }
		public string localizedDescription { get; internal set; }
		public string localizedPriceString { get; internal set; }
		public decimal priceInLocalCurrency { get; internal set; }
		public string isoCurrencySymbol { get; internal set; }
	}

	public class PurchaseEvent
	{
		public PurchasableItem PurchasedItem { get; internal set; }
		public string TransactionId { get; internal set; }
		public string Receipt { get; internal set; }
	}

	public class PurchaseFailedEvent
	{
		public PurchasableItem PurchasedItem { get; internal set; }
		public PurchaseFailureReason Reason { get; internal set; }
	}

	public interface IAppleExtensions
	{
		event Action<string> onAppReceiptRefreshed;
		event Action onAppReceiptRefreshFailed;
		void refreshAppReceipt();
	}

	public static class Unibiller
	{
		/// <summary>Set only by a test's own call: purchases then complete instead of failing.</summary>
		public static bool StandInPays = false;

		/// <summary>The transactions finished with the service (finishPurchase), in order.</summary>
		public static readonly List<string> FinishedTransactions = new List<string>();

		public static event Action<UnibillState> onBillerReady;
		public static event Action<bool> onTransactionsRestored;
		public static event Action<PurchaseFailedEvent> onPurchaseFailed;
		public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
		public static event Action<PurchasableItem> onPurchaseDeferred;

		static PurchasableItem[] items = new PurchasableItem[0];
		static readonly List<string> receipts = new List<string>();
		static readonly AppleExtensions appleExtensions = new AppleExtensions();

		public static PurchasableItem[] AllPurchasableItems
		{
			get { return items; }
		}

		/// <summary>
		/// Takes the products given, with their localized title, description and price from the inventory
		/// resource "unibillInventory.json" ({"purchasableItems":{"id":{"localizedTitle":..,
		/// "localizedDescription":..,"localizedPriceString":..,"priceInLocalCurrency":..,"isoCurrencySymbol":..}}}),
		/// and reports the biller ready.
		/// </summary>
		public static void Initialise(List<ProductDefinition> products)
		{
			JsonElement inventory = JsonDocument.Parse(((UnityEngine.TextAsset)UnityEngine.Resources.Load("unibillInventory.json")).text).RootElement.GetProperty("purchasableItems");
			items = products.Select(product =>
			{
				JsonElement entry = inventory.GetProperty(product.Id);
				return new PurchasableItem
				{
					Id = product.Id,
					AvailableToPurchase = true,
					localizedTitle = entry.GetProperty("localizedTitle").GetString(),
					localizedDescription = entry.GetProperty("localizedDescription").GetString(),
					localizedPriceString = entry.GetProperty("localizedPriceString").GetString(),
					priceInLocalCurrency = entry.GetProperty("priceInLocalCurrency").GetDecimal(),
					isoCurrencySymbol = entry.GetProperty("isoCurrencySymbol").GetString(),
				};
			}).ToArray();
			onBillerReady?.Invoke(UnibillState.SUCCESS);
		}

		/// <summary>Unpaid: the failure event. Only with StandInPays the purchase completes, with a new transaction and receipt.</summary>
		public static void initiatePurchase(string productId, string developerPayload)
		{
			PurchasableItem item = Array.Find(items, candidate => candidate.Id == productId);

			if (!StandInPays)
			{
				onPurchaseFailed?.Invoke(new PurchaseFailedEvent { PurchasedItem = item, Reason = PurchaseFailureReason.PaymentDeclined });
				return;
			}

			string transactionId = Guid.NewGuid().ToString("N");
			string receipt = JsonSerializer.Serialize(new Dictionary<string, string> { { "productId", productId }, { "transactionId", transactionId }, { "developerPayload", developerPayload } });
			receipts.Add(receipt);
			onPurchaseCompleteEvent?.Invoke(new PurchaseEvent { PurchasedItem = item, TransactionId = transactionId, Receipt = receipt });
		}

		public static void finishPurchase(string productId, string transactionId)
		{
			FinishedTransactions.Add(transactionId);
		}

		/// <summary>Nothing is restored from the stand-in beyond what this run bought; the restore reports done.</summary>
		public static void restoreTransactions()
		{
			onTransactionsRestored?.Invoke(true);
		}

		/// <summary>The engine host's reset (the app started anew in the same process): the listeners, products and purchases of the run before go, and purchases are unpaid again.</summary>
		public static void Reset()
		{
			onBillerReady = null;
			onTransactionsRestored = null;
			onPurchaseFailed = null;
			onPurchaseCompleteEvent = null;
			onPurchaseDeferred = null;
			items = new PurchasableItem[0];
			StandInPays = false;
			clearTransactions();
		}

		/// <summary>Forgets the purchases recorded in this run.</summary>
		public static void clearTransactions()
		{
			receipts.Clear();
			FinishedTransactions.Clear();
		}

		public static IAppleExtensions getAppleExtensions()
		{
			return appleExtensions;
		}

		/// <summary>The app receipt holds this run's paid purchases; with none, the refresh fails.</summary>
		class AppleExtensions : IAppleExtensions
		{
			public event Action<string> onAppReceiptRefreshed;
			public event Action onAppReceiptRefreshFailed;

			public void refreshAppReceipt()
			{
				if (receipts.Count > 0)
					onAppReceiptRefreshed?.Invoke("[" + string.Join(",", receipts) + "]");
				else
					onAppReceiptRefreshFailed?.Invoke();
			}
		}
	}
}
