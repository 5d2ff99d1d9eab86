// Stand-in for the engine's Instantiate: clones a GameObject hierarchy and its components' serialized field values, remapping references inside the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly Assembly engineAssembly = typeof(Object).Assembly;
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			// Only a GameObject can be cloned: any other Object fails this cast with
			// InvalidCastException, unlike Unity, which also takes a component, clones its
			// GameObject and returns the copied component.
			GameObject sourceGo = (GameObject)original;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CreateShell(sourceGo, map);
			clone.name = sourceGo.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map.ToArray())
				if (pair.Key is Component c && !(c is Transform))
					CopyFields(c, (Component)pair.Value, map);

			clone.SetScene(GameObject.LoadedScene);
			if (position.HasValue) clone.transform.position = position.Value;
			if (rotation.HasValue) clone.transform.rotation = rotation.Value;

			// Awake and OnEnable, once every copy exists.
			foreach (Transform t in clone.transform.SelfAndDescendants().ToList())
				if (t.gameObject.activeInHierarchy)
					EngineHost.ActivateObject(t.gameObject);

			return clone;
		}

		static GameObject CreateShell(GameObject source, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name, GameObject.TemplateScene, source.transform is RectTransform);
			go.tag = source.tag;
			go.layer = source.layer;
			go.SetActiveRaw(source.activeSelf);
			go.transform.CopyFrom(source.transform);
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				if (copy is Behaviour b) b.SetEnabledRaw(((Behaviour)c).enabled);
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CreateShell(child.gameObject, map);
				childCopy.transform.parentTransform = go.transform;
				go.transform.children.Add(childCopy.transform);
			}
			return go;
		}

		/// <summary>Fields the engine would copy: for game types, serialized ones (public, not static/readonly); for engine types, their state fields.</summary>
		static FieldInfo[] FieldsOf(Type type)
		{
			if (fieldCache.TryGetValue(type, out FieldInfo[] fields)) return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(ScriptableObject); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					// For game types only public fields are copied, so a private [SerializeField]
					// field keeps its default in the clone and a public [NonSerialized] field is
					// copied anyway, unlike Unity, which copies the first and skips the second.
					if (!f.IsInitOnly && (t.Assembly == engineAssembly || f.IsPublic && Serializable(f.FieldType)))
						list.Add(f);
				}
			}
			return fieldCache[type] = list.ToArray();
		}

		internal static bool Serializable(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && SerializableElement(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableElement(t.GetGenericArguments()[0]);
			return SerializableElement(t);
		}
		static bool SerializableElement(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray || typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t == typeof(object) || t == typeof(decimal)) return false;
			if (t.IsGenericType) return false;
			if (t.Assembly == engineAssembly) return t.IsValueType;
			return t.IsDefined(typeof(SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		static void CopyFields(object source, object target, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in FieldsOf(source.GetType()))
			{
				object value = f.GetValue(source);
				if (typeof(UnityEvent).IsAssignableFrom(f.FieldType))
				{
					f.SetValue(target, CopyEvent((UnityEvent)value, f.FieldType, map));
					continue;
				}
				f.SetValue(target, Copy(value, f.FieldType, map, 0));
			}
		}

		/// <summary>A serialized value as the engine copies it: references into the clone remapped, lists/arrays/plain classes copied deeply, nulls filled in.</summary>
		internal static object Copy(object value, Type type, Dictionary<object, object> map, int depth)
		{
			if (typeof(Object).IsAssignableFrom(type) || value is Object)
			{
				Object o = value as Object;
				if (Object.IsNull(o)) return null;
				return map.TryGetValue(o, out object mapped) ? mapped : o;
			}
			if (type.IsValueType) return value;
			if (type == typeof(string)) return value ?? "";
			if (depth > 7) return null;
			if (type.IsArray)
			{
				Type e = type.GetElementType();
				Array src = value as Array;
				Array dst = Array.CreateInstance(e, src == null ? 0 : src.Length);
				for (int i = 0; src != null && i < src.Length; i++) dst.SetValue(Copy(src.GetValue(i), e, map, depth + 1), i);
				return dst;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type e = type.GetGenericArguments()[0];
				IList dst = (IList)Activator.CreateInstance(type);
				if (value is IList src)
					foreach (object item in src) dst.Add(Copy(item, e, map, depth + 1));
				return dst;
			}
			// The copy is built from the value's runtime type, so a subclass instance keeps its
			// type and extra fields, unlike Unity's plain serialization, which rebuilds the field
			// as its declared type.
			Type actual = value?.GetType() ?? type;
			object copy = NewPlain(actual);
			if (value != null)
			{
				foreach (FieldInfo f in FieldsOf(actual))
					f.SetValue(copy, Copy(f.GetValue(value), f.FieldType, map, depth + 1));
			}
			else
			{
				FillNulls(copy, depth + 1);
			}
			return copy;
		}

		/// <summary>A new event with no listeners, keeping the persistent calls with their targets remapped into the copy.</summary>
		static UnityEvent CopyEvent(UnityEvent source, Type type, Dictionary<object, object> map)
		{
			UnityEvent copy = (UnityEvent)Activator.CreateInstance(type, true);
			foreach (KeyValuePair<Object, string> call in source.persistentCalls)
				copy.persistentCalls.Add(new KeyValuePair<Object, string>(map.TryGetValue(call.Key, out object mapped) ? (Object)mapped : call.Key, call.Value));
			return copy;
		}

		static object NewPlain(Type t)
		{
			try { return Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
		}

		/// <summary>Gives serialized fields that are null the values the engine's deserializer would: "" for strings, empty arrays/lists, new plain objects.</summary>
		internal static void FillNulls(object target, int depth = 0)
		{
			if (depth > 7) return;
			foreach (FieldInfo f in FieldsOf(target.GetType()))
			{
				if (f.DeclaringType.Assembly == engineAssembly || typeof(Object).IsAssignableFrom(f.FieldType) || f.FieldType.IsValueType) continue;
				if (f.GetValue(target) == null)
					f.SetValue(target, Copy(null, f.FieldType, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), depth));
			}
		}
	}
}
