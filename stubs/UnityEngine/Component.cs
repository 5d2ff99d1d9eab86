// Stand-in for the engine's Component, Behaviour, Transform and RectTransform (parent/children, local and world position, rotation, scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		/// <summary>Awake has run / OnEnable has run without a matching OnDisable.</summary>
		internal bool awoken, enabledCalled;

		public Transform transform { get { return gameObject?.transform; } }
		public override string name { get { return gameObject != null ? gameObject.name : base.name; } set { if (gameObject != null) gameObject.name = value; else base.name = value; } }
		public bool CompareTag(string tag) { return gameObject != null && gameObject.CompareTag(tag); }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

		/// <summary>Whether OnEnable/OnDisable apply (Behaviours can be disabled).</summary>
		internal virtual bool EnabledFlag { get { return true; } }
		// Engine-side lifecycle hooks; MonoBehaviour turns them into the script's messages.
		internal virtual void EngineAwake() { }
		internal virtual void EngineOnEnable() { }
		internal virtual void EngineOnDisable() { }
		internal virtual void EngineOnDestroy() { }
	}

	public class Behaviour : Component
	{
		bool enabledFlag = true;
		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				if (gameObject != null && gameObject.activeInHierarchy && !destroyed)
					EngineHost.EnabledChanged(this);
			}
		}
		internal void SetEnabledRaw(bool value) { enabledFlag = value; }
		internal override bool EnabledFlag { get { return enabledFlag; } }
		public bool isActiveAndEnabled { get { return enabledFlag && gameObject != null && gameObject.activeInHierarchy; } }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 localPos;
		internal Quaternion localRot = Quaternion.identity;
		internal Vector3 localScl = Vector3.one;

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		/// <summary>
		/// Only settable here, unlike Unity, where localRotation can also be read; localEulerAngles
		/// and eulerAngles below are likewise set-only, and rotation is internal rather than
		/// public.
		/// </summary>
		public Quaternion localRotation { set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Vector3 localEulerAngles { set { localRot = Quaternion.Euler(value); } }

		/// <summary>World position: the parent's position plus the local position turned and scaled by the parent.</summary>
		public Vector3 position
		{
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}
		internal Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 eulerAngles { set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); } }

		internal Vector3 TransformPoint(Vector3 p) { return rotation * Vector3.Scale(lossyScale, p) + position; }
		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}
		/// <summary>Moves along the object's own axes.</summary>
		public void Translate(Vector3 translation) { position += rotation * translation; }

		// ---- hierarchy ----
		public Transform parent { get { return parentTransform; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentTransform) return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			EngineHost.ChangeActivation(gameObject, () =>
			{
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = p;
				if (p != null)
				{
					p.children.Add(this);
					if (gameObject.scene != p.gameObject.scene) gameObject.SetScene(p.gameObject.scene);
				}
			});
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScl = new Vector3(ps.x == 0 ? ws.x : ws.x / ps.x, ps.y == 0 ? ws.y : ws.y / ps.y, ps.z == 0 ? ws.z : ws.z / ps.z);
			}
		}
		/// <summary>The child of that name.</summary>
		internal Transform Find(string name)
		{
			// Matches direct children by exact name only, unlike Unity's Transform.Find, which
			// also takes a slash-separated path to a deeper descendant.
			foreach (Transform c in children)
				if (c.gameObject.name == name) return c;
			return null;
		}
		public void SetAsLastSibling()
		{
			// A root object is left where it is, unlike Unity, which moves a root to the end of
			// its scene's root order.
			if (parentTransform == null) return;
			parentTransform.children.Remove(this);
			parentTransform.children.Add(this);
		}
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		internal IEnumerable<Transform> SelfAndDescendants()
		{
			yield return this;
			foreach (Transform c in children.ToArray())
				foreach (Transform d in c.SelfAndDescendants())
					yield return d;
		}

		internal virtual void CopyFrom(Transform o)
		{
			localPos = o.localPos;
			localRot = o.localRot;
			localScl = o.localScl;
		}

		/// <summary>Swaps a plain Transform for a RectTransform, as adding a UI component does.</summary>
		internal static void ConvertToRect(GameObject go)
		{
			Transform old = go.transform;
			RectTransform rt = new RectTransform();
			rt.gameObject = go;
			rt.CopyFrom(old);
			rt.parentTransform = old.parentTransform;
			if (old.parentTransform != null)
				old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = rt;
			foreach (Transform c in old.children)
			{
				c.parentTransform = rt;
				rt.children.Add(c);
			}
			old.children.Clear();
			go.ReplaceTransform(rt);
		}
	}

	public sealed class RectTransform : Transform
	{
		Vector2 size = new Vector2(100f, 100f);

		/// <summary>Taken as the local position (anchors are taken to sit at the parent's pivot).</summary>
		public Vector2 anchoredPosition { set { localPos = new Vector3(value.x, value.y, localPos.z); } }
		public Vector3 anchoredPosition3D { get { return localPos; } set { localPos = value; } }
		public Vector2 sizeDelta { get { return size; } set { size = value; } }
		internal override void CopyFrom(Transform o)
		{
			base.CopyFrom(o);
			if (o is RectTransform r) size = r.size;
		}
	}
}
