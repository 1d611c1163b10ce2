// Stands in for Unity's engine: 2D physics as the game uses it — colliders with world shapes,
// point queries, and trigger/collision contacts each frame (no forces are simulated).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Physics2D
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
		static Dictionary<(Collider2D, Collider2D), bool> touching = new Dictionary<(Collider2D, Collider2D), bool>();

		public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore = true)
		{
			if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
			else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
		}

		static IEnumerable<Collider2D> Live => Engine.Objects.Where(g => g.activeInHierarchy)
			.SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled && !c.destroyed).ToArray();

		/// <summary>Colliders holding the point, the nearest to the camera (lowest z) first, then the highest sprite order.</summary>
		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers) =>
			Live.Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.OverlapPoint(point))
				.OrderBy(c => c.transform.position.z).ThenByDescending(c => c.GetComponent<Renderer>()?.sortingOrder ?? 0).ToArray();
		public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers) => OverlapPointAll(point, layerMask).FirstOrDefault();

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			Vector2 dir = direction.normalized;
			float reach = dir == Vector2.zero ? 0 : Math.Min(distance, 1000f);
			for (float d = 0; d <= reach; d += 0.01f)
			{
				Collider2D c = OverlapPoint(origin + dir * d, layerMask);
				if (c != null) return new RaycastHit2D { collider = c };
			}
			return default;
		}

		internal static void Reset() { ignored.Clear(); touching.Clear(); }

		/// <summary>Overlapping pairs where one side has a Rigidbody2D get trigger or collision messages.</summary>
		internal static void Contacts()
		{
			Collider2D[] all = Live.ToArray();
			var now = new Dictionary<(Collider2D, Collider2D), bool>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
				{
					Collider2D a = all[i], b = all[j];
					Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if (ra == rb || ignored.Contains((a, b))) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && !(ra != null && ra.bodyType == RigidbodyType2D.Dynamic || rb != null && rb.bodyType == RigidbodyType2D.Dynamic)) continue;
					if (!Shape.Overlap(a, b)) continue;
					var key = touching.ContainsKey((b, a)) ? (b, a) : (a, b);
					now[key] = trigger;
				}
			foreach (var pair in now)
			{
				bool was = touching.ContainsKey(pair.Key);
				Notify(pair.Key.Item1, pair.Key.Item2, pair.Value, was ? "Stay2D" : "Enter2D");
			}
			foreach (var pair in touching)
				if (!now.ContainsKey(pair.Key)) Notify(pair.Key.Item1, pair.Key.Item2, pair.Value, "Exit2D");
			touching = now;
		}

		static void Notify(Collider2D a, Collider2D b, bool trigger, string phase)
		{
			foreach (var (self, other) in new[] { (a, b), (b, a) })
			{
				if (self.destroyed) continue;
				object arg = trigger ? other : new Collision2D(other);
				var targets = new List<GameObject> { self.gameObject };
				Rigidbody2D body = self.attachedRigidbody;
				if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
				foreach (GameObject go in targets) Engine.SendToObject(go, (trigger ? "OnTrigger" : "OnCollision") + phase, arg);
			}
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Transform transform => collider?.transform;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public class Collision2D
	{
		internal Collision2D(Collider2D other) { collider = other; }
		public Collider2D collider { get; }
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
	}

	public enum RigidbodyType2D { Dynamic, Kinematic, Static }

	public class Rigidbody2D : Component
	{
		public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
		/// <summary>Kept as scene data; no forces are simulated.</summary>
		public float gravityScale = 1;
		public Vector2 position => transform.position;
		public void MovePosition(Vector2 p) => transform.position = new Vector3(p.x, p.y, transform.position.z);
	}
}
