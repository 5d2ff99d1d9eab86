/*
 * Logs in through the Facebook SDK, first initializing it when it is not yet initialized, then
 * hands the SDK's login state, user id and access token to the base class.
 */
using UnityEngine;

public class FacebookMobileNetwork : Network
{
	public FacebookMobileNetwork() {}

	public override NetworkId NetworkId
	{
		get
		{
			return NetworkId.facebook;
		}
	}
	
	public override void Login()
	{
		if ( FB.IsInitialized )
		{
			OnFacebookInitComplete();
		}
		else
		{
			FB.Init( OnFacebookInitComplete, OnFacebookHideUnity, null );
		}
	}

	public override void Logout()
	{
		if ( FB.IsLoggedIn )
		{
			FB.Logout();
		}
	}
	
	private void OnFacebookInitComplete()
	{
		FB.Login( string.Empty, OnFacebookLoggedIn );
	}

	private void OnFacebookHideUnity( bool show )
	{
	}

	private void OnFacebookLoggedIn( FBResult result )
	{
		// The outcome is read from the SDK's own static state rather than from result.
		OnNetworkLoginFinished( FB.IsLoggedIn, FB.UserId, FB.AccessToken );
	}
}
