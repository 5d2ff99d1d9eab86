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
	/// <item>name.asset.json: a ScriptableObject, its class named name (or "$type"), fields filled by name.</item>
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

		internal static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (string.IsNullOrEmpty(path)) return null;
			Type type = systemTypeInstance ?? typeof(Object);
			string kind;
			string file = Locate(path, type, out kind);
			string key = path + "|" + kind;
			if (cache.TryGetValue(key, out Object cached) && !Object.IsNull(cached))
				return Adapt(cached, type);
			Object loaded = LoadKind(path, file, kind, type);
			cache[key] = loaded;
			return Adapt(loaded, type);
		}
		internal static void ClearCache()
		{
			foreach (Object o in cache.Values)
				if (o is GameObject go && go.scene == GameObject.TemplateScene)
					foreach (Transform t in go.transform.SelfAndDescendants())
					{
						t.gameObject.destroyed = true;
						foreach (Component c in t.gameObject.components) c.destroyed = true;
					}
			cache.Clear();
		}

		static Object Adapt(Object loaded, Type type)
		{
			if (loaded is GameObject go && typeof(Component).IsAssignableFrom(type))
				return go.GetComponent(type);
			return loaded != null && type.IsInstanceOfType(loaded) ? loaded : null;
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
			if (typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(TextAsset))
			{
				kind = "none";
				return null;
			}
			if (any || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				kind = "prefab";
				return File.Exists(basePath + ".prefab.json") ? basePath + ".prefab.json" : null;
			}
			kind = "art:" + type.FullName;
			return null;
		}

		static Object LoadKind(string path, string file, string kind, Type type)
		{
			string leaf = Path.GetFileName(path);
			switch (kind)
			{
				case "asset":
					return LoadAsset(leaf, File.ReadAllText(file));
				case "text":
					return new TextAsset(File.ReadAllText(file)) { name = leaf };
				case "none":
					return null;
				case "prefab":
					if (file != null)
						return BuildPrefab(leaf, null, file);
					// A name with an extension names a file; there is none.
					if (leaf.Contains(".")) return null;
					// A ScriptableObject class of that name without its asset file: nothing to load.
					if (type == typeof(Object) && TypeFinder.Find(leaf, typeof(ScriptableObject)) != null) return null;
					return BuildPrefab(leaf, MainScript(leaf), null);
				default:
					if (type.IsAbstract) return null;
					Object art = (Object)Activator.CreateInstance(type, true);
					art.name = leaf;
					return art;
			}
		}

		static Type MainScript(string name)
		{
			return TypeFinder.Find(name, typeof(MonoBehaviour)) ?? TypeFinder.Find(name + "Controller", typeof(MonoBehaviour));
		}

		// ---------------- ScriptableObject assets ----------------
		static Object LoadAsset(string name, string json)
		{
			using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
			{
				JsonElement root = doc.RootElement;
				string typeName = root.TryGetProperty("$type", out JsonElement t) ? t.GetString() : name;
				Type type = TypeFinder.Find(typeName, typeof(ScriptableObject));
				if (type == null)
				{
					Debug.LogError("Resources: no ScriptableObject class named " + typeName + " for " + name + ".asset.json");
					return null;
				}
				ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
				so.name = name;
				ApplyFields(so, root, null);
				Cloner.FillNulls(so);
				EngineHost.CallMessage(so, "Awake");
				EngineHost.CallMessage(so, "OnEnable");
				return so;
			}
		}

		static void ApplyFields(object target, JsonElement obj, GameObject prefabRoot)
		{
			foreach (JsonProperty p in obj.EnumerateObject())
			{
				if (p.Name == "$type") continue;
				FieldInfo f = FindField(target.GetType(), p.Name);
				if (f == null)
				{
					PropertyInfo prop = target.GetType().GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase);
					if (prop != null && prop.CanWrite) prop.SetValue(target, ConvertJson(p.Value, prop.PropertyType, prefabRoot));
					else Debug.LogWarning("Resources: " + target.GetType().Name + " has no field " + p.Name);
					continue;
				}
				try
				{
					f.SetValue(target, ConvertJson(p.Value, f.FieldType, prefabRoot));
				}
				catch (Exception e)
				{
					Debug.LogError("Resources: cannot read " + target.GetType().Name + "." + p.Name + ": " + e.Message);
				}
			}
		}

		static FieldInfo FindField(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (f != null) return f;
			}
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase)) return f;
			return null;
		}

		[ThreadStatic] static GameObject convertingPrefab;

		static object ConvertJson(JsonElement value, Type type, GameObject prefabRoot)
		{
			GameObject saved = convertingPrefab;
			convertingPrefab = prefabRoot;
			try
			{
				return JsonSerializer.Deserialize(value.GetRawText(), type, JsonOptions);
			}
			finally { convertingPrefab = saved; }
		}

		static JsonSerializerOptions jsonOptions;
		static JsonSerializerOptions JsonOptions
		{
			get
			{
				if (jsonOptions == null)
				{
					jsonOptions = new JsonSerializerOptions
					{
						IncludeFields = true,
						PropertyNameCaseInsensitive = true,
						AllowTrailingCommas = true,
						ReadCommentHandling = JsonCommentHandling.Skip,
						NumberHandling = JsonNumberHandling.AllowReadingFromString,
					};
					jsonOptions.Converters.Add(new JsonStringEnumConverter());
					jsonOptions.Converters.Add(new ObjectReferenceConverterFactory());
				}
				return jsonOptions;
			}
		}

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
				if (reader.TokenType == JsonTokenType.Null) return null;
				if (reader.TokenType != JsonTokenType.String)
				{
					reader.Skip();
					return null;
				}
				string name = reader.GetString();
				if (convertingPrefab != null)
				{
					Transform found = FindDescendant(convertingPrefab.transform, name);
					if (found != null)
					{
						if (t == typeof(GameObject)) return found.gameObject as T;
						if (found.gameObject.GetComponent(t) is T c) return c;
					}
				}
				return Load(name, t) as T;
			}
			public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions o)
			{
				if (value == null) writer.WriteNullValue();
				else writer.WriteStringValue(value.name);
			}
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
		/// <summary>Builds a prefab template: from name.prefab.json when it exists, else the default from mainType.</summary>
		internal static GameObject BuildPrefab(string name, Type mainType, string specFile = null)
		{
			if (specFile == null)
			{
				string candidate = Path.Combine(Folder, name + ".prefab.json");
				if (File.Exists(candidate)) specFile = candidate;
			}
			if (specFile == null)
				return BuildNode(name, null, mainType, null, 0);
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(specFile), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
			{
				GameObject root = BuildNode(name, doc.RootElement, mainType ?? MainScript(name), null, 0);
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
			Debug.LogError("Resources: prefab " + root.name + " has no method " + method + " for " + objectName);
		}

		static GameObject BuildNode(string name, JsonElement? spec, Type mainType, GameObject parent, int depth)
		{
			GameObject go = new GameObject(name, GameObject.TemplateScene);
			if (parent != null)
			{
				go.transform.parentTransform = parent.transform;
				parent.transform.children.Add(go.transform);
			}
			if (mainType != null && typeof(Component).IsAssignableFrom(mainType))
				AddConcrete(go, mainType);
			if (spec.HasValue && spec.Value.ValueKind == JsonValueKind.Object)
			{
				JsonElement s = spec.Value;
				if (s.TryGetProperty("components", out JsonElement comps))
					foreach (JsonElement c in comps.EnumerateArray())
					{
						Type ct = TypeFinder.Find(c.GetString(), typeof(Component));
						if (ct == null) Debug.LogError("Resources: no component class named " + c.GetString() + " for prefab " + name);
						else if (go.GetComponent(ct) == null || ct == typeof(RectTransform)) AddConcrete(go, ct);
					}
				if (s.TryGetProperty("tag", out JsonElement tag)) go.tag = tag.GetString();
				if (s.TryGetProperty("children", out JsonElement children))
					foreach (JsonProperty child in children.EnumerateObject())
						BuildNode(child.Name, child.Value, null, go, depth + 1);
			}
			HashSet<string> given = new HashSet<string>();
			if (spec.HasValue && spec.Value.ValueKind == JsonValueKind.Object && spec.Value.TryGetProperty("fields", out JsonElement fields))
				foreach (JsonProperty p in fields.EnumerateObject())
					given.Add(p.Name.Substring(p.Name.LastIndexOf('.') + 1));
			FillComponentFields(go, depth, given);
			return go;
		}

		/// <summary>The component added for a field of an abstract engine type.</summary>
		static readonly Dictionary<Type, Type> concrete = new Dictionary<Type, Type>
		{
			{ typeof(Renderer), typeof(SpriteRenderer) },
			{ typeof(UI.Graphic), typeof(UI.Image) },
			{ typeof(UI.MaskableGraphic), typeof(UI.Image) },
			{ typeof(TMPro.TMP_Text), typeof(TMPro.TextMeshProUGUI) },
		};

		static Component AddConcrete(GameObject go, Type type)
		{
			if (concrete.TryGetValue(type, out Type c)) type = c;
			if (type.IsAbstract || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)) return null;
			return go.AddComponent(type);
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
					if (!Object.IsNull(f.GetValue(c) as Object)) continue;
					object value = ReferenceFor(go, f.Name, ft, depth);
					if (value != null) f.SetValue(c, value);
				}
				Cloner.FillNulls(c);
			}
		}

		static object ReferenceFor(GameObject go, string fieldName, Type ft, int depth)
		{
			Transform named = go.transform.Find(fieldName);
			if (named != null)
			{
				if (ft == typeof(GameObject)) return named.gameObject;
				if (ft == typeof(Transform)) return named;
				return named.gameObject.GetComponent(ft) ?? AddConcrete(named.gameObject, ft);
			}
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
			if (depth >= MaxFillDepth) return null;
			Type main = ft == typeof(GameObject) || ft == typeof(Transform) ? null : ft;
			if (main != null && concrete.TryGetValue(main, out Type c)) main = c;
			if (main != null && (main.IsAbstract || main == typeof(Component) || main == typeof(Behaviour) || main == typeof(MonoBehaviour))) return null;
			GameObject child = BuildNode(fieldName, null, main, go, depth + 1);
			if (ft == typeof(GameObject)) return child;
			if (ft == typeof(Transform)) return child.transform;
			return child.GetComponent(ft);
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsInitOnly && f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsDefined(typeof(HideInInspector), false))
						yield return f;
		}

		/// <summary>"fields": {"Type.field": value} on each node of a prefab spec, applied once the whole prefab exists.</summary>
		static void ApplySpecFields(GameObject go, JsonElement spec, GameObject root)
		{
			if (spec.ValueKind != JsonValueKind.Object) return;
			if (spec.TryGetProperty("fields", out JsonElement fields))
			{
				foreach (JsonProperty p in fields.EnumerateObject())
				{
					int dot = p.Name.LastIndexOf('.');
					string typeName = dot < 0 ? null : p.Name.Substring(0, dot), fieldName = p.Name.Substring(dot + 1);
					Component target = null;
					foreach (Component c in go.components)
						if (typeName == null ? FindField(c.GetType(), fieldName) != null : c.GetType().Name == typeName) { target = c; break; }
					FieldInfo f = target == null ? null : FindField(target.GetType(), fieldName);
					if (f == null)
					{
						Debug.LogError("Resources: prefab " + root.name + " has no field " + p.Name + " on " + go.name);
						continue;
					}
					try
					{
						f.SetValue(target, ConvertJson(p.Value, f.FieldType, root));
					}
					catch (Exception e)
					{
						Debug.LogError("Resources: cannot read " + p.Name + " of prefab " + root.name + ": " + e.Message);
					}
				}
			}
			if (spec.TryGetProperty("children", out JsonElement children))
				foreach (JsonProperty child in children.EnumerateObject())
				{
					Transform t = go.transform.Find(child.Name);
					if (t != null) ApplySpecFields(t.gameObject, child.Value, root);
				}
		}
	}

	public class TextAsset : Object
	{
		internal TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}
}
