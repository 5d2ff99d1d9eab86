using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The premium currency store with billing and the day pass, the mystery store and the
/// out-of-currency dialog, from the map through the dialogs' own buttons.
/// </summary>
public class StoreTests
{
	static ItemDefinition Item( string name )
	{
		return MetaData.Instance.ItemDefinitionForName( name );
	}

	/// <summary>
	/// Presses the button of that name inside the given dialog or cell, then runs 1 s.
	/// </summary>
	static void Press( Component owner, string buttonName )
	{
		Button button = owner.GetComponentsInChildren<Button>().First( candidate => candidate.name == buttonName );
		button.onClick.Invoke();
		GameRun.Settle();
	}

	static T Shown<T>() where T : DialogController
	{
		return Object.FindObjectOfType<T>();
	}

	/// <summary>
	/// Buys the premium store's product with the billing stand-in set to pay by this call only.
	/// </summary>
	static void BuyPaid( PremiumCurrencyStoreDialogController store, string productId )
	{
		PremiumCurrencyStoreCellController cell = store.GetComponentsInChildren<PremiumCurrencyStoreCellController>().First( candidate => candidate.priceNameText.text == MetaData.Instance.productDefinitions[productId].displayName );
		Unibill.Unibiller.StandInPays = true;
		try
		{
			Press( cell, "buyButton" );
		}
		finally
		{
			Unibill.Unibiller.StandInPays = false;
		}
	}

	[Fact]
	public void PaidPurchaseIsVerifiedCreditedOnceWithTheBonusAndFinished()
	{
		using GameRun run = GameRun.OnMap();
		ItemDefinition gems = Item( "PremiumCurrency" );
		int before = User.Instance.ItemCount( gems );
		PremiumCurrencyStoreDialogController store = GameRun.Open<PremiumCurrencyStoreDialogController>();

		BuyPaid( store, "PremiumCurrencySmall" );

		Assert.Equal( new[] { "RequestDataCommand", "VerifyProductCommand" }, run.Server.Log.ToArray() );
		Assert.Equal( before + 100 + 20, User.Instance.ItemCount( gems ) );
		Assert.Null( Shown<LoadingDialogController>() );
		Assert.Equal( "120 Gems", Shown<ItemObtainedDialogController>().bannerText.text );

		GameRun.Click( "continueButton" );
		GameRun.Settle( 11f );
		Assert.Single( Unibill.Unibiller.FinishedTransactions );
		Assert.Equal( before + 120, User.Instance.ItemCount( gems ) );

		// The bonus was for the first purchase only.
		BuyPaid( store, "PremiumCurrencySmall" );
		Assert.Equal( before + 120 + 100, User.Instance.ItemCount( gems ) );
	}

	[Fact]
	public void UnpaidPurchaseShowsTheFailureAndCreditsNothing()
	{
		using GameRun run = GameRun.OnMap();
		ItemDefinition gems = Item( "PremiumCurrency" );
		int before = User.Instance.ItemCount( gems );
		GameRun.Open<PremiumCurrencyStoreDialogController>();

		GameRun.Click( "buyButton" );

		Assert.Null( Shown<LoadingDialogController>() );
		Assert.StartsWith( "Could not purchase", Shown<GenericDialogController>().messageText.text );
		Assert.Equal( before, User.Instance.ItemCount( gems ) );
		Assert.Equal( new[] { "RequestDataCommand" }, run.Server.Log.ToArray() );
	}

	[Fact]
	public void DayPassCollectsOncePerIntervalUntilItEnds()
	{
		using GameRun run = GameRun.OnMap();
		double interval = DayPassConstants.Instance.refreshInterval;
		PremiumCurrencyStoreDialogController store = GameRun.Open<PremiumCurrencyStoreDialogController>();
		Assert.Equal( 3, store.CellCount );

		BuyPaid( store, "DayPass" );
		GameRun.Click( "continueButton" );

		// Held, the pass leaves the store, and its first collect is ready.
		Assert.Equal( 2, store.CellCount );
		Assert.Equal( 30, User.Instance.ItemCount( Item( "DayPass" ) ) );
		Assert.True( DayPassItemDefinition.CanCollect );

		// Collected for this interval: the next waits for the next interval.
		User.Instance.dayPassNextCollectTime += interval;
		Assert.False( DayPassItemDefinition.CanCollect );
		Assert.True( DayPassItemDefinition.Waiting );
		Assert.Equal( 29, User.Instance.ItemCount( Item( "DayPass" ) ) );

		// Time passes on the game's clock (its skew to the server's).
		double skew = Session.clientServerTimeSkew;
		try
		{
			Session.clientServerTimeSkew = skew + interval;
			Assert.True( DayPassItemDefinition.CanCollect );
			Assert.Equal( 29, User.Instance.ItemCount( Item( "DayPass" ) ) );

			Session.clientServerTimeSkew = skew + 30 * interval;
			Assert.False( DayPassItemDefinition.CanCollect );
			Assert.True( DayPassItemDefinition.Expired );
		}
		finally
		{
			Session.clientServerTimeSkew = skew;
		}
	}

