// Stand-in for the engine's Object: destroyed objects read as null, Destroy at the end of the frame, Instantiate, DontDestroyOnLoad, FindObjectOfType; plus ScriptableObject.

namespace UnityEngine
{
	public class Object
	{
		static int lastInstanceId;
		internal readonly int instanceId = System.Threading.Interlocked.Increment(ref lastInstanceId);
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }
		public override int GetHashCode() { return instanceId; }
		public override bool Equals(object other) { return (other == null || other is Object) && Same(this, other as Object); }
		public override string ToString() { return IsNull(this) ? "null" : name + " (" + GetType().FullName + ")"; }

		internal static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		static bool Same(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator ==(Object a, Object b) { return Same(a, b); }
		public static bool operator !=(Object a, Object b) { return !Same(a, b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (!IsNull(obj)) EngineHost.ScheduleDestroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = (GameObject)target;
			if (go.transform.parent != null)
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			go.SetScene(GameObject.KeptScene);
		}

		/// <summary>A live copy of a GameObject with its children and the serialized field values of its components.</summary>
		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, position, rotation); }

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (Object o in EngineHost.FindObjects(typeof(T)))
				return (T)o;
			return null;
		}
	}

	/// <summary>A data asset, loaded from a Resources .asset.json file.</summary>
	public class ScriptableObject : Object { }
}
