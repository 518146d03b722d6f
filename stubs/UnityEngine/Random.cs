// Stand-in for UnityEngine.Random (Unity 4.6): a seedable generator; Range(int,int) excludes max, Range(float,float) includes it.
namespace UnityEngine
{
	public static class Random
	{
		static int currentSeed = System.Environment.TickCount;
		static System.Random rng = new System.Random(currentSeed);
		public static int seed { get { return currentSeed; } set { currentSeed = value; rng = new System.Random(value); } }
		public static float value { get { return (float)(rng.Next(0, 16777217) / 16777216.0); } }
		public static int Range(int min, int max) { return min < max ? rng.Next(min, max) : min > max ? rng.Next(max + 1, min + 1) : min; }
		public static float Range(float min, float max) { return min + (max - min) * value; }
	}
}
