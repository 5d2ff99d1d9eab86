// Stand-in for the engine's Resources: loads assets from the Resources folder beside the program (ScriptableObject .asset.json, TextAsset files, prefab JSON), builds default prefabs from script classes, and gives blank placeholders for art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
	/// <summary>
	/// Resources.Load(name[, type]):
	/// <list type="bullet">
	/// <item>name.asset.json: a ScriptableObject, its class named name, fields filled by name.</item>
	/// <item>name.txt/.json/.bytes: a TextAsset.</item>
	/// <item>name.prefab.json: a prefab {"components":[...], "children":{"child":{...}}, "fields":{"Type.field": value}, "tag": "...",
	/// "clicks":{"object": "Method"}}; "clicks" wires the Button on the named object (added where missing) to the root's script method.</item>
	/// <item>otherwise a prefab: a GameObject named name carrying the MonoBehaviour name or nameController (if one exists), each null public
	/// GameObject/Component field filled with a child object named after the field (or a matching component on the object or its parents).</item>
	/// <item>Sprites, AudioClips, Materials and other art: blank placeholders named after the resource.</item>
	/// </list>
	/// Prefabs are templates: not part of the scene, never updated; Instantiate makes live copies. Results are cached per name.
	/// </summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly string[] textExtensions = { ".txt", ".json", ".bytes" };
		const int MaxFillDepth = 5;
		const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (string.IsNullOrEmpty(path)) return null;
			string file = Locate(path, systemTypeInstance, out string kind);
			string key = path + "|" + kind;
			if (!cache.TryGetValue(key, out Object loaded))
				cache[key] = loaded = LoadKind(Path.GetFileName(path), file, kind, systemTypeInstance);
			return loaded;
		}
		internal static void ClearCache()
		{
			foreach (Object o in cache.Values)
				if (o is GameObject go)
					foreach (Transform t in go.transform.SelfAndDescendants())
					{
						t.gameObject.destroyed = true;
						foreach (Component c in t.gameObject.components) c.destroyed = true;
					}
			cache.Clear();
		}

		static string Locate(string path, Type type, out string kind)
		{
			string basePath = Path.Combine(Folder, path.Replace('/', Path.DirectorySeparatorChar));
			bool any = type == typeof(Object);
			if ((any || typeof(ScriptableObject).IsAssignableFrom(type)) && File.Exists(basePath + ".asset.json"))
			{
				kind = "asset";
				return basePath + ".asset.json";
			}
			if (any || type == typeof(TextAsset))
				foreach (string ext in textExtensions)
					if (File.Exists(basePath + ext))
					{
						kind = "text";
						return basePath + ext;
					}
			kind = any ? "prefab" : "art:" + type.FullName;
			return null;
		}

		static Object LoadKind(string leaf, string file, string kind, Type type)
		{
			switch (kind)
			{
				case "asset":
					return LoadAsset(leaf, File.ReadAllText(file));
				case "text":
					return new TextAsset(File.ReadAllText(file)) { name = leaf };
				case "prefab":
					// A ScriptableObject class of that name without its asset file: nothing to load.
					if (TypeFinder.Find(leaf, typeof(ScriptableObject)) != null) return null;
					return BuildPrefab(leaf, TypeFinder.Find(leaf, typeof(MonoBehaviour)) ?? TypeFinder.Find(leaf + "Controller", typeof(MonoBehaviour)));
				default:
					Object art = (Object)Activator.CreateInstance(type, true);
					art.name = leaf;
					return art;
			}
		}

		// ---------------- ScriptableObject assets ----------------
		static Object LoadAsset(string name, string json)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(TypeFinder.Find(name, typeof(ScriptableObject)), true);
			so.name = name;
			using (JsonDocument doc = JsonDocument.Parse(json))
				foreach (JsonProperty p in doc.RootElement.EnumerateObject())
				{
					FieldInfo f = so.GetType().GetField(p.Name, InstanceFields);
					f.SetValue(so, ConvertJson(p.Value, f.FieldType, null));
				}
			Cloner.FillNulls(so);
			return so;
		}

		static GameObject convertingPrefab;

		static object ConvertJson(JsonElement value, Type type, GameObject prefabRoot)
		{
			GameObject saved = convertingPrefab;
			convertingPrefab = prefabRoot;
			object result = value.Deserialize(type, JsonOptions);
			convertingPrefab = saved;
			return result;
		}

		static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Converters = { new ObjectReferenceConverterFactory() } };

		/// <summary>An engine object in JSON is a name: a child of the prefab being built, else a resource.</summary>
		class ObjectReferenceConverterFactory : JsonConverterFactory
		{
			public override bool CanConvert(Type t) { return typeof(Object).IsAssignableFrom(t); }
			public override JsonConverter CreateConverter(Type t, JsonSerializerOptions o)
			{
				return (JsonConverter)Activator.CreateInstance(typeof(ObjectReferenceConverter<>).MakeGenericType(t));
			}
		}
		class ObjectReferenceConverter<T> : JsonConverter<T> where T : Object
		{
			public override T Read(ref Utf8JsonReader reader, Type t, JsonSerializerOptions o)
			{
				string name = reader.GetString();
				Transform found = convertingPrefab == null ? null : FindDescendant(convertingPrefab.transform, name);
				return found != null ? NamedReference(found, t) as T : Load(name, t) as T;
			}
			public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions o) { writer.WriteStringValue(value?.name); }
		}

		static Transform FindDescendant(Transform t, string name)
		{
			Transform direct = t.Find(name);
			if (direct != null) return direct;
			foreach (Transform d in t.SelfAndDescendants())
				if (d.gameObject.name == name) return d;
			return null;
		}

		// ---------------- prefabs ----------------
		/// <summary>Builds a prefab template: the default from mainType, with what name.prefab.json adds when it exists.</summary>
		internal static GameObject BuildPrefab(string name, Type mainType)
		{
			string specFile = Path.Combine(Folder, name + ".prefab.json");
			if (!File.Exists(specFile))
				return BuildNode(name, null, mainType, null, 0);
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(specFile)))
			{
				GameObject root = BuildNode(name, doc.RootElement, mainType, null, 0);
				ApplySpecFields(root, doc.RootElement, root);
				if (doc.RootElement.TryGetProperty("clicks", out JsonElement clicks))
					foreach (JsonProperty click in clicks.EnumerateObject())
						WireClick(root, click.Name, click.Value.GetString());
				return root;
			}
		}

		static void WireClick(GameObject root, string objectName, string method)
		{
			Transform named = FindDescendant(root.transform, objectName);
			GameObject target = named != null ? named.gameObject : BuildNode(objectName, null, null, root, 1);
			UI.Button button = target.GetComponent<UI.Button>() ?? target.AddComponent<UI.Button>();
			foreach (Component c in root.components)
				if (c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				{
					button.onClick.persistentCalls.Add(new KeyValuePair<Object, string>(c, method));
					return;
				}
		}

		static GameObject BuildNode(string name, JsonElement? spec, Type mainType, GameObject parent, int depth)
		{
			GameObject go = new GameObject(name, GameObject.TemplateScene);
			if (parent != null)
			{
				go.transform.parentTransform = parent.transform;
				parent.transform.children.Add(go.transform);
			}
			if (mainType != null)
				go.AddComponent(mainType);
			HashSet<string> given = new HashSet<string>();
			if (spec.HasValue)
			{
				JsonElement s = spec.Value;
				if (s.TryGetProperty("components", out JsonElement comps))
					foreach (JsonElement c in comps.EnumerateArray())
					{
						Type ct = TypeFinder.Find(c.GetString(), typeof(Component));
						if (go.GetComponent(ct) == null) go.AddComponent(ct);
					}
				if (s.TryGetProperty("tag", out JsonElement tag)) go.tag = tag.GetString();
				if (s.TryGetProperty("children", out JsonElement children))
					foreach (JsonProperty child in children.EnumerateObject())
						BuildNode(child.Name, child.Value, null, go, depth + 1);
				if (s.TryGetProperty("fields", out JsonElement fields))
					foreach (JsonProperty p in fields.EnumerateObject())
						given.Add(p.Name.Substring(p.Name.LastIndexOf('.') + 1));
			}
			FillComponentFields(go, depth, given);
			return go;
		}

		/// <summary>Fills each null serialized GameObject/Component field of the object's game scripts.</summary>
		static void FillComponentFields(GameObject go, int depth, HashSet<string> given)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c.GetType().Assembly == typeof(Object).Assembly) continue;
				foreach (FieldInfo f in SerializedFields(c.GetType()))
				{
					Type ft = f.FieldType;
					if ((ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft)) || given.Contains(f.Name)) continue;
					if (Object.IsNull(f.GetValue(c) as Object))
						f.SetValue(c, ReferenceFor(go, f.Name, ft, depth));
				}
				Cloner.FillNulls(c);
			}
		}

		static object ReferenceFor(GameObject go, string fieldName, Type ft, int depth)
		{
			Transform named = go.transform.Find(fieldName);
			if (named != null)
				return NamedReference(named, ft);
			if (ft != typeof(GameObject) && ft != typeof(Transform) && ft != typeof(RectTransform))
			{
				// An engine component on the object itself; a game script on the object or one of its parents.
				bool engineType = ft.Assembly == typeof(Object).Assembly;
				for (Transform t = go.transform; t != null; t = engineType ? null : t.parent)
				{
					Component existing = t.gameObject.GetComponent(ft);
					if (existing != null) return existing;
				}
			}
			if (depth >= MaxFillDepth || ft.IsAbstract) return null;
			GameObject child = BuildNode(fieldName, null, ft == typeof(GameObject) || ft == typeof(Transform) ? null : ft, go, depth + 1);
			if (ft == typeof(GameObject)) return child;
			if (ft == typeof(Transform)) return child.transform;
			return child.GetComponent(ft);
		}

		/// <summary>A reference to an object of the prefab: the object, its transform, or its component of that type (added where missing).</summary>
		static object NamedReference(Transform named, Type ft)
		{
			if (ft == typeof(GameObject)) return named.gameObject;
			if (ft == typeof(Transform)) return named;
			return named.gameObject.GetComponent(ft) ?? (ft.IsAbstract ? null : named.gameObject.AddComponent(ft));
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public))
					if (!f.IsInitOnly && !f.IsDefined(typeof(HideInInspector), false))
						yield return f;
		}

		/// <summary>"fields": {"Type.field": value} on each node of a prefab spec, applied once the whole prefab exists.</summary>
		static void ApplySpecFields(GameObject go, JsonElement spec, GameObject root)
		{
			if (spec.TryGetProperty("fields", out JsonElement fields))
				foreach (JsonProperty p in fields.EnumerateObject())
				{
					int dot = p.Name.LastIndexOf('.');
					Component target = go.components.Find(c => c.GetType().Name == p.Name.Substring(0, dot));
					FieldInfo f = target.GetType().GetField(p.Name.Substring(dot + 1), InstanceFields);
					f.SetValue(target, ConvertJson(p.Value, f.FieldType, root));
				}
			if (spec.TryGetProperty("children", out JsonElement children))
				foreach (JsonProperty child in children.EnumerateObject())
					ApplySpecFields(go.transform.Find(child.Name).gameObject, child.Value, root);
		}
	}

	public class TextAsset : Object
	{
		internal TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}
}
