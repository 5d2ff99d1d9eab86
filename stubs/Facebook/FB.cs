// Stand-in for the Facebook SDK (FB, FBResult): it initialises, but a login never succeeds (the callback reports an error).
public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);
public delegate void FacebookDelegate(FBResult result);

/// <summary>The answer to a Facebook call.</summary>
public class FBResult
{
	public string Error { get; private set; }
	public string Text { get; private set; }

	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}
}

public static class FB
{
	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get { return false; } }
	public static string UserId { get { return string.Empty; } }
	public static string AccessToken { get { return string.Empty; } }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		IsInitialized = true;
		if (onInitComplete != null)
		{
			onInitComplete();
		}
	}

	/// <summary>Never logs in: the callback gets an error and IsLoggedIn stays false.</summary>
	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		if (callback != null)
		{
			callback(new FBResult(string.Empty, "Facebook login is not available"));
		}
	}

	public static void Logout()
	{
	}
}
