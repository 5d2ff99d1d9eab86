// Stand-in for the engine's physics queries: colliders are boxes the size of their object's scale (3D, or in the x-y plane for 2D); Physics.Raycast and Physics2D.OverlapPoint test them. No simulation runs.
namespace UnityEngine
{
	public class Collider : Component { }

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
			foreach (Object o in EngineHost.FindObjects(typeof(Collider)))
			{
				Collider c = (Collider)o;
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Vector3 p = c.transform.position, half = c.transform.lossyScale * 0.5f;
				if (!Intersect(ray, p - half, p + half, out float d) || d > maxDistance || d >= best) continue;
				best = d;
				hitInfo = new RaycastHit { point = ray.GetPoint(d), collider = c };
			}
			return hitInfo.collider != null;
		}

		static bool Intersect(Ray ray, Vector3 min, Vector3 max, out float distance)
		{
			float tmin = 0f, tmax = float.PositiveInfinity;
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

	public class Collider2D : Behaviour { }

	/// <summary>The shape is not read from the sprite: a box like every collider here.</summary>
	public sealed class PolygonCollider2D : Collider2D { }

	public static class Physics2D
	{
		/// <summary>The first enabled 2D collider on the mask's layers whose box contains the point.</summary>
		public static Collider2D OverlapPoint(Vector2 point, int layerMask)
		{
			foreach (Object o in EngineHost.FindObjects(typeof(Collider2D)))
			{
				Collider2D c = (Collider2D)o;
				Vector3 p = c.transform.position, s = c.transform.lossyScale;
				if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && Mathf.Abs(point.x - p.x) <= Mathf.Abs(s.x) / 2f && Mathf.Abs(point.y - p.y) <= Mathf.Abs(s.y) / 2f) return c;
			}
			return null;
		}
	}
}
