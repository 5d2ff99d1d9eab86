/*
 * Checks the start path: a first run reaches the map with metadata, user and credentials saved, a
 * second start reuses the cached metadata and credentials, a scene opened with no data sends the
 * game back to PreTitle, and a failed first request is resent by the retry.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstSceneReachesTheMapWithTheSessionSaved()
	{
		using GameRun run = GameRun.OnMap();

		Assert.NotNull( Session.metaData );
		Assert.NotNull( Session.User );
		Assert.Equal( Session.credentials.userId, CacheData<Credentials>.Load().userId );
		Assert.True( CacheData<MetaData>.UsableCachedDataExists );
		Assert.Equal( new[] { "RequestDataCommand" }, run.Server.Log.ToArray() );
	}

	[Fact]
	public void SecondStartUsesTheCachedMetadata()
	{
		using GameRun run = GameRun.OnMap();
		int userId = Session.credentials.userId;

		// Only the engine and metadata are cleared; the user id must come back from the saved
		// credentials.
		EngineHost.Reset();
		Session.metaData = null;
		run.StartGame();

		Assert.NotNull( Session.metaData );
		Assert.Equal( userId, Session.credentials.userId );
	}

	[Fact]
	public void SceneWithNoDataGoesBackToPreTitle()
	{
		using GameRun run = new GameRun();

		new GameObject( "Stray" ).AddComponent<BackToPreTitleIfNoData>();
		GameRun.Settle( 2f );

		Assert.Equal( Scenes.PreTitle, run.ScenesLoaded[0] );
	}

	[Fact]
	public void FailedRequestIsPutBackAndResentByTheRetry()
	{
		using GameRun run = new GameRun( serverUp: false );

		EngineHost.LoadScene( Scenes.PreTitle );
		Assert.True( EngineHost.RunUntil( () => EngineHost.Find( "retryButton" ) != null, 2000 ) );
		Assert.Null( Session.User );

		run.Server.Start( run.Server.Port );
		GameRun.Click( "retryButton" );

		Assert.True( EngineHost.RunUntil( () => GameRun.OnScene( Scenes.RegionalMap ), 2000 ) );
		Assert.NotNull( Session.User );
		// The first request never reached the stopped server, so the log holds a single
		// RequestDataCommand.
		Assert.Equal( new[] { "RequestDataCommand" }, run.Server.Log.ToArray() );
	}
}
