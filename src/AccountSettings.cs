using System.Collections.Generic;

/// <summary>
/// The user's account as the server keeps it: the networks the profile is linked to.
/// </summary>
public class AccountSettings
{
	public List<NetworkId> linkedNetworks;
}
