/// <summary>
/// Who the player is to the server: the user id and token the server issued, and the network
/// account the player last signed in with. Sent with every request batch and cached on the device.
/// </summary>
public class Credentials : CacheData<Credentials>
{
	public int userId;
	public string userToken;
	public NetworkId networkId;
	public string networkUid;
	public string networkToken;

	public string Json()
	{
		return JsonParser.ConvertObjectToJson(this);
	}

	public void SetCurrentNetworkCredentials(NetworkId networkId_, string networkUid_, string networkToken_)
	{
		networkId = networkId_;
		networkUid = networkUid_;
		networkToken = networkToken_;
		Save();
	}
}
