// Stand-in for the Unity engine's Vector2 (UnityEngine).
using System;

namespace UnityEngine
{
	/// <summary>
	/// No == operator here, unlike Unity's Vector2.
	/// </summary>
	public struct Vector2 : IEquatable<Vector2>
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero => new Vector2(0, 0);

		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);

		public bool Equals(Vector2 o) => x == o.x && y == o.y;
		public override bool Equals(object o) => o is Vector2 v && Equals(v);
		public override int GetHashCode() => HashCode.Combine(x, y);
		public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2})");
	}
}
