/*
 * Chooses a login provider by platform or by id and routes its result to one callback supplied by
 * the caller. Each static entry point creates a new provider, stores the callback and sendCommand
 * flag on it, and runs Logout then Login. The subclass then calls OnNetworkLoginFinished. On
 * success the credentials are recorded, and if sendCommand is set, a LinkProfileCommand is queued;
 * its server response or connection error decides what the callback receives.
 */
using UnityEngine;

public abstract class Network
{
	public delegate void LoginResponseParam( bool success );
	/// <summary>
	/// Starts as a no-op, and the private Login replaces it with the caller's callback.
	/// </summary>
	public event LoginResponseParam loginResponded = ( bool a ) => {};

	public abstract NetworkId NetworkId
	{
		get;
	}
	
	/// <summary>
	/// Set per attempt by the private Login; it decides whether a successful login waits for the
	/// server link step.
	/// </summary>
	private bool sendCommand = false;

	/// <summary>
	/// Each read builds a new provider; platforms other than Android and iOS fall back to the local
	/// provider.
	/// </summary>
	private static Network GetForPlatform
	{
		get
		{
			if ( Platform.Android )
			{
				return new GooglePlusNetwork();
			}
			else if ( Platform.IOS )
			{
				return new GameCenterNetwork();
			}
			else
			{
				return new LocalNetwork();
			}
		}
	}

	private static Network GetById( NetworkId networkId )
	{
		switch ( networkId )
		{
		case NetworkId.local:
			return new LocalNetwork();

		case NetworkId.googlePlus:
			return new GooglePlusNetwork();

		case NetworkId.gameCenter:
			return new GameCenterNetwork();

		case NetworkId.facebook:
			return new FacebookMobileNetwork();

		default:
			// Any id not listed throws, so a new NetworkId value needs a case here.
			throw new UnityException( "Unknown network id: " + networkId );
		}
	}

	public static void LoginForPlatformIfNecessary( LoginResponseParam loginResponded, bool sendCommand = false )
	{
		// An already authenticated platform user reports success at once: no provider is created
		// and no link command is sent, even when sendCommand is true.
		if ( Social.localUser.authenticated )
		{
			loginResponded( true );
		}
		else
		{
			LoginForPlatform( loginResponded, sendCommand );
		}
	}

	public static void LoginForPlatform( LoginResponseParam loginResponded, bool sendCommand = false )
	{
		GetForPlatform.Login( loginResponded, sendCommand );
	}
	
	public static void LogInForId( NetworkId networkId, LoginResponseParam loginResponded, bool sendCommand = false )
	{
		GetById( networkId ).Login( loginResponded, sendCommand );
	}
	
	private void Login( LoginResponseParam loginResponded, bool sendCommand = false )
	{
		this.loginResponded = loginResponded;
		this.sendCommand = sendCommand;

		// Logout runs before Login, so an existing provider session is ended before the new
		// attempt starts.
		Logout();
		Login();
	}
	
	public abstract void Login();
	public abstract void Logout();
	
	protected void OnNetworkLoginFinished( bool success, string userId, string userToken )
	{
		if ( success )
		{
			Session.credentials.SetCurrentNetworkCredentials( NetworkId, userId, userToken );

			// Here the callback is deferred until the link command's response or connection error
			// arrives.
			if ( sendCommand )
			{
				LinkProfileCommand command = new LinkProfileCommand();
				command.networkId = NetworkId;
				command.networkUid = userId;
				command.networkToken = userToken;
				command.OnServerResponded += OnLinkProfileCommandResponded;
				command.OnServerConnectionError += OnLinkProfileConnectionError;
				RequestQueue.Instance.AddRequest( command, true );
			}
			else
			{
				loginResponded( true );
			}
		}
		else
		{
			loginResponded( false );
		}
	}
	
	private void OnLinkProfileCommandResponded( RequestCommand requestCommand, RequestResponse response )
	{
		loginResponded( response.success );
	}

	private void OnLinkProfileConnectionError( RequestCommand requestCommand )
	{
		loginResponded( false );
	}
}
