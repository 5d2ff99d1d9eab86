/*
 * Login succeeds immediately with the device id as user id and an empty token; Logout does
 * nothing.
 */
using UnityEngine;

public class LocalNetwork : Network
{
	public LocalNetwork() {}
	
	public override NetworkId NetworkId
	{
		get
		{
			return NetworkId.local;
		}
	}
	
	public override void Login()
	{
		OnNetworkLoginFinished( true, Device.Instance.id, string.Empty );
	}

	public override void Logout()
	{
	}
}
