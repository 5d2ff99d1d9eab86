/*
 * Drives the running game by object and button names through GameRun and EngineHost, then checks
 * each outcome on screen and in the test server's log, which lists the commands it received in
 * order and starts with the startup RequestDataCommand. TextOf and Shown read the scene. Press
 * lets a test queue two clicks before any frame sends them. The server is stopped, restarted or
 * made to answer with an error to reach the error dialog, and its retry button is expected to
 * resend the commands that were put back.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The server's part seen by the player: failed batches and errors with their retry, commands the
/// server adds to an answer, the account (sign-in, link, transfer to another device), and the
/// settings that reach the sound and the server.
/// </summary>
public class ServerTests
{
	/// <summary>
	/// Throws if no object of that name exists or it carries no TextMeshProUGUI, so only call it
	/// for texts the test expects to be on screen.
	/// </summary>
	static string TextOf( string name )
	{
		return EngineHost.Find( name ).GetComponent<TextMeshProUGUI>().text;
	}

	/// <summary>
	/// Dialogs are instantiated from prefabs, and Unity appends "(Clone)" to an instantiated
	/// object's name.
	/// </summary>
	static bool Shown( string dialog )
	{
		return EngineHost.Find( dialog + "(Clone)" ) != null;
	}

	/// <summary>
	/// Presses the button on this frame, without running any frame after it.
	/// </summary>
	static void Press( string name )
	{
		EngineHost.Find( name ).GetComponent<Button>().onClick.Invoke();
	}

	// Server errors, commands from the server, the rate prompt

	[Fact]
	public void FailedBatchIsPutBackAndResentInOrderByTheRetry()
	{
		using GameRun run = GameRun.OnMap();
		GameRun.Open<SettingsDialogController>();
		GameRun.Open<AccountInfoDialogController>();
		// With the server stopped, the next batch cannot be delivered and must fail on the client
		// side.
		run.Server.Stop();

		// The second command is queued while the first one's batch is in flight.
		Press( "musicButton" );
		Press( "getTransferTokenButton" );
		// Only now do frames run, so the queued sync and token commands are tried against the
		// stopped server.
		GameRun.Settle();

		Assert.True( Shown( "ConnectionErrorDialog" ) );
		Assert.Equal( "Please check your internet connection and try again.", TextOf( "messageText" ) );
		// The token text stays empty because the token command never got an answer.
		Assert.Equal( string.Empty, TextOf( "transferTokenText" ) );

		// Restarting on the same port keeps the client's configured URL valid for the retry.
		run.Server.Start( run.Server.Port );
		GameRun.Click( "retryButton" );

		// Nothing from the failed attempt reached the stopped server, so after RequestDataCommand
		// the log shows the two commands once each, in the order they were pressed.
		Assert.Equal( new[] { "RequestDataCommand", "SyncUserSettingsCommand", "GetTransferTokenCommand" }, run.Server.Log.ToArray() );
		Assert.NotEqual( string.Empty, TextOf( "transferTokenText" ) );
		Assert.False( Shown( "ConnectionErrorDialog" ) );
	}

	[Fact]
	public void BatchErrorShowsItsMessageAndTheRetrySendsTheCommandAgain()
	{
		using GameRun run = GameRun.OnMap();
		GameRun.Open<AccountInfoDialogController>();
		// The next batch is answered with this error, and its dialogMessage field is what the
		// dialog shows.
		run.Server.NextBatchError = "{\"code\":\"ServerError\",\"action\":0,\"category\":\"server\",\"message\":\"down\",\"dialogMessage\":\"The server had a problem.\"}";

		GameRun.Click( "getTransferTokenButton" );

		Assert.True( Shown( "ConnectionErrorDialog" ) );
		Assert.Equal( "The server had a problem.", TextOf( "messageText" ) );
		Assert.Equal( string.Empty, TextOf( "transferTokenText" ) );

		GameRun.Click( "retryButton" );

		// GetTransferTokenCommand appears twice: the failed batch did reach the server, and the
		// retry sent it again.
		Assert.Equal( new[] { "RequestDataCommand", "GetTransferTokenCommand", "GetTransferTokenCommand" }, run.Server.Log.ToArray() );
		Assert.NotEqual( string.Empty, TextOf( "transferTokenText" ) );
		Assert.False( Shown( "ConnectionErrorDialog" ) );
	}

	[Fact]
	public void AnswerThatCannotBeReadIsPutBackAndResentByTheRetry()
	{
		using GameRun run = GameRun.OnMap();
		GameRun.Open<AccountInfoDialogController>();
		// A reply of plain text where the packed batch answer belongs.
		using System.Net.HttpListener garbled = new System.Net.HttpListener();
		// Binding to port 0 makes the OS pick a free port; the listener is stopped at once so the
		// HttpListener can take that port.
		System.Net.Sockets.TcpListener free = new System.Net.Sockets.TcpListener( System.Net.IPAddress.Loopback, 0 );
		free.Start();
		int port = ( (System.Net.IPEndPoint)free.LocalEndpoint ).Port;
		free.Stop();
		garbled.Prefixes.Add( "http://127.0.0.1:" + port + "/" );
		garbled.Start();
		// Answers exactly one request with plain text and closes the response, so the client gets
		// a reply it cannot read as a batch answer.
		System.Threading.Tasks.Task.Run( () =>
		{
			System.Net.HttpListenerContext context = garbled.GetContext();
			context.Response.OutputStream.Write( System.Text.Encoding.UTF8.GetBytes( "not a batch answer" ) );
			context.Response.Close();
		} );
		// The real URL is kept so the retry can go back to the test server.
		string url = Session.environment.url;
		Session.environment.url = "http://127.0.0.1:" + port + "/";

		GameRun.Click( "getTransferTokenButton" );

		Assert.True( Shown( "ConnectionErrorDialog" ) );
		// The send must be marked finished after the unreadable reply, or the retry would have
		// nothing to send.
		Assert.False( MonoBehaviorSingleton<RequestQueue>.Instance.SendInProgress );
		Session.environment.url = url;
		GameRun.Click( "retryButton" );

		// Only one GetTransferTokenCommand is logged because the first one went to the plain-text
		// listener, not to the test server.
		Assert.Equal( new[] { "RequestDataCommand", "GetTransferTokenCommand" }, run.Server.Log.ToArray() );
		Assert.NotEqual( string.Empty, TextOf( "transferTokenText" ) );
	}

	[Fact]
	public void ServerCommandWaitsForItsSceneThenTheRatePromptSendsTheRating()
	{
		using GameRun run = new GameRun();
		// Queued before the game starts, so it arrives with the first answer; its availableScenes
		// limits it to the world map.
		run.Server.NextServerCommands.Add( "{\"Type\":\"RateServerCommand\",\"prefabName\":\"RateDialog\",\"availableScenes\":[\"WorldMap\"],\"texts\":{\"title\":\"Enjoying the game?\",\"rate\":\"RATE\"}}" );
		run.StartGame();
		GameRun.Settle();
		// The start scene is not the world map, so the rate dialog must not be shown yet.
		Assert.False( Shown( "RateDialog" ) );

		User.Instance.UpdateLevelProgress( "3", 0, 1, 10 );
		GameRun.Click( "worldMapButton" );
		Assert.True( GameRun.OnScene( Scenes.WorldMap ) );
		Assert.True( Shown( "RateDialog" ) );
		Assert.Equal( "Enjoying the game?", TextOf( "titleText" ) );

		StringWriter printed = new StringWriter();
		// The server's printed output is captured to check the body of the rate command.
		run.Server.Out = printed;
		GameRun.Click( "star4" );

		Assert.Equal( "RateCommand", run.Server.Log.Last() );
		// Pressing star4 sends a rating of 4.
		Assert.Contains( "RateCommand {\"rating\":4,", printed.ToString() );
		// The stars are gone once the rating is sent, replaced by the thank-you message.
		Assert.Null( EngineHost.Find( "star4" ) );
		Assert.Equal( "Thank you for rating the game!", TextOf( "messageText" ) );
		Assert.Equal( new[] { "https://store.example/app" }, EngineHost.OpenedURLs.ToArray() );
	}

	// Account, platform sign-in, linking, moving to another device

	[Fact]
	public void LocalSignInLinksTheProfileAndSavesTheCredentials()
	{
		using GameRun run = GameRun.OnMap();
		GameRun.Open<AccountInfoDialogController>();

		GameRun.Click( "signInButton" );

		Assert.Equal( "LinkProfileCommand", run.Server.Log.Last() );
		Assert.Equal( "Signed in", TextOf( "statusText" ) );
		// Local sign-in links exactly one network, the local one.
		Assert.Equal( new[] { NetworkId.local }, User.Instance.accountSettings.linkedNetworks.ToArray() );
		Credentials saved = CacheData<Credentials>.Load();
		Assert.Equal( NetworkId.local, saved.networkId );
		// The local network's uid saved in the credentials is this device's id.
		Assert.Equal( Device.Instance.id, saved.networkUid );
		Assert.Equal( Session.credentials.userId, saved.userId );
	}

	[Fact]
	public void FacebookSignInFailsAndChangesNothing()
	{
		using GameRun run = GameRun.OnMap();
		// The saved credentials are kept as JSON so the test can check they are left unchanged.
		string credentialsBefore = CacheData<Credentials>.Load().Json();
		GameRun.Open<AccountInfoDialogController>();

		GameRun.Click( "facebookButton" );

		Assert.Equal( "Sign in failed", TextOf( "statusText" ) );
		// A failed Facebook sign-in sends no command to the server.
		Assert.Equal( new[] { "RequestDataCommand" }, run.Server.Log.ToArray() );
		Assert.Equal( credentialsBefore, CacheData<Credentials>.Load().Json() );
		Assert.Empty( User.Instance.accountSettings.linkedNetworks );
	}

	[Fact]
	public void TransferTokenMovesTheAccountToASecondDevice()
	{
		using GameRun run = GameRun.OnMap();
		int firstUserId = Session.credentials.userId;
		GameRun.Open<AccountInfoDialogController>();
		GameRun.Click( "getTransferTokenButton" );
		string token = TextOf( "transferTokenText" );
		Assert.NotEqual( string.Empty, token );

		// The second device: a data folder of its own, the same server.
		string secondDevice = Path.Combine( Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString( "N" ) );
		// Pointing the data path at a new folder gives the second start no cached credentials, so
		// it registers a new user on the same server.
		Environment.SetEnvironmentVariable( "GAME_DATA_PATH", secondDevice );
		try
		{
			// The engine and the session's user and metadata are cleared so StartGame runs as a
			// first start.
			EngineHost.Reset();
			Session.metaData = null;
			Session.User = null;
			run.StartGame();
			int secondUserId = Session.credentials.userId;
			Assert.NotEqual( firstUserId, secondUserId );
			AccountInfoDialogController dialog = GameRun.Open<AccountInfoDialogController>();

			// An unknown token fails on the server and clears nothing.
			dialog.transferTokenInputField.text = "NOSUCH";
			GameRun.Click( "useTransferTokenButton" );
			Assert.Equal( "That transfer code is not valid.", TextOf( "messageText" ) );
			// The failed token leaves the second device's credentials and cached metadata in
			// place.
			Assert.Equal( secondUserId, CacheData<Credentials>.Load().userId );
			Assert.True( CacheData<MetaData>.UsableCachedDataExists );
			GameRun.Click( "retryButton" );

			dialog.transferTokenInputField.text = token;
			int scenesBefore = run.ScenesLoaded.Count;
			GameRun.Click( "useTransferTokenButton" );
			// Waits for a scene load newer than the count taken before, so the regional map
			// already on screen does not count.
			Assert.True( EngineHost.RunUntil( () => GameRun.OnScene( Scenes.RegionalMap ) && run.ScenesLoaded.Count > scenesBefore, 2000 ) );

			// Using the token first goes back to the title scene, which then loads the map again.
			Assert.Equal( Scenes.Title, run.ScenesLoaded[scenesBefore] );
			// Skip( 3 ) passes over the first device's RequestDataCommand and
			// GetTransferTokenCommand and the second device's startup RequestDataCommand.
			Assert.Equal( new[] { "UseTransferTokenCommand", "UseTransferTokenCommand", "RequestDataCommand" }, run.Server.Log.Skip( 3 ).ToArray() );
			Assert.Equal( firstUserId, CacheData<Credentials>.Load().userId );
			Assert.Equal( firstUserId, User.Instance.id );
		}
		finally
		{
			// Reset again so later tests do not start from the second device's state; an
			// IOException on deleting the folder is ignored.
			EngineHost.Reset();
			try { Directory.Delete( secondDevice, true ); } catch ( IOException ) { }
		}
	}

	// Settings, sound and music, local notifications

	static bool MusicPlaying
	{
		// True if any AudioSource on the sound controller is playing.
		get { return MonoBehaviorSingleton<SoundController>.Instance.GetComponents<AudioSource>().Any( source => source.isPlaying ); }
	}

	[Fact]
	public void MusicTurnedOffStopsTheMusicAndIsSentToTheServer()
	{
		using GameRun run = GameRun.OnMap();
		Assert.True( MusicPlaying );
		GameRun.Open<SettingsDialogController>();

		GameRun.Click( "musicButton" );

		Assert.Equal( "MUSIC OFF", TextOf( "musicText" ) );
		Assert.False( MonoBehaviorSingleton<SoundController>.Instance.MusicEnabled );
		Assert.False( MusicPlaying );
		Assert.Equal( "SyncUserSettingsCommand", run.Server.Log.Last() );

		// The level's music is not started either.
		GameRun.Click( "closeButton" );
		GameRun.Click( "1" );
		GameRun.Click( "playButton" );
		// The level has started once the game controller exists.
		Assert.True( EngineHost.RunUntil( () => GameController.gameController != null, 2000 ) );
		GameRun.Settle();
		// Music turned off in settings also keeps the level's music from starting.
		Assert.False( MusicPlaying );
	}

	[Fact]
	public void NotificationsAreScheduledFromTheMetadataOutsideTheirSilentHours()
	{
		using GameRun run = GameRun.OnMap();
		// Energy is full at the start: its notification's time has passed.
		Assert.DoesNotContain( LocalNotificationHelper.Scheduled, notification => notification.type == LocalNotificationType.energy );

		// Energy spent: full again in ten minutes.
		User.Instance.EnergyFullTime += 600;
		// Silent only after the end of the day: never, whatever the clock's hour.
		foreach ( LocalNotificationDefinition notification in MetaData.Instance.localNotifications.Values )
		{
			// The silent window would start at 86400 s, the end of the day, and end at 0, so no
			// time of day falls in it.
			notification.silentStartTime = 24 * 3600;
			notification.silentEndTime = 0;
		}
		GameRun.Open<SettingsDialogController>();
		// Pressing the sound button is how the test gets the notifications scheduled again.
		GameRun.Click( "soundButton" );
		Assert.Equal( new[] { 1, 2 }, LocalNotificationHelper.Scheduled.Select( notification => notification.id ).ToArray() );

		// Silent all day: left out.
		MetaData.Instance.localNotifications[2].silentStartTime = -1;
		// From -1 s to 86401 s covers every second of the day, so notification 2 is always silent
		// and is not scheduled.
		MetaData.Instance.localNotifications[2].silentEndTime = 24 * 3600 + 1;
		GameRun.Click( "soundButton" );
		Assert.Equal( new[] { 1 }, LocalNotificationHelper.Scheduled.Select( notification => notification.id ).ToArray() );
	}
}
