// Stand-in for the engine's physics queries: colliders are boxes (3D) or polygons/boxes in the x-y plane (2D); Physics.Raycast and Physics2D.OverlapPoint test them. No simulation runs.
namespace UnityEngine
{
	/// <summary>A box the size of the object's scale.</summary>
	public class Collider : Component
	{
		internal Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Collider collider { get; set; }
	}

	public static class Physics
	{
		/// <summary>The nearest collider on the mask's layers whose box the ray passes through.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (Object o in EngineHost.FindObjects(typeof(Collider), true))
			{
				Collider c = (Collider)o;
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (!Intersect(ray, c.bounds, out float d) || d > maxDistance || d >= best) continue;
				best = d;
				hitInfo = new RaycastHit { point = ray.GetPoint(d), collider = c };
			}
			return hitInfo.collider != null;
		}

		static bool Intersect(Ray ray, Bounds b, out float distance)
		{
			float tmin = 0f, tmax = float.PositiveInfinity;
			Vector3 min = b.min, max = b.max;
			distance = 0f;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i];
				if (Mathf.Abs(d) < 1e-8f)
				{
					if (o < min[i] || o > max[i]) return false;
					continue;
				}
				float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				tmin = Mathf.Max(tmin, t1);
				tmax = Mathf.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			distance = tmin;
			return true;
		}
	}

	/// <summary>A box the size of the object's scale, in the x-y plane.</summary>
	public class Collider2D : Behaviour
	{
		internal virtual bool OverlapPoint(Vector2 point)
		{
			Vector3 p = transform.position, s = transform.lossyScale;
			return Mathf.Abs(point.x - p.x) <= Mathf.Abs(s.x) / 2f && Mathf.Abs(point.y - p.y) <= Mathf.Abs(s.y) / 2f;
		}
	}

	/// <summary>A unit square around the object (in its own space) unless its points are set.</summary>
	public sealed class PolygonCollider2D : Collider2D
	{
		public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(-0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, -0.5f) };
		internal override bool OverlapPoint(Vector2 point)
		{
			Vector2 p = transform.InverseTransformPoint(point);
			bool inside = false;
			for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
			{
				Vector2 a = points[i], b = points[j];
				if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x) inside = !inside;
			}
			return inside;
		}
	}

	public static class Physics2D
	{
		/// <summary>The first enabled 2D collider on the mask's layers that contains the point.</summary>
		public static Collider2D OverlapPoint(Vector2 point, int layerMask)
		{
			foreach (Object o in EngineHost.FindObjects(typeof(Collider2D), true))
			{
				Collider2D c = (Collider2D)o;
				if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.OverlapPoint(point)) return c;
			}
			return null;
		}
	}
}
