// Stand-in for the engine's player loop: the host (example program, tests) drives frames, scene loads and resets through EngineHost.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The frame loop and object registry. Each Frame(): time moves on by FrameLength (scaled by
	/// Time.timeScale for game time), fixed steps (FixedUpdate), Start for new scripts, Update,
	/// coroutines, LateUpdate, pending destroys, scene loads.
	/// </summary>
	public static class EngineHost
	{
		/// <summary>Simulated length of one frame in seconds.</summary>
		public static float FrameLength = 0.02f;
		/// <summary>Raised after each scene change with the scene's name.</summary>
		public static event Action<string> SceneLoaded;
		/// <summary>URLs the game opened with Application.OpenURL, in order.</summary>
		public static readonly List<string> OpenedURLs = new List<string>();

		// Live (non-template) game objects in creation order; destroyed ones are dropped at the end of each frame.
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Object> pendingDestroys = new List<Object>();
		class SceneLoad { public string name; public AsyncOperation op; public int frame; }
		static readonly List<SceneLoad> pendingLoads = new List<SceneLoad>();
		static readonly List<Action> posted = new List<Action>();

		// ---------------- host API ----------------
		public static void Frame()
		{
			WWW.WaitForPending();
			Time.BeginFrame(FrameLength);
			Input.BeginFrame();
			RunPosted();
			RunStarts();
			while (Time.NextFixedStep())
			{
				Time.inFixedStep = true;
				RunStarts();
				ForEachScript("FixedUpdate");
				Time.inFixedStep = false;
			}
			RunStarts();
			ForEachScript("Update");
			CoroutineRunner.Run();
			ForEachScript("LateUpdate");
			RunDestroys();
			RunSceneLoads();
			objects.RemoveAll(g => g.destroyed || g.scene == GameObject.TemplateScene);
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		/// <summary>Runs frames until this much unscaled (simulated) time has passed.</summary>
		public static void RunSeconds(float seconds)
		{
			Run((int)Math.Ceiling(seconds / FrameLength - 1e-4));
		}

		/// <summary>Runs frames until the condition holds (checked before each frame); false if maxFrames ran out first.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition()) return true;
				Frame();
			}
			return condition();
		}

		/// <summary>Destroys every object (DontDestroyOnLoad ones too), and clears scene loads, coroutines, Resources, time and input.</summary>
		public static void Reset()
		{
			// OnDestroy handlers may create objects again (singletons); a few passes, then the rest go without callbacks.
			for (int pass = 0; pass < 5; pass++)
			{
				List<GameObject> roots = Roots;
				if (roots.Count == 0) break;
				foreach (GameObject root in roots)
					DestroyNow(root);
				objects.RemoveAll(g => g.destroyed);
			}
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			pendingDestroys.Clear();
			pendingLoads.Clear();
			posted.Clear();
			CoroutineRunner.Clear();
			Resources.ClearCache();
			Time.Reset();
			Input.Clear();
			Random.InitState(0);
			OpenedURLs.Clear();
			WWW.WaitForPending();
		}

		/// <summary>All live root GameObjects (the loaded scene's and DontDestroyOnLoad ones), in creation order.</summary>
		public static List<GameObject> Roots
		{
			get { return objects.Where(g => !g.destroyed && g.scene != GameObject.TemplateScene && g.transform.parent == null).ToList(); }
		}

		/// <summary>An active GameObject by name anywhere: roots first, then their children level by level.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in AllActiveBreadthFirst())
				if (go.name == name) return go;
			return null;
		}

		/// <summary>Every active GameObject of that name, in the order Find searches.</summary>
		public static List<GameObject> FindAll(string name)
		{
			return AllActiveBreadthFirst().Where(go => go.name == name).ToList();
		}

		// ---------------- registry ----------------
		internal static void Register(GameObject go) { objects.Add(go); }

		internal static IEnumerable<GameObject> AllActiveBreadthFirst()
		{
			List<Transform> level = Roots.Where(g => g.activeInHierarchy).Select(g => g.transform).ToList();
			while (level.Count > 0)
			{
				List<Transform> next = new List<Transform>();
				foreach (Transform t in level)
				{
					if (t.destroyed || !t.gameObject.activeInHierarchy) continue;
					yield return t.gameObject;
					next.AddRange(t.children);
				}
				level = next;
			}
		}

		/// <summary>The live components of that type on active objects.</summary>
		internal static IEnumerable<Object> FindObjects(Type type)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
					if (!c.destroyed && type.IsInstanceOfType(c))
						yield return c;
			}
		}

		/// <summary>Runs an action at the start of the next frame (callbacks the engine delivers later).</summary>
		internal static void Post(Action action) { posted.Add(action); }
		static void RunPosted()
		{
			Action[] actions = posted.ToArray();
			posted.Clear();
			foreach (Action a in actions) Safe(a);
		}

		// ---------------- activation ----------------
		internal static void ChangeActivation(GameObject go, Action change)
		{
			List<GameObject> tree = go.transform.SelfAndDescendants().Select(t => t.gameObject).ToList();
			bool[] before = tree.Select(g => g.activeInHierarchy).ToArray();
			change();
			for (int i = 0; i < tree.Count; i++)
			{
				GameObject g = tree[i];
				bool now = g.activeInHierarchy;
				if (now == before[i]) continue;
				if (now) ActivateObject(g);
				else DeactivateObject(g);
			}
		}

		internal static void ActivateObject(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
			{
				if (!g.activeInHierarchy) return;
				ActivateComponent(c);
			}
		}

		internal static void ActivateComponent(Component c)
		{
			if (c.destroyed) return;
			if (!c.awoken)
			{
				c.awoken = true;
				Safe(c.EngineAwake);
			}
			if (c.destroyed || c.gameObject == null || !c.gameObject.activeInHierarchy) return;
			if (c.EnabledFlag && !c.enabledCalled)
			{
				c.enabledCalled = true;
				Safe(c.EngineOnEnable);
			}
		}

		static void DeactivateObject(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
			{
				if (c.enabledCalled)
				{
					c.enabledCalled = false;
					Safe(c.EngineOnDisable);
				}
				if (c is MonoBehaviour mb) CoroutineRunner.StopAll(mb);
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.enabled) ActivateComponent(b);
			else if (b.enabledCalled)
			{
				b.enabledCalled = false;
				Safe(b.EngineOnDisable);
			}
		}

		// ---------------- frame phases ----------------
		static void RunStarts()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (GameObject go in objects.ToArray())
				{
					if (go.destroyed || !go.activeInHierarchy) continue;
					foreach (Component c in go.components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb == null || mb.started || mb.destroyed || !mb.awoken || !mb.enabled || !go.activeInHierarchy) continue;
						mb.started = true;
						any = true;
						CallMessage(mb, "Start");
					}
				}
				if (!any) return;
			}
		}

		static void ForEachScript(string message)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || !mb.started || mb.destroyed || !mb.enabled || !go.activeInHierarchy) continue;
					MethodInfo m = FindMessage(mb.GetType(), message);
					if (m != null) Invoke(mb, m);
				}
			}
		}

		// ---------------- destroy ----------------
		internal static void ScheduleDestroy(Object obj) { pendingDestroys.Add(obj); }

		static void RunDestroys()
		{
			Object[] due = pendingDestroys.ToArray();
			pendingDestroys.Clear();
			foreach (Object o in due)
				DestroyNow(o);
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			if (obj is GameObject go)
			{
				List<GameObject> tree = go.transform.SelfAndDescendants().Select(t => t.gameObject).ToList();
				foreach (GameObject g in tree)
					if (g.activeInHierarchy) DeactivateObject(g);
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray())
						DestroyComponentState(c);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				go.transform.parentTransform = null;
				foreach (GameObject g in tree) g.destroyed = true;
			}
			else
			{
				Component c = (Component)obj;
				if (c.enabledCalled)
				{
					c.enabledCalled = false;
					Safe(c.EngineOnDisable);
				}
				DestroyComponentState(c);
				c.gameObject.components.Remove(c);
			}
		}

		static void DestroyComponentState(Component c)
		{
			if (c.destroyed) return;
			if (c.awoken) Safe(c.EngineOnDestroy);
			else if (c is MonoBehaviour mb) CoroutineRunner.StopAll(mb);
			c.destroyed = true;
		}

		// ---------------- scenes ----------------
		internal static AsyncOperation RequestSceneLoad(string name, int framesLater)
		{
			AsyncOperation op = new AsyncOperation();
			pendingLoads.Add(new SceneLoad { name = name, op = op, frame = Time.frameCount + framesLater });
			return op;
		}

		static void RunSceneLoads()
		{
			foreach (SceneLoad load in pendingLoads.ToArray())
			{
				if (Time.frameCount < load.frame)
				{
					load.op.progress = 0.9f;
					continue;
				}
				pendingLoads.Remove(load);
				LoadScene(load.name);
				load.op.Complete();
			}
		}

		/// <summary>Loads a scene at once (also for the host's first scene, tests), as a completed LoadLevel does.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject root in Roots)
				if (root.scene == GameObject.LoadedScene)
					DestroyNow(root);
			objects.RemoveAll(g => g.destroyed);

			Type controller = TypeFinder.Find(name + "Controller", typeof(MonoBehaviour));
			GameObject template = Resources.BuildPrefab(name, controller);
			if (template.GetComponentInChildren(typeof(Camera), true) == null)
			{
				GameObject cam = new GameObject("Main Camera");
				cam.tag = "MainCamera";
				cam.transform.position = new Vector3(0f, 0f, -10f);
				cam.AddComponent<Camera>();
			}
			GameObject sceneRoot = (GameObject)Cloner.Instantiate(template, null, null);
			sceneRoot.name = name;
			SceneLoaded?.Invoke(name);
		}

		// ---------------- script messages ----------------
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messageCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		/// <summary>The script's parameterless method of that name (any visibility, most derived first), or null.</summary>
		internal static MethodInfo FindMessage(Type type, string name)
		{
			if (!messageCache.TryGetValue(type, out Dictionary<string, MethodInfo> byName))
				messageCache[type] = byName = new Dictionary<string, MethodInfo>();
			if (byName.TryGetValue(name, out MethodInfo found)) return found;
			for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (found != null) break;
			}
			byName[name] = found;
			return found;
		}

		/// <summary>Calls a script message; errors are logged, as the engine does.</summary>
		internal static object CallMessage(object target, string name)
		{
			MethodInfo m = FindMessage(target.GetType(), name);
			return m == null ? null : Invoke(target, m);
		}

		static object Invoke(object target, MethodInfo m)
		{
			try
			{
				return m.Invoke(target, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		static void Safe(Action a)
		{
			try { a(); }
			catch (Exception e) { Debug.LogException(e); }
		}
	}

	/// <summary>Finds a class by name in all loaded assemblies (global namespace first).</summary>
	internal static class TypeFinder
	{
		static readonly Dictionary<string, Type> cache = new Dictionary<string, Type>();
		static bool referencesLoaded;

		internal static Type Find(string name, Type baseType)
		{
			string key = name + "|" + baseType.FullName;
			if (cache.TryGetValue(key, out Type found)) return found;
			found = Search(name, baseType);
			if (found == null && !referencesLoaded)
			{
				LoadReferences();
				found = Search(name, baseType);
			}
			cache[key] = found;
			return found;
		}

		static Type Search(string name, Type baseType)
		{
			Type other = null;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				foreach (Type t in a.GetTypes())
				{
					if (t.Name != name || t.IsAbstract || !baseType.IsAssignableFrom(t)) continue;
					if (t.Namespace == null) return t;
					other = other ?? t;
				}
			}
			return other;
		}

		/// <summary>The game's assembly may not be loaded yet when only the engine has been used; load what the loaded assemblies (the host's) reference.</summary>
		static void LoadReferences()
		{
			referencesLoaded = true;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies().ToArray())
			{
				if (a.IsDynamic) continue;
				foreach (AssemblyName n in a.GetReferencedAssemblies())
				{
					try { Assembly.Load(n); } catch (Exception) { }
				}
			}
			cache.Clear();
		}
	}
}
