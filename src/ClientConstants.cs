using UnityEngine;

/// <summary>
/// What this build of the client is, sent with every request batch. It is cached beside the system
/// constants, and a cached copy that differs from the current one marks the cached data as stale.
/// </summary>
public class ClientConstants : CacheData<ClientConstants>
{
	public int clientVersion = 1;
	public string platform = Application.platform.ToString();

	private static ClientConstants instance;

	public static ClientConstants Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new ClientConstants();
			}
			return instance;
		}
	}

	public override bool Equals(object obj)
	{
		ClientConstants other = obj as ClientConstants;
		return other != null && other.clientVersion == clientVersion && other.platform == platform;
	}

	public override int GetHashCode()
	{
		return clientVersion.GetHashCode() ^ (platform ?? string.Empty).GetHashCode();
	}
}
