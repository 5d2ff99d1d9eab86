// Stand-in for the engine's Application, SystemInfo, Screen and Social (the local user is never authenticated).
using System;
using System.IO;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		/// <summary>The environment variable GAME_DATA_PATH if set, else ./PersistentData; created on demand.</summary>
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
		/// <summary>A desktop player: neither a phone nor the editor.</summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }

		/// <summary>Loads the scene at the end of this frame.</summary>
		public static void LoadLevel(string name) { EngineHost.RequestSceneLoad(name, 0); }
		/// <summary>Completes on a later frame: the scene is loaded at the end of the next frame.</summary>
		public static AsyncOperation LoadLevelAsync(string name) { return EngineHost.RequestSceneLoad(name, 1); }

		/// <summary>Nothing is opened: the URL is logged and kept in EngineHost.OpenedURLs.</summary>
		public static void OpenURL(string url)
		{
			EngineHost.OpenedURLs.Add(url);
			Debug.Log("OpenURL: " + url);
		}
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
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	/// <summary>The platform's social service: the local user is never authenticated.</summary>
	public static class Social
	{
		static readonly LocalUser user = new LocalUser();
		public static ILocalUser localUser { get { return user; } }

		class LocalUser : ILocalUser
		{
			public bool authenticated { get { return false; } }
			public string id { get { return "0"; } }
			/// <summary>Answers false on the next frame.</summary>
			public void Authenticate(Action<bool> callback) { if (callback != null) EngineHost.Post(() => callback(false)); }
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		string id { get; }
		void Authenticate(Action<bool> callback);
	}
}
