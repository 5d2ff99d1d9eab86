/// <summary>
/// Data kept on the device between runs: the JSON of a T, stored through SecurePlayerPrefs
/// (encrypted by Encrypter, saved by Easy Save) under the name of T.
/// </summary>
public class CacheData<T> where T : class
{
	private static string Key
	{
		get
		{
			return typeof(T).Name;
		}
	}

	/// <summary>
	/// The cached T, or null when nothing usable is cached.
	/// </summary>
	public static T Load()
	{
		string json = SecurePlayerPrefs.GetString(Key, string.Empty);
		if (string.IsNullOrEmpty(json))
		{
			return null;
		}
		return Load(json);
	}

	public static T Load(string json)
	{
		return JsonParser.ConvertJsonToObject<T>(json);
	}

	/// <summary>
	/// Caches the JSON as given, so data received as a string is kept without a round trip.
	/// </summary>
	public static void Save(string json)
	{
		SecurePlayerPrefs.SetString(Key, json);
	}

	public void Save()
	{
		Save(JsonParser.ConvertObjectToJson(this));
	}

	public static bool UsableCachedDataExists
	{
		get
		{
			return SecurePlayerPrefs.HasKey(Key);
		}
	}
}
