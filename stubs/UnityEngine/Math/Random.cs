// Part of the Unity engine stand-in (UnityEngine.Random): a seeded System.Random.
namespace UnityEngine
{
	public static class Random
	{
		static int s_Seed = System.Environment.TickCount;
		static System.Random s_Rand = new System.Random(s_Seed);

		public static int seed
		{
			get { return s_Seed; }
			set { s_Seed = value; s_Rand = new System.Random(value); }
		}

		// In [0, 1], both ends included.
		public static float value { get { return (float)(s_Rand.Next(0, 16777217) / 16777216.0); } }

		// max excluded; min returned when max <= min.
		public static int Range(int min, int max) { return max <= min ? min : s_Rand.Next(min, max); }
		// max included.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		public static Vector3 onUnitSphere
		{
			get
			{
				float z = Range(-1f, 1f), a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(1f - z * z);
				return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z);
			}
		}
		public static Vector3 insideUnitSphere { get { return onUnitSphere * Mathf.Pow(value, 1f / 3f); } }
		public static Vector2 insideUnitCircle
		{
			get
			{
				float a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(value);
				return new Vector2(r * Mathf.Cos(a), r * Mathf.Sin(a));
			}
		}
	}
}
