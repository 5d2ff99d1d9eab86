// Stand-in for the engine's GameObject: components, active state, tags, layers, lookups by name and tag, SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		/// <summary>Where an object lives: a prefab/template (never updated), the loaded scene, or kept by DontDestroyOnLoad.</summary>
		internal const int TemplateScene = -1, LoadedScene = 0, KeptScene = 1;
		internal int scene;
		internal readonly List<Component> components = new List<Component>();
		Transform ownTransform;
		bool active = true;
		string objectTag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, LoadedScene) { }
		public GameObject(string name, params Type[] components) : this(name, LoadedScene)
		{
			foreach (Type t in components)
				AddComponent(t);
		}
		internal GameObject(string name, int scene, bool rectTransform = false)
		{
			this.name = name;
			this.scene = scene;
			ownTransform = rectTransform ? new RectTransform() : new Transform();
			ownTransform.gameObject = this;
			components.Add(ownTransform);
			if (scene != TemplateScene)
				EngineHost.Register(this);
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }
		public bool isStatic { get; set; }
		public string tag { get { return objectTag; } set { objectTag = value ?? "Untagged"; } }
		public bool CompareTag(string tag) { return objectTag == tag; }

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return !destroyed && active && scene != TemplateScene && (ownTransform.parent == null || ownTransform.parent.gameObject.activeInHierarchy); }
		}
		/// <summary>Active along its own parent chain, whether or not it is a prefab template.</summary>
		internal bool ActiveInTree { get { return active && (ownTransform.parent == null || ownTransform.parent.gameObject.ActiveInTree); } }

		public void SetActive(bool value)
		{
			if (active == value || destroyed) return;
			EngineHost.ChangeActivation(this, () => active = value);
		}
		internal void SetActiveRaw(bool value) { active = value; }

		internal void SetScene(int newScene)
		{
			bool wasTemplate = scene == TemplateScene;
			scene = newScene;
			if (wasTemplate && newScene != TemplateScene)
				EngineHost.Register(this);
			foreach (Transform child in ownTransform.children)
				child.gameObject.SetScene(newScene);
		}

		internal void ReplaceTransform(Transform t)
		{
			ownTransform = t;
			components[0] = t;
		}

		// ---- components ----
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			if (destroyed) return null;
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				if (componentType == typeof(RectTransform) && !(ownTransform is RectTransform))
					Transform.ConvertToRect(this);
				return ownTransform;
			}
			if (componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
			{
				Debug.LogError("Cannot add component of type " + componentType.Name);
				return null;
			}
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
				{
					if (req != null && GetComponent(req) == null)
						AddComponent(req);
				}
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy)
				EngineHost.ActivateComponent(c);
			return c;
		}

		public T GetComponent<T>() { Component c = GetComponent(typeof(T)); return c == null ? default(T) : (T)(object)c; }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (!c.destroyed && c.GetType().Name == type)
					return c;
			return null;
		}
		public T[] GetComponents<T>() { return Cast<T>(GetComponents(typeof(T))); }
		public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }
		public Component[] GetComponents(Type type)
		{
			List<Component> found = new List<Component>();
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c))
					found.Add(c);
			return found.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { Component c = GetComponentInChildren(typeof(T), includeInactive); return c == null ? default(T) : (T)(object)c; }
		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			CollectInChildren(type, includeInactive, found, true);
			return found.Count > 0 ? found[0] : null;
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }
		public void GetComponentsInChildren<T>(List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(false)); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			CollectInChildren(type, includeInactive, found, false);
			return found.ToArray();
		}
		void CollectInChildren(Type type, bool includeInactive, List<Component> found, bool firstOnly)
		{
			if (destroyed || (!includeInactive && !ActiveInTree)) return;
			foreach (Component c in components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c))
				{
					found.Add(c);
					if (firstOnly) return;
				}
			}
			foreach (Transform child in ownTransform.children.ToArray())
			{
				child.gameObject.CollectInChildren(type, includeInactive, found, firstOnly);
				if (firstOnly && found.Count > 0) return;
			}
		}

		public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }
		public T GetComponentInParent<T>(bool includeInactive) { Component c = GetComponentInParent(typeof(T), includeInactive); return c == null ? default(T) : (T)(object)c; }
		public Component GetComponentInParent(Type type) { return GetComponentInParent(type, false); }
		public Component GetComponentInParent(Type type, bool includeInactive)
		{
			for (Transform t = ownTransform; t != null; t = t.parent)
			{
				if (!includeInactive && !t.gameObject.ActiveInTree) continue;
				Component c = t.gameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
		public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			List<Component> found = new List<Component>();
			for (Transform t = ownTransform; t != null; t = t.parent)
				if (includeInactive || t.gameObject.ActiveInTree)
					found.AddRange(t.gameObject.GetComponents(typeof(T)));
			return Cast<T>(found.ToArray());
		}

		static T[] Cast<T>(Component[] components)
		{
			T[] result = new T[components.Length];
			for (int i = 0; i < components.Length; i++)
				result[i] = (T)(object)components[i];
			return result;
		}

		// ---- messages ----
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!EngineHost.SendMessageTo(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool received = false;
			foreach (Transform t in ownTransform.SelfAndDescendants())
				if (t.gameObject.activeInHierarchy)
					received |= EngineHost.SendMessageTo(t.gameObject, methodName, parameter);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			for (Transform t = ownTransform; t != null; t = t.parent)
				received |= EngineHost.SendMessageTo(t.gameObject, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
		}

		// ---- lookups ----
		public static GameObject Find(string name)
		{
			if (name != null && name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject root in EngineHost.Roots)
				{
					if (root.name != parts[0] || !root.activeInHierarchy) continue;
					Transform t = root.transform.Find(parts[1]);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return EngineHost.Find(name);
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in EngineHost.AllActiveBreadthFirst())
				if (go.CompareTag(tag)) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in EngineHost.AllActiveBreadthFirst())
				if (go.CompareTag(tag)) found.Add(go);
			return found.ToArray();
		}
	}
}
