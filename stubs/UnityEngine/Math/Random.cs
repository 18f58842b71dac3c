// Stand-in for UnityEngine.Random: one seeded generator; Range(int, int) excludes max, Range(float, float) includes it.
namespace UnityEngine
{
	public sealed class Random
	{
		private static int s_Seed = System.Environment.TickCount;
		private static System.Random s_Generator = new System.Random(s_Seed);

		public static int seed
		{
			get { return s_Seed; }
			set
			{
				s_Seed = value;
				s_Generator = new System.Random(value);
			}
		}

		// In [0, 1], both ends included.
		public static float value
		{
			get { return (float)(s_Generator.Next(0, 0x1000001) / (double)0x1000000); }
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		public static int Range(int min, int max)
		{
			if (min < max)
				return min + s_Generator.Next(max - min);
			if (min > max)
				return min - s_Generator.Next(min - max);
			return min;
		}
	}
}
