// Stand-in for the engine's rendering types: Camera (perspective mapping between world, viewport and screen), Renderer/SpriteRenderer/TrailRenderer, Material, Sprite, CanvasGroup. Nothing is drawn.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		const float NearClipPlane = 0.3f;

		/// <summary>The first enabled camera tagged MainCamera, else any enabled camera.</summary>
		public static Camera main
		{
			get
			{
				Camera any = null;
				foreach (Object o in EngineHost.FindObjects(typeof(Camera)))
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
			return Mathf.Max(distance, 1e-4f) * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
		}

		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			float d = w.z - c.z, h = HalfHeight(d);
			return new Vector3((w.x - c.x) / (2f * h * aspect) + 0.5f, (w.y - c.y) / (2f * h) + 0.5f, d);
		}
		/// <summary>From the camera through the point on the near plane under the screen point.</summary>
		public Ray ScreenPointToRay(Vector3 s)
		{
			Vector3 c = transform.position;
			float h = HalfHeight(NearClipPlane);
			Vector3 near = new Vector3(c.x + (s.x / Screen.width - 0.5f) * 2f * h * aspect, c.y + (s.y / Screen.height - 0.5f) * 2f * h, c.z + NearClipPlane);
			return new Ray(c, near - c);
		}
	}

	/// <summary>Takes the values it is given; nothing reads them.</summary>
	public class Material : Object
	{
		public void SetColor(string name, Color value) { }
		public void SetFloat(string name, float value) { }
	}

	public class Sprite : Object { }

	public class Renderer : Component
	{
		Material instance;
		/// <summary>Nothing is drawn, so nothing reads it.</summary>
		public bool enabled { set { } }
		/// <summary>This renderer's own material (made on first use).</summary>
		public Material material { get { return instance ?? (instance = new Material { name = name + " (Instance)" }); } }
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
