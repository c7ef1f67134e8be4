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
	}
}
