// Stand-in for the Unity engine: box colliders, raycasts and trigger enter/exit (no rigid-body simulation).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
		bool on = true;
		public bool enabled { get => on; set => on = value; }
		internal override bool IsEnabled => on;
		// World-space oriented box: centre, rotation, half size.
		internal virtual void Box(out Vector3 c, out Quaternion r, out Vector3 h) { c = transform.position; r = transform.rotation; h = Vector3.zero; }
		/// <summary>
		/// This stub computes the box even for a disabled collider or an inactive object, while
		/// Unity gives an empty box then.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				Box(out var c, out var r, out var h);
				Vector3 x = r * new Vector3(h.x, 0, 0), y = r * new Vector3(0, h.y, 0), z = r * new Vector3(0, 0, h.z);
				var e = new Vector3(Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x), Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y),
					Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z));
				return new Bounds(c, e * 2);
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override void Box(out Vector3 c, out Quaternion r, out Vector3 h)
		{
			c = transform.TransformPoint(center);
			r = transform.rotation;
			var s = Vector3.Scale(size, transform.lossyScale);
			h = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f;
		}
	}

	/// <summary>
	/// This stub carries only the collider, while Unity's hit also reports point, normal and
	/// distance.
	/// </summary>
	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Transform transform => collider?.transform;
	}

	public static class Physics
	{
		// Every layer but "Ignore Raycast", triggers included; a collider containing the origin is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity) =>
			Cast(origin, direction, maxDistance).Count > 0;

		/// <summary>
		/// Hits come in component creation order, not sorted by distance.
		/// </summary>
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity) =>
			Cast(origin, direction, maxDistance).ToArray();

		static bool Live(Collider c) => !c.destroyed && c.enabled && !c.go.asset && c.go.activeInHierarchy;

		static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float max)
		{
			var hits = new List<RaycastHit>();
			var dir = direction.normalized;
			if (dir == Vector3.zero) return hits;
			foreach (var comp in Engine.comps)
			{
				if (comp is not Collider col || !Live(col) || col.go.layer == 2) continue;
				col.Box(out var c, out var r, out var h);
				var inv = Quaternion.Inverse(r);
				Vector3 o = inv * (origin - c), d = inv * dir;
				if (Math.Abs(o.x) < h.x && Math.Abs(o.y) < h.y && Math.Abs(o.z) < h.z) continue;
				float tmin = 0, tmax = max;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z, hi = i == 0 ? h.x : i == 1 ? h.y : h.z;
					if (Math.Abs(di) < 1e-8f) { miss = Math.Abs(oi) > hi; continue; }
					float t1 = (-hi - oi) / di, t2 = (hi - oi) / di;
					tmin = Math.Max(tmin, Math.Min(t1, t2));
					tmax = Math.Min(tmax, Math.Max(t1, t2));
					miss = tmin > tmax;
				}
				if (!miss) hits.Add(new RaycastHit { collider = col });
			}
			return hits;
		}

		static List<(Collider, Collider)> touching = new();

		// Trigger pairs: enter when a trigger starts overlapping another collider, exit when it stops. A collider that
		// is deactivated, disabled or destroyed just leaves the set without OnTriggerExit, as in Unity.
		internal static void Step()
		{
			var cols = new List<(Collider c, Vector3 lo, Vector3 hi, int k)>();
			foreach (var comp in Engine.comps)
				if (comp is Collider c && Live(c)) { var b = c.bounds; cols.Add((c, b.min, b.max, cols.Count)); }
			cols.Sort((a, b) => a.lo.x != b.lo.x ? a.lo.x.CompareTo(b.lo.x) : a.k.CompareTo(b.k));
			var now = new List<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count && cols[j].lo.x < cols[i].hi.x; j++)
				{
					var (a, b) = cols[i].k < cols[j].k ? (cols[i], cols[j]) : (cols[j], cols[i]);
					// Any overlapping pair with a trigger counts here, while Unity sends trigger
					// messages only when one of the two also has a Rigidbody.
					if ((a.c.isTrigger || b.c.isTrigger) && a.lo.x < b.hi.x && b.lo.x < a.hi.x && a.lo.y < b.hi.y && b.lo.y < a.hi.y
						&& a.lo.z < b.hi.z && b.lo.z < a.hi.z && !Related(a.c.transform, b.c.transform)) now.Add((a.c, b.c));
				}
			HashSet<(Collider, Collider)> was = new(touching), stays = new(now);
			foreach (var (a, b) in touching)
				if (!stays.Contains((a, b)) && Live(a) && Live(b)) Tell(a, b, m => m.OnTriggerExit);
			// Only enter and exit are sent here, with no OnTriggerStay as in Unity.
			foreach (var (a, b) in now)
				if (!was.Contains((a, b))) Tell(a, b, m => m.OnTriggerEnter);
			touching = now;
		}

		// Colliders of one object or of an object and its descendants never trigger each other.
		static bool Related(Transform a, Transform b)
		{
			for (var t = a; t is not null; t = t.parentTransform) if (ReferenceEquals(t, b)) return true;
			for (var t = b; t is not null; t = t.parentTransform) if (ReferenceEquals(t, a)) return true;
			return false;
		}

		static void Tell(Collider a, Collider b, Func<Messages, System.Reflection.MethodInfo> pick)
		{
			Engine.Send(a.go, pick, b);
			if (Live(a) && Live(b)) Engine.Send(b.go, pick, a);
		}

		internal static void Reset() => touching.Clear();
	}
}
