using UnityEngine;

public class GameCenterNetwork : Network
{
	public GameCenterNetwork() {}

	public override NetworkId NetworkId
	{
		get
		{
			return NetworkId.gameCenter;
		}
	}

	public override void Login()
	{
		// Signs in through the platform's social API; the player's id there is the user id.
		Social.localUser.Authenticate( OnAuthenticated );
	}

	public override void Logout()
	{
	}

	private void OnAuthenticated( bool success )
	{
		OnNetworkLoginFinished( success, Social.localUser.id, string.Empty );
	}
}
