// Stand-in for the Facebook SDK (FB, FBResult): it initialises, but a login never succeeds (IsLoggedIn stays false).
public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);
public delegate void FacebookDelegate(FBResult result);

/// <summary>The answer to a Facebook call; the game reads FB's state instead.</summary>
public class FBResult
{
}

public static class FB
{
	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get { return false; } }
	public static string UserId { get { return string.Empty; } }
	public static string AccessToken { get { return string.Empty; } }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity, string authResponse)
	{
		IsInitialized = true;
		onInitComplete();
	}

	/// <summary>Never logs in: the callback is answered and IsLoggedIn stays false.</summary>
	public static void Login(string scope, FacebookDelegate callback)
	{
		callback(new FBResult());
	}

	public static void Logout()
	{
	}
}
