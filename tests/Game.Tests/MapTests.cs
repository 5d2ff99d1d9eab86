/*
 * Drives the world map, regional map and level dialog through GameRun on a started game. Helpers
 * complete levels through the user's progress, tap region nodes matched by their region
 * definition, and press buttons by position in FindAll's results. Tests check which region is
 * selected or locked, the scene and camera, the level dialog's texts, energy spending and the
 * commands the server logged. Refused starts must leave energy, scene and log unchanged.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The maps (world map, regions, regional map) and the level info dialog up to the start of a battle.
/// </summary>
public class MapTests
{
	/// <summary>
	/// Completes a level with one star, as a won battle leaves it.
	/// </summary>
	static void Complete( string levelId )
	{
		User.Instance.UpdateLevelProgress( levelId, 0, 1, 10 );
	}

	/// <summary>
	/// Taps the world map's node of that region.
	/// </summary>
	static void ClickRegion( string regionName )
	{
		// Every node is named RegionNode(Clone), so nodes are told apart by their region
		// definition. An unknown region name leaves node null, and the click then throws.
		Clickable node = EngineHost.FindAll( "RegionNode(Clone)" ).ConvertAll( o => o.GetComponent<RegionNodeController>() ).Find( n => n.RegionDefinition.regionName == regionName );
		node.Clicked();
		GameRun.Settle();
	}

	static int Energy
	{
		get { return User.Instance.ItemCount( MetaData.Instance.ItemDefinitionForName( "Energy" ) ); }
	}

	/// <summary>
	/// Presses the Button on the Nth (from 0) active object of that name.
	/// </summary>
	static void Press( string name, int index )
	{
		// The index counts in FindAll's order; in the level dialog, index 1 is the second hero
		// cell.
		EngineHost.FindAll( name )[index].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		GameRun.Settle();
	}

	[Fact]
	public void RegionTappedTwiceOpensItsRegionalMapAndALevelItsDialog()
	{
		using GameRun run = GameRun.OnMap();
		// Completing level 3 unlocks Desert, which then becomes the selected region when the world
		// map opens.
		Complete( "3" );
		GameRun.Click( "worldMapButton" );
		Assert.True( GameRun.OnScene( Scenes.WorldMap ) );
		Assert.Equal( "Desert", User.Instance.settings.lastSelectedRegionName );

		ClickRegion( "Forest" );
		Assert.Equal( "Forest", User.Instance.settings.lastSelectedRegionName );
		// A first tap only selects a region and pans the camera, to x 10 for Desert. A second tap
		// on the selected region opens its regional map.
		ClickRegion( "Desert" );
		Assert.Equal( "Desert", User.Instance.settings.lastSelectedRegionName );
		Assert.True( GameRun.OnScene( Scenes.WorldMap ) );
		Assert.Equal( 10f, UnityEngine.Object.FindObjectOfType<CameraMapController>().transform.position.x );

		ClickRegion( "Desert" );
		Assert.True( GameRun.OnScene( Scenes.RegionalMap ) );
		Assert.Equal( Scenes.WorldMap, MonoBehaviorSingleton<SceneController>.Instance.LastScene );
		// Desert's map has no level 1 node but does have level 4.
		Assert.Null( EngineHost.Find( "1" ) );

		GameRun.Click( "4" );
		Assert.Equal( "Dunes - Normal", EngineHost.Find( "levelNameText" ).GetComponent<TMPro.TextMeshProUGUI>().text );
	}

	[Fact]
	public void LockedRegionTellsWhyAndChangesNothing()
	{
		using GameRun run = GameRun.OnMap();
		// Without level 3 done, Desert stays locked, and the tap must keep Forest as the session
		// region and as the saved selection.
		MonoBehaviorSingleton<SceneController>.Instance.LoadLevel( Scenes.WorldMap );
		GameRun.Settle();
		Assert.True( GameRun.OnScene( Scenes.WorldMap ) );
		string selected = User.Instance.settings.lastSelectedRegionName;

		ClickRegion( "Desert" );

		Assert.True( GameRun.OnScene( Scenes.WorldMap ) );
		Assert.Equal( "Forest", Session.RegionDefinition.regionName );
		Assert.Equal( selected, User.Instance.settings.lastSelectedRegionName );
		Assert.Equal( "You need to beat previous regions to go to this region.", EngineHost.Find( "messageText" ).GetComponent<TMPro.TextMeshProUGUI>().text );
	}

	[Fact]
	public void PlayWithTheChosenHeroTakesTheEnergyAndLoadsTheGame()
	{
		using GameRun run = GameRun.OnMap();
		Complete( "1" );
		int energy = Energy;
		GameRun.Click( "1" );
		Assert.Equal( "Enemies close in from both sides. Defeat 3 of them.", EngineHost.Find( "instructionText" ).GetComponent<TMPro.TextMeshProUGUI>().text );
		Assert.Equal( "1", EngineHost.Find( "costAmount" ).GetComponent<TMPro.TextMeshProUGUI>().text );
		// The dialog shows three hero cells. Cell 1 is the Samurai, which is not owned at first,
		// so selecting it opens its detail dialog and keeps the Knight.
		Assert.Equal( 3, UnityEngine.Object.FindObjectOfType<ItemScrollController>().scrollView.content.childCount );

		Press( "selectButton", 1 );
		Assert.NotNull( UnityEngine.Object.FindObjectOfType<HeroDetailDialogController>() );
		Assert.Equal( "Knight", User.Instance.CurrentHero );
		UnityEngine.Object.FindObjectOfType<HeroDetailDialogController>().Dismiss();
		// Adding a progress entry directly makes the Samurai owned without a build.
		User.Instance.heroProgresses.Add( "Samurai", new HeroProgress { heroName = "Samurai" } );
		Press( "selectButton", 1 );
		Assert.Equal( "Samurai", User.Instance.CurrentHero );

		GameRun.Click( "playButton" );
		Assert.True( EngineHost.RunUntil( () => GameRun.OnScene( Scenes.Game ), 2000 ) );

		// Energy drops by the cost of 1 shown in the dialog, and Preload loads just before Game.
		Assert.Equal( energy - 1, Energy );
		Assert.Equal( Scenes.RegionalMap, MonoBehaviorSingleton<SceneController>.Instance.LastScene );
		Assert.Equal( new[] { Scenes.Preload, Scenes.Game }, run.ScenesLoaded.GetRange( run.ScenesLoaded.Count - 2, 2 ).ToArray() );
		Assert.Equal( new[] { "RequestDataCommand", "SyncCurrentHeroCommand", "PurchaseCommand" }, run.Server.Log.GetRange( 0, 3 ).ToArray() );
	}

	[Fact]
	public void TooLittleEnergyOffersMoreAndStartsNoBattle()
	{
		using GameRun run = GameRun.OnMap();
		// Subtracting the full count brings energy to 0, below the cost of 1.
		User.Instance.UpdateItemCount( MetaData.Instance.ItemDefinitionForName( "Energy" ), -Energy, "Use Energy" );
		GameRun.Click( "1" );

		GameRun.Click( "playButton" );

		Assert.NotNull( UnityEngine.Object.FindObjectOfType<OutOfCurrencyDialogController>() );
		Assert.Equal( 0, Energy );
		Assert.True( GameRun.OnScene( Scenes.RegionalMap ) );
		Assert.Equal( new[] { "RequestDataCommand" }, run.Server.Log.ToArray() );
	}

	[Fact]
	public void HeroRatingBelowTheMinimumPromptsAnUpgradeAndStartsNoBattle()
	{
		using GameRun run = GameRun.OnMap();
		int energy = Energy;
		// The Knight's rating is under level 3's minimum, so play shows a prompt instead of
		// spending energy.
		GameRun.Click( "3" );

		GameRun.Click( "playButton" );

		Assert.Equal( "Knight's " + HeroProgress.HeroRatingString + " is too low to complete this mission.", EngineHost.Find( "messageText" ).GetComponent<TMPro.TextMeshProUGUI>().text );
		Assert.Equal( energy, Energy );
		Assert.True( GameRun.OnScene( Scenes.RegionalMap ) );
		Assert.Equal( new[] { "RequestDataCommand" }, run.Server.Log.ToArray() );

		// Confirming the prompt opens the hero detail dialog so the hero can be upgraded.
		GameRun.Click( "confirmButton" );
		Assert.NotNull( UnityEngine.Object.FindObjectOfType<HeroDetailDialogController>() );
	}
}
