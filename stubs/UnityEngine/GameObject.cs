// Stand-in for the engine's GameObject: components, active state, tags, layers, lookups by name and tag.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		/// <summary>Where an object lives: a prefab/template (never updated), the loaded scene, or kept by DontDestroyOnLoad.</summary>
		internal const int TemplateScene = -1, LoadedScene = 0, KeptScene = 1;
		internal int scene;
		internal readonly List<Component> components = new List<Component>();
		Transform ownTransform;
		bool active = true;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, LoadedScene) { }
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
		/// <summary>
		/// Any int is kept as the layer in this stub, while Unity only accepts layers 0 to 31.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted as a tag here, and CompareTag only compares strings, unlike
		/// Unity, which throws when a tag that is not defined in the project is assigned.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool CompareTag(string tag) { return this.tag == tag; }

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return !destroyed && active && scene != TemplateScene && (ownTransform.parent == null || ownTransform.parent.gameObject.activeInHierarchy); }
		}
		/// <summary>Active along its own parent chain, whether or not it is a prefab template.</summary>
		internal bool ActiveInTree { get { return active && (ownTransform.parent == null || ownTransform.parent.gameObject.ActiveInTree); } }

		public void SetActive(bool value)
		{
			// SetActive on a destroyed object is silently ignored here, whereas Unity throws a
			// MissingReferenceException when a destroyed GameObject is used.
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
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(rc.type) == null)
					AddComponent(rc.type);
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
		public T[] GetComponents<T>() { return Cast<T>(GetComponents(typeof(T))); }
		public Component[] GetComponents(Type type)
		{
			List<Component> found = new List<Component>();
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c))
					found.Add(c);
			return found.ToArray();
		}

		/// <summary>On this object or its children, depth first; only active ones unless includeInactive.</summary>
		public T GetComponentInChildren<T>() { Component c = GetComponentInChildren(typeof(T), false); return c == null ? default(T) : (T)(object)c; }
		internal Component GetComponentInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			CollectInChildren(type, includeInactive, found, true);
			return found.Count > 0 ? found[0] : null;
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		internal Component[] GetComponentsInChildren(Type type, bool includeInactive)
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

		/// <summary>On this object or its parents; only active ones.</summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = ownTransform; t != null; t = t.parent)
			{
				if (!t.gameObject.ActiveInTree) continue;
				Component c = t.gameObject.GetComponent(typeof(T));
				if (c != null) return (T)(object)c;
			}
			return default(T);
		}

		static T[] Cast<T>(Component[] components) { return Array.ConvertAll(components, c => (T)(object)c); }

		// ---- lookups ----
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined just gives an empty array in this stub, unlike Unity,
			// which throws a UnityException for it.
			return EngineHost.AllActiveBreadthFirst().Where(go => go.CompareTag(tag)).ToArray();
		}
	}
}
