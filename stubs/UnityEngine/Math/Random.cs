// Stand-in for the Unity engine's Random (UnityEngine): one seeded generator; InitState makes a run repeatable.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		public static void InitState(int seed) { rng = new System.Random(seed); }

		// 0..1, both ends included.
		public static float value => (float)(rng.Next() / (double)(int.MaxValue - 1));

		// max excluded; min when the range is empty.
		public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;

		// max included.
		public static float Range(float min, float max) => min + (max - min) * value;

		public static Vector3 onUnitSphere
		{
			get
			{
				Vector3 v;
				do v = insideUnitSphere; while (v.sqrMagnitude < 1e-6f);
				return v.normalized;
			}
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f);
				return v;
			}
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				Vector2 v;
				do v = new Vector2(Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f);
				return v;
			}
		}
	}
}
