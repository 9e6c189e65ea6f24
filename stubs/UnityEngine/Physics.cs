// Stand-in for Unity's physics as the scripts use it: box and sphere colliders in world space
// (rotation ignored), raycasts and sphere overlaps by layer, and trigger enter and exit messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Each collider subclass answers ray-distance and overlap tests on its world bounds. Physics
	/// runs these tests over Engine's collider list and sorts ray hits nearest first. StepTriggers
	/// keeps the touching pairs between calls so that it can send enter and exit messages.
	/// </summary>
	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal bool Live => !destroyed && enabled && go.inScene && go.activeInHierarchy;

		/// <summary>The world-space box around the collider.</summary>
		public abstract Bounds bounds { get; }

		/// <summary>Distance along the ray to the collider, or a negative number when it misses.</summary>
		internal abstract float Cast(Ray ray);

		internal abstract bool Overlaps(Collider other);

		internal Vector3 WorldCenter(Vector3 center) => transform.position + Vector3.Scale(transform.lossyScale, center);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(transform.lossyScale, size);
				return new Bounds(WorldCenter(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}

		internal override float Cast(Ray ray)
		{
			Bounds b = bounds;
			Vector3 min = b.min, max = b.max;
			// Because tmin starts at 0, a ray that starts inside the box hits at distance 0,
			// whereas Unity's raycast misses a collider it starts inside.
			float tmin = 0, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float o = i == 0 ? ray.origin.x : i == 1 ? ray.origin.y : ray.origin.z;
				float d = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
				float lo = i == 0 ? min.x : i == 1 ? min.y : min.z;
				float hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
				if (Math.Abs(d) < 1e-9f)
				{
					if (o < lo || o > hi) return -1;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
				tmin = Math.Max(tmin, t1);
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return -1;
			}
			return tmin;
		}

		internal override bool Overlaps(Collider other)
		{
			if (other is SphereCollider s) return s.Overlaps(this);
			Bounds a = bounds, b = other.bounds;
			return a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y
				&& a.min.z <= b.max.z && a.max.z >= b.min.z;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			}
		}

		public override Bounds bounds => new Bounds(WorldCenter(center), Vector3.one * (2 * WorldRadius));

		internal override float Cast(Ray ray)
		{
			Vector3 m = ray.origin - WorldCenter(center);
			float r = WorldRadius;
			float b = Vector3.Dot(m, ray.direction), c = Vector3.Dot(m, m) - r * r;
			// Unity's raycasts miss a collider the ray starts inside; here a start inside the
			// sphere hits at distance 0.
			if (c <= 0) return 0;
			float disc = b * b - c;
			if (b > 0 || disc < 0) return -1;
			return -b - (float)Math.Sqrt(disc);
		}

		internal bool Contains(Vector3 p, float extra) => (p - WorldCenter(center)).magnitude <= WorldRadius + extra;

		internal override bool Overlaps(Collider other)
		{
			Vector3 c = WorldCenter(center);
			if (other is SphereCollider s) return (c - s.WorldCenter(s.center)).magnitude <= WorldRadius + s.WorldRadius;
			Bounds b = other.bounds;
			Vector3 p = new Vector3(Mathf.Clamp(c.x, b.min.x, b.max.x), Mathf.Clamp(c.y, b.min.y, b.max.y), Mathf.Clamp(c.z, b.min.z, b.max.z));
			return (p - c).magnitude <= WorldRadius;
		}
	}

	public static class Physics
	{
		static Dictionary<long, KeyValuePair<Collider, Collider>> touching = new Dictionary<long, KeyValuePair<Collider, Collider>>();

		static bool InMask(Collider c, int mask) => (mask & (1 << c.gameObject.layer)) != 0;

		static List<RaycastHit> Cast(Ray ray, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Engine.colliders.ToArray())
			{
				if (!c.Live || !InMask(c, layerMask)) continue;
				float d = c.Cast(ray);
				if (d >= 0 && d <= maxDistance)
				{
					hits.Add(new RaycastHit { collider = c, distance = d, point = ray.origin + ray.direction * d });
				}
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = Cast(ray, maxDistance, layerMask);
			hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}

		/// <summary>Every collider on the ray, nearest first.</summary>
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) => Cast(ray, maxDistance, layerMask).ToArray();

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> list = new List<Collider>();
			foreach (Collider c in Engine.colliders.ToArray())
			{
				if (!c.Live || !InMask(c, layerMask)) continue;
				Bounds b = c.bounds;
				bool hit = c is SphereCollider s
					? s.Contains(position, radius)
					: (new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z)) - position).magnitude <= radius;
				if (hit) list.Add(c);
			}
			return list.ToArray();
		}

		internal static void ClearTriggers() => touching.Clear();

		/// <summary>
		/// Tests every trigger against every other live collider; a new overlap sends OnTriggerEnter to
		/// the scripts of both objects and an ended one OnTriggerExit. A pair whose collider is gone or
		/// switched off is dropped without a message, as in Unity.
		/// </summary>
		internal static void StepTriggers()
		{
			List<Collider> live = new List<Collider>();
			foreach (Collider c in Engine.colliders)
			{
				if (c.Live) live.Add(c);
			}
			Dictionary<long, KeyValuePair<Collider, Collider>> now = new Dictionary<long, KeyValuePair<Collider, Collider>>();
			foreach (Collider t in live)
			{
				if (!t.isTrigger) continue;
				Transform troot = t.transform.root;
				foreach (Collider c in live)
				{
					// Unity sends trigger messages only when one collider of the pair has a
					// Rigidbody; here no body is needed, and any live collider under another root
					// will do.
					if (c == t || (c.isTrigger && c.id < t.id) || c.transform.root == troot) continue;
					if (t.Overlaps(c))
					{
						Collider a = t.id < c.id ? t : c, b = t.id < c.id ? c : t;
						now[((long)a.id << 32) | (uint)b.id] = new KeyValuePair<Collider, Collider>(a, b);
					}
				}
			}
			Dictionary<long, KeyValuePair<Collider, Collider>> before = touching;
			touching = now;
			foreach (var pair in now)
			{
				if (before.ContainsKey(pair.Key)) continue;
				Collider a = pair.Value.Key, b = pair.Value.Value;
				if (a.Live && b.Live) Engine.SendToAll(a.gameObject, "OnTriggerEnter", b);
				if (a.Live && b.Live) Engine.SendToAll(b.gameObject, "OnTriggerEnter", a);
			}
			foreach (var pair in before)
			{
				if (now.ContainsKey(pair.Key)) continue;
				Collider a = pair.Value.Key, b = pair.Value.Value;
				if (a.Live && b.Live) Engine.SendToAll(a.gameObject, "OnTriggerExit", b);
				if (a.Live && b.Live) Engine.SendToAll(b.gameObject, "OnTriggerExit", a);
			}
		}
	}
}
