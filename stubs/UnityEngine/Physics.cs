// Stand-in for the game engine (UnityEngine): box colliders, rays against them by layer mask, and trigger enter/stay/exit between overlapping ones.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Behaviour
	{
		public bool isTrigger;
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;

		// The world-space box around the eight transformed corners.
		public override Bounds bounds
		{
			get
			{
				Vector3 min = Vector3.one * float.MaxValue, max = -min;
				for (int i = 0; i < 8; i++)
				{
					var corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
					Vector3 p = transform.TransformPoint(center + Vector3.Scale(size, corner));
					min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
					max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}

	public static class Physics
	{
		// Overlapping collider pairs of the last physics step, keyed by instance ids.
		static Dictionary<(int, int), (Collider a, Collider b)> _pairs = new Dictionary<(int, int), (Collider, Collider)>();

		static IEnumerable<Collider> LiveColliders() =>
			Engine.Objects.Where(go => go.active && !go._prefab).SelectMany(go => go._components).OfType<Collider>().Where(c => c.Live);

		// Depth (z) counts only for a ray along it (the game is flat; its input picks along z); a collider the ray starts inside is not hit, as in the engine.
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = -1)
		{
			Vector3 dir = direction.normalized;
			var hits = new List<RaycastHit>();
			foreach (Collider c in LiveColliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
			{
				Bounds b = c.bounds;
				float tIn = float.NegativeInfinity, tOut = float.PositiveInfinity;
				for (int axis = 0; axis < 3; axis++)
				{
					float o = origin[axis], d = dir[axis], lo = b.min[axis], hi = b.max[axis];
					if (Math.Abs(d) < 1e-7f) { if (axis < 2 && (o < lo || o > hi)) tIn = float.PositiveInfinity; continue; }
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					tIn = Math.Max(tIn, Math.Min(t1, t2));
					tOut = Math.Min(tOut, Math.Max(t1, t2));
				}
				if (tIn >= 0 && tIn <= tOut && tIn <= distance)
					hits.Add(new RaycastHit { distance = tIn, point = origin + dir * tIn, collider = c });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = -1)
		{
			RaycastHit[] hits = RaycastAll(origin, direction, distance, layerMask);
			hitInfo = hits.FirstOrDefault();
			return hits.Length > 0;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = -1) =>
			RaycastAll(origin, direction, distance, layerMask).Length > 0;

		// Each frame: OnTriggerEnter/Stay/Exit for box overlaps (in x and y) of colliders on different objects, sent to each collider's own
		// object with the other collider.
		internal static void Step()
		{
			var cols = LiveColliders().Select(c => (c, b: c.bounds)).ToList();
			var now = new Dictionary<(int, int), (Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Bounds a = cols[i].b, b = cols[j].b;
					if (cols[i].c.gameObject != cols[j].c.gameObject && a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y)
						now[(cols[i].c.GetInstanceID(), cols[j].c.GetInstanceID())] = (cols[i].c, cols[j].c);
				}
			var old = _pairs;
			_pairs = now;
			foreach (var (key, (a, b)) in now) Touch(old.ContainsKey(key) ? "OnTriggerStay" : "OnTriggerEnter", a, b);
			foreach (var (key, (a, b)) in old) if (!now.ContainsKey(key)) Touch("OnTriggerExit", a, b);
		}

		static void Touch(string message, Collider a, Collider b)
		{
			Engine.Send(a.gameObject, message, b);
			Engine.Send(b.gameObject, message, a);
		}

		// A collider switched off, deactivated or destroyed leaves its pairs without an exit message (so switching it back on enters anew).
		internal static void Prune()
		{
			foreach (var key in _pairs.Where(p => !p.Value.a.Live || !p.Value.b.Live).Select(p => p.Key).ToList()) _pairs.Remove(key);
		}

		internal static void Clear() => _pairs.Clear();
	}
}
