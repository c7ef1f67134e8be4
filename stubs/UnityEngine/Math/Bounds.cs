// Stand-in for the Unity engine's Bounds, Ray, Rect and LayerMask (UnityEngine).
using System;

namespace UnityEngine
{
	// Axis-aligned box.
	public struct Bounds
	{
		public Vector3 center, extents;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

		public Vector3 min => center - extents;
		public Vector3 max => center + extents;

		public void SetMinMax(Vector3 min, Vector3 max) { extents = (max - min) * 0.5f; center = min + extents; }
		public void Encapsulate(Vector3 p) => SetMinMax(Vector3.Min(min, p), Vector3.Max(max, p));

		// Touching counts as intersecting.
		public bool Intersects(Bounds b)
		{
			Vector3 lo = min, hi = max, blo = b.min, bhi = b.max;
			return lo.x <= bhi.x && hi.x >= blo.x && lo.y <= bhi.y && hi.y >= blo.y && lo.z <= bhi.z && hi.z >= blo.z;
		}

		// Slab test; distance 0 when the ray starts inside; axis is the entry face's axis (-1 when inside).
		internal bool IntersectRay(Ray ray, out float distance, out int axis, out bool inside)
		{
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			Vector3 lo = min, hi = max, o = ray.origin, d = ray.direction;
			distance = 0f; axis = -1; inside = false;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-12f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > tMin) { tMin = t1; axis = i; }
				if (t2 < tMax) tMax = t2;
				if (tMin > tMax) return false;
			}
			if (tMax < 0f) return false;
			inside = tMin < 0f;
			if (inside) axis = -1;
			distance = Math.Max(tMin, 0f);
			return true;
		}

		public override string ToString() => $"Center: {center}, Extents: {extents}";
	}

	public struct Ray
	{
		Vector3 m_Origin, m_Direction;

		public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }

		public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
		public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
		public Vector3 GetPoint(float distance) => m_Origin + m_Direction * distance;
		public override string ToString() => $"Origin: {m_Origin}, Dir: {m_Direction}";
	}

	/// <summary>
	/// Rect has no fields or members in this stub, unlike Unity's, which holds a position and a
	/// size.
	/// </summary>
	public struct Rect { }

	// A bit per layer (GameObject.layer 0..31).
	[Serializable]
	public struct LayerMask { }
}
