// Stand-in for the engine's Application, PlayerPrefs, SystemInfo, Screen, Handheld and Social (the local user is never authenticated).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
	}
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum SystemLanguage { English = 10, Unknown = 42 }
	public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

	public static class Application
	{
		/// <summary>GAME_DATA_PATH if set, else ./PersistentData; created on demand.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
				path = Path.GetFullPath(path);
				Directory.CreateDirectory(path);
				return path;
			}
		}
		public static string temporaryCachePath { get { string p = Path.Combine(persistentDataPath, "Cache"); Directory.CreateDirectory(p); return p; } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static string version { get { return "1.0"; } }
		public static string unityVersion { get { return "5.0.0"; } }
		public static string bundleIdentifier { get { return "com.game"; } }
		public static string identifier { get { return bundleIdentifier; } }
		public static string productName { get { return "Game"; } }
		public static string companyName { get { return ""; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }

		public static string loadedLevelName { get; internal set; } = "";
		public static bool isLoadingLevel { get { return false; } }

		/// <summary>Loads the scene at the end of this frame (the scene's root object carries the MonoBehaviour named sceneController).</summary>
		public static void LoadLevel(string name) { EngineHost.RequestSceneLoad(name, 0); }
		/// <summary>Completes on a later frame: the scene is loaded at the end of the next frame.</summary>
		public static AsyncOperation LoadLevelAsync(string name) { return EngineHost.RequestSceneLoad(name, 1); }

		public static void OpenURL(string url)
		{
			EngineHost.OpenedURLs.Add(url);
			Debug.Log("OpenURL: " + url);
		}
		public static void Quit() { Debug.Log("Application.Quit"); }
	}

	/// <summary>Kept in PlayerPrefs.json under Application.persistentDataPath, written on each change; reloaded when the path changes.</summary>
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}
		static Store store;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		static Store Current
		{
			get
			{
				string path = FilePath;
				if (store == null || path != loadedFrom)
				{
					loadedFrom = path;
					store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) ?? new Store() : new Store();
				}
				return store;
			}
		}
		static void Write() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Current)); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Current.ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Current.floats.TryGetValue(key, out float v) ? v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Current.strings.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Remove(key); Current.ints[key] = value; Write(); }
		public static void SetFloat(string key, float value) { Remove(key); Current.floats[key] = value; Write(); }
		public static void SetString(string key, string value) { Remove(key); Current.strings[key] = value; Write(); }
		public static bool HasKey(string key) { Store s = Current; return s.ints.ContainsKey(key) || s.floats.ContainsKey(key) || s.strings.ContainsKey(key); }
		public static void DeleteKey(string key) { Remove(key); Write(); }
		public static void DeleteAll() { store = new Store(); loadedFrom = FilePath; Write(); }
		public static void Save() { Write(); }
		static void Remove(string key) { Store s = Current; s.ints.Remove(key); s.floats.Remove(key); s.strings.Remove(key); }
	}

	public static class SystemInfo
	{
		/// <summary>A stable id for this data folder, kept in DeviceId.txt under persistentDataPath.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "DeviceId.txt");
				if (File.Exists(file)) return File.ReadAllText(file).Trim();
				string id = Guid.NewGuid().ToString("N");
				File.WriteAllText(file, id);
				return id;
			}
		}
		public static string deviceModel { get { return "PC"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static int systemMemorySize { get { return 4096; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static string graphicsDeviceName { get { return "None"; } }
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static float dpi { get { return 160f; } }
		public static bool fullScreen { get; set; }
		public static int sleepTimeout { get; set; }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		public static void SetResolution(int width, int height, bool fullscreen) { }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Handheld
	{
		public static void Vibrate() { }
	}

	/// <summary>The platform's social service: the local user is never authenticated.</summary>
	public static class Social
	{
		static readonly LocalUser user = new LocalUser();
		public static ILocalUser localUser { get { return user; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { if (callback != null) EngineHost.Post(() => callback(false)); }
		public static void ReportScore(long score, string board, Action<bool> callback) { if (callback != null) EngineHost.Post(() => callback(false)); }
		public static void ShowAchievementsUI() { }
		public static void ShowLeaderboardUI() { }

		class LocalUser : ILocalUser
		{
			public bool authenticated { get { return false; } }
			public string id { get { return "0"; } }
			public string userName { get { return ""; } }
			public bool underage { get { return false; } }
			public void Authenticate(Action<bool> callback) { if (callback != null) EngineHost.Post(() => callback(false)); }
			public void Authenticate(Action<bool, string> callback) { if (callback != null) EngineHost.Post(() => callback(false, "Not available")); }
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}
	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }
		bool underage { get; }
		void Authenticate(Action<bool> callback);
		void Authenticate(Action<bool, string> callback);
	}
}
