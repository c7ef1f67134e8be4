// Stand-in for the Unity engine's colliders (UnityEngine): Collider, BoxCollider and CharacterController as boxes in world space.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		// The rigidbody on this object or the nearest parent.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		// The shape as a box in local space; a plain Collider is a unit box.
		internal virtual void LocalBox(out Vector3 center, out Vector3 size) { center = Vector3.zero; size = Vector3.one; }

		// World axis-aligned box around the transformed local box.
		public Bounds bounds
		{
			get
			{
				Vector3 c, s;
				LocalBox(out c, out s);
				Vector3 e = s * 0.5f;
				Bounds b = new Bounds(transform.TransformPoint(c - e), Vector3.zero);
				for (int i = 1; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(c + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
				return b;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; }
	}

	// A capsule standing on Y, seen as its box.
	public class CharacterController : Collider
	{
		public float height { get; set; } = 2f;
		public float radius { get; set; } = 0.5f;
		public Vector3 center { get; set; }

		internal override void LocalBox(out Vector3 c, out Vector3 s)
		{
			c = center;
			s = new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f);
		}
	}
}
