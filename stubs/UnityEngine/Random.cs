// Stand-in for the Unity engine's Random: a seedable pseudo-random generator (System.Random underneath).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random generator = new System.Random();

		public static void InitState(int seed)
		{
			generator = new System.Random(seed);
		}

		public static float value => (float)generator.NextDouble();

		public static float Range(float minInclusive, float maxInclusive)
		{
			return minInclusive + (maxInclusive - minInclusive) * value;
		}

		public static int Range(int minInclusive, int maxExclusive)
		{
			if (maxExclusive == minInclusive) return minInclusive;
			if (maxExclusive < minInclusive) return maxExclusive + 1 + generator.Next(minInclusive - maxExclusive);
			return generator.Next(minInclusive, maxExclusive);
		}
	}
}