	/// <summary>
	/// The counts of the price's item and the mystery's items after paying the price and receiving
	/// the item the chest dialog shows.
	/// </summary>
	static void AssertPaidAndGiven( MysteryDefinition mystery, System.Collections.Generic.List<ItemDefinition> items, int[] before, int paid )
	{
		ItemObtainedFromChestDialogController shown = Shown<ItemObtainedFromChestDialogController>();
		ItemDefinition given = mystery.ItemDefinitions.Single( item => shown.bannerText.text == "1 " + item.displayName );
		ItemDefinition priceItem = mystery.PriceDefinition.AnyCostItemDefinition;
		int[] expected = items.Select( ( item, i ) => before[i] - ( item == priceItem ? paid : 0 ) + ( item == given ? 1 : 0 ) ).ToArray();
		Assert.Equal( expected, items.Select( User.Instance.ItemCount ).ToArray() );
	}

	[Fact]
	public void BuyingAMysteryPaysSendsThePurchaseAndAddsTheItemGiven()
	{
		using GameRun run = GameRun.OnMap();
		MysteryDefinition mystery = User.Instance.mysteries[0];
		var items = mystery.ItemDefinitions.Append( mystery.PriceDefinition.AnyCostItemDefinition ).Distinct().ToList();
		int[] before = items.Select( User.Instance.ItemCount ).ToArray();

		GameRun.Open<MysteryStoreDialogController>();
		GameRun.Click( "buyButton" );

		Assert.Equal( new[] { "RequestDataCommand", "PurchaseMysteryCommand" }, run.Server.Log.ToArray() );
		AssertPaidAndGiven( mystery, items, before, mystery.PriceDefinition.AnyCostCount );
		Assert.Null( Shown<LoadingDialogController>() );

		Press( Shown<ItemObtainedFromChestDialogController>(), "continueButton" );
		Assert.Null( Shown<ItemObtainedFromChestDialogController>() );
	}

	[Fact]
	public void OutOfCurrencyExchangeThenRetriesTheMysteryPurchase()
	{
		using GameRun run = GameRun.OnMap();
		ItemDefinition coins = Item( "SoftCurrency" );
		ItemDefinition gems = Item( "PremiumCurrency" );
		MysteryDefinition mystery = User.Instance.mysteries.First( candidate => candidate.PriceDefinition.AnyCostItemDefinition == coins );
		int price = mystery.PriceDefinition.AnyCostCount;
		User.Instance.UpdateItemCount( coins, price - 50 - User.Instance.ItemCount( coins ), "Spent" );
		var items = mystery.ItemDefinitions.Append( coins ).Distinct().ToList();
		int[] before = items.Select( User.Instance.ItemCount ).ToArray();
		int gemsBefore = User.Instance.ItemCount( gems );
		MysteryStoreDialogController store = GameRun.Open<MysteryStoreDialogController>();

		Press( store.GetComponentsInChildren<MysteryStoreCellController>().First( cell => cell.mysteryNameText.text == mystery.displayName ), "buyButton" );

		OutOfCurrencyDialogController outOfCurrency = Shown<OutOfCurrencyDialogController>();
		Assert.NotNull( outOfCurrency );
		Assert.Equal( new[] { "RequestDataCommand" }, run.Server.Log.ToArray() );
		Assert.Equal( before, items.Select( User.Instance.ItemCount ).ToArray() );

		// The exchange (100 coins for 10 gems), then its obtained dialog's continue retries the mystery.
		Press( outOfCurrency, "buyButton" );
		Press( Shown<ItemObtainedDialogController>(), "continueButton" );

		Assert.Equal( new[] { "RequestDataCommand", "PurchaseCommand", "PurchaseMysteryCommand" }, run.Server.Log.ToArray() );
		Assert.Equal( gemsBefore - 10, User.Instance.ItemCount( gems ) );
		AssertPaidAndGiven( mystery, items, before, price - 100 );
		Assert.Null( Shown<OutOfCurrencyDialogController>() );
	}
}
