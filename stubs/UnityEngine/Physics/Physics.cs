// Stand-in for the Unity engine's Physics (UnityEngine): not a physics engine. Each fixed step moves rigidbodies by
// their velocity, then sends trigger and collision messages for colliders whose world boxes start or stop overlapping.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }
		public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
		// The rigidbody's transform when the collider has one, as the engine reports it.
		public Transform transform
		{
			get
			{
				if (collider == null) return null;
				Rigidbody rb = rigidbody;
				return rb != null ? rb.transform : collider.transform;
			}
		}
	}

	// What a receiver of OnCollisionEnter collided with.
	public class Collision
	{
		public Collider collider { get; internal set; }
		public Rigidbody rigidbody { get; internal set; }
		public Transform transform => rigidbody != null ? rigidbody.transform : collider.transform;
		public GameObject gameObject => transform.gameObject;
		// The other body's velocity less the receiver's.
		public Vector3 relativeVelocity { get; internal set; }
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public static bool queriesHitTriggers = true;

		// Pairs overlapping after the last step; the value tells a trigger pair from a solid one.
		static Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>(new PairComparer());

		static Physics()
		{
			EngineLoop.Resetting += () =>
			{
				touching.Clear();
				gravity = new Vector3(0f, -9.81f, 0f);
				queriesHitTriggers = true;
			};
		}

		// Enabled colliders on active objects.
		internal static List<Collider> Live()
		{
			var list = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
				if (c != null && c.enabled && c.gameObject.activeInHierarchy) list.Add(c);
			return list;
		}

		public static void Simulate(float step)
		{
			foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
				if (rb != null && rb.gameObject.activeInHierarchy) rb.Step(step);

			List<Collider> cols = Live();
			int n = cols.Count;
			var boxes = new Bounds[n];
			var bodies = new Rigidbody[n];
			for (int i = 0; i < n; i++) { boxes[i] = cols[i].bounds; bodies[i] = cols[i].attachedRigidbody; }

			var now = new Dictionary<(Collider, Collider), bool>(new PairComparer());
			for (int i = 0; i < n; i++)
			{
				for (int j = i + 1; j < n; j++)
				{
					Collider a = cols[i], b = cols[j];
					Rigidbody ra = bodies[i], rb = bodies[j];
					if (ra != null && ra == rb) continue;
					if (ra == null && rb == null && !(a is CharacterController) && !(b is CharacterController)) continue;
					if (!boxes[i].Intersects(boxes[j])) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					// Solid contacts are reported only when a dynamic body takes part.
					if (!trigger && !(ra != null && !ra.isKinematic) && !(rb != null && !rb.isKinematic)) continue;
					now[(a, b)] = trigger;
				}
			}

			var before = touching;
			touching = now;
			foreach (var p in before)
			{
				if (!p.Value || now.ContainsKey(p.Key)) continue;
				Send(p.Key.Item1, "OnTriggerExit", p.Key.Item2);
				Send(p.Key.Item2, "OnTriggerExit", p.Key.Item1);
			}
			foreach (var p in now)
			{
				if (before.ContainsKey(p.Key)) continue;
				Collider a = p.Key.Item1, b = p.Key.Item2;
				if (p.Value)
				{
					Send(a, "OnTriggerEnter", b);
					Send(b, "OnTriggerEnter", a);
				}
				else
				{
					Send(a, "OnCollisionEnter", MakeCollision(a, b));
					Send(b, "OnCollisionEnter", MakeCollision(b, a));
				}
			}
		}

		static Collision MakeCollision(Collider self, Collider other)
		{
			Rigidbody rs = self.attachedRigidbody, ro = other.attachedRigidbody;
			Vector3 vs = rs != null ? rs.velocity : Vector3.zero, vo = ro != null ? ro.velocity : Vector3.zero;
			return new Collision { collider = other, rigidbody = ro, relativeVelocity = vo - vs };
		}

		// To the collider's object, and to its rigidbody's object when that is another one.
		static void Send(Collider self, string message, object arg)
		{
			if (self == null || !self.gameObject.activeInHierarchy) return;
			self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody rb = self.attachedRigidbody;
			if (rb != null && rb.gameObject != self.gameObject && rb.gameObject.activeInHierarchy)
				rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		// Nearest box the ray enters within maxDistance; a box the ray starts inside is not hit, as in the engine.
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
		{
			bool hitTriggers = q == QueryTriggerInteraction.Collide || q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers;
			hit = default;
			bool found = false;
			foreach (Collider c in Live())
			{
				if (c.isTrigger && !hitTriggers || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (!c.bounds.IntersectRay(ray, out float d, out int axis, out bool inside) || inside || d > maxDistance) continue;
				maxDistance = d;
				found = true;
				Vector3 normal = Vector3.zero;
				normal[axis] = ray.direction[axis] > 0f ? -1f : 1f;
				hit = new RaycastHit { point = ray.GetPoint(d), normal = normal, distance = d, collider = c };
			}
			return found;
		}

		// Unordered pairs, compared by reference.
		sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
		{
			public bool Equals((Collider, Collider) p, (Collider, Collider) q)
				=> ReferenceEquals(p.Item1, q.Item1) && ReferenceEquals(p.Item2, q.Item2) || ReferenceEquals(p.Item1, q.Item2) && ReferenceEquals(p.Item2, q.Item1);
			public int GetHashCode((Collider, Collider) p) => RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2);
		}
	}
}
