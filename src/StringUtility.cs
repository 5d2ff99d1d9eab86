using System;
using System.Security.Cryptography;
using System.Text;

public static class StringUtility
{
	/// <summary>
	/// Lowercase hex MD5 of the UTF-8 bytes.
	/// </summary>
	public static string Md5Sum(string text)
	{
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text));
		StringBuilder builder = new StringBuilder();
		foreach (byte b in hash)
		{
			builder.Append(b.ToString("x2"));
		}
		return builder.ToString();
	}

	/// <summary>
	/// Signs a request batch: the MD5 of the client's salt, then the JSON between the session salts
	/// the server gave the user (empty before a user is loaded).
	/// </summary>
	public static string SecurityHash(string json)
	{
		string salt1 = User.Instance != null ? User.Instance.sessionSalt1 : null;
		string salt2 = User.Instance != null ? User.Instance.sessionSalt2 : null;
		return Md5Sum(ServerEnvironment.clientSalt + salt1 + json + salt2);
	}

	/// <summary>
	/// "m:ss" or "h:mm:ss", with the given number of decimals on the seconds (cut, not rounded):
	/// 83.456 gives "1:23.45" with 2 and "1:23" with 0.
	/// </summary>
	public static string FormatAsTime(double seconds, int decimals = 2)
	{
		double factor = Math.Pow(10, decimals);
		long units = (long)Math.Floor(seconds * factor);
		long wholeSeconds = units / (long)factor;
		string time = wholeSeconds >= 3600
			? string.Format("{0}:{1:00}:{2:00}", wholeSeconds / 3600, wholeSeconds / 60 % 60, wholeSeconds % 60)
			: string.Format("{0}:{1:00}", wholeSeconds / 60, wholeSeconds % 60);
		if (decimals > 0)
		{
			time += "." + (units % (long)factor).ToString(new string('0', decimals));
		}
		return time;
	}

	/// <summary>
	/// A fraction as a whole percent: 0.42 gives "42%".
	/// </summary>
	public static string FormatAsStringPercent(float fraction)
	{
		return string.Format("{0}%", (int)Math.Round(fraction * 100f));
	}
}
