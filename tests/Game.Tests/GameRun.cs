using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

/// <summary>
/// Runs the game on the engine stand-in against the server stand-in in this process, with a data
/// folder of its own; the host's part (scenes, frames, clicks) as the example program does it.
/// </summary>
public sealed class GameRun : IDisposable
{
	public readonly GameServer.Server Server = new GameServer.Server();
	public readonly System.Collections.Generic.List<string> ScenesLoaded = new System.Collections.Generic.List<string>();
	readonly string dataPath = Path.Combine( Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString( "N" ) );

	public GameRun( bool serverUp = true )
	{
		Environment.SetEnvironmentVariable( "GAME_DATA_PATH", dataPath );
		EngineHost.Reset();
		// One process runs many games: the billing service's listeners from earlier ones go.
		Unibill.Unibiller.Reset();
		EngineHost.SceneLoaded += ScenesLoaded.Add;
		Session.metaData = null;
		Session.User = null;
		Session.RegionDefinition = null;
		RegionalMapController.UnlockListener = null;
		Server.Start( 0 );
		Session.environment.url = "http://127.0.0.1:" + Server.Port + "/";
		if ( !serverUp )
			Server.Stop();
	}

	/// <summary>
	/// A started game on the map.
	/// </summary>
	public static GameRun OnMap()
	{
		GameRun run = new GameRun();
		run.StartGame();
		return run;
	}

	public void StartGame()
	{
		EngineHost.LoadScene( Scenes.PreTitle );
		Assert.True( EngineHost.RunUntil( () => OnScene( Scenes.RegionalMap ) || OnScene( Scenes.WorldMap ), 3000 ) );
	}

	public static bool OnScene( string scene )
	{
		return MonoBehaviorSingleton<SceneController>.Instance.SceneLoaded && MonoBehaviorSingleton<SceneController>.Instance.CurrentScene == scene;
	}

	public static void Settle( float seconds = 1f )
	{
		EngineHost.RunSeconds( seconds );
	}

	/// <summary>
	/// Presses the Button, or clicks the Clickable, on the active object of that name.
	/// </summary>
	public static void Click( string name )
	{
		GameObject target = EngineHost.Find( name );
		Assert.True( target != null, "no active object named " + name );
		Button button = target.GetComponent<Button>();
		if ( button != null )
			button.onClick.Invoke();
		else
			target.GetComponent<Clickable>().Clicked();
		Settle();
	}

	public static T Open<T>() where T : DialogController
	{
		T dialog = DialogController.Get<T>();
		dialog.Show();
		Settle();
		return dialog;
	}

	public void Dispose()
	{
		EngineHost.SceneLoaded -= ScenesLoaded.Add;
		EngineHost.Reset();
		Server.Stop();
		try { Directory.Delete( dataPath, true ); } catch ( IOException ) { }
	}
}
