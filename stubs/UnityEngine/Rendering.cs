// Stand-in for the engine's rendering types: Camera (perspective or orthographic mapping between world, viewport and screen), Renderer/SpriteRenderer/TrailRenderer, Material, Sprite, CanvasGroup. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		const float NearClipPlane = 0.3f;

		/// <summary>The first enabled camera tagged MainCamera, else any enabled camera.</summary>
		public static Camera main
		{
			get
			{
				Camera any = null;
				foreach (Object o in EngineHost.FindObjects(typeof(Camera), true))
				{
					Camera c = (Camera)o;
					if (!c.enabled) continue;
					if (c.CompareTag("MainCamera")) return c;
					any = any ?? c;
				}
				return any;
			}
		}
		public float aspect { get { return Screen.width / (float)Screen.height; } }

		/// <summary>Half the visible height at a distance in front of the camera (the camera looks along +z).</summary>
		float HalfHeight(float distance)
		{
			return orthographic ? orthographicSize : Mathf.Max(distance, 1e-4f) * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 c = transform.position;
			float h = HalfHeight(v.z);
			return new Vector3(c.x + (v.x - 0.5f) * 2f * h * aspect, c.y + (v.y - 0.5f) * 2f * h, c.z + v.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			float d = w.z - c.z, h = HalfHeight(d);
			return new Vector3((w.x - c.x) / (2f * h * aspect) + 0.5f, (w.y - c.y) / (2f * h) + 0.5f, d);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z)); }
		public Vector3 WorldToScreenPoint(Vector3 w) { Vector3 v = WorldToViewportPoint(w); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
		public Ray ScreenPointToRay(Vector3 s)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(s.x, s.y, NearClipPlane));
			return orthographic ? new Ray(near, transform.forward) : new Ray(transform.position, near - transform.position);
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public void SetColor(string name, Color value) { properties[name] = value; }
		public void SetFloat(string name, float value) { properties[name] = value; }
	}

	public class Sprite : Object { }

	public class Renderer : Component
	{
		Material instance;
		public bool enabled { get; set; } = true;
		/// <summary>This renderer's own material (made on first use).</summary>
		public Material material { get { return instance ?? (instance = new Material { name = name + " (Instance)" }); } set { instance = value; } }
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public sealed class TrailRenderer : Renderer { }

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
	}
}
