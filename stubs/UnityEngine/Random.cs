// Stand-in for the engine's Random (not the engine): a seeded generator, so that runs repeat; setting
// seed starts the sequence anew.
namespace UnityEngine
{
	public static class Random
	{
		private static int _seed = 0;
		private static System.Random _random = new System.Random(0);

		public static int seed
		{
			get { return _seed; }
			set { _seed = value; _random = new System.Random(value); }
		}

		/// <summary>A number from 0 up to 1.</summary>
		public static float value { get { return (float)_random.NextDouble(); } }

		/// <summary>An int from __min up to, not including, __max (__min when they are equal).</summary>
		public static int Range(int __min, int __max)
		{
			if (__min >= __max) return __min;
			return _random.Next(__min, __max);
		}

		/// <summary>A float in [__min, __max].</summary>
		public static float Range(float __min, float __max) { return __min + (__max - __min) * value; }

		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = _random.NextDouble() * 2.0 * System.Math.PI;
				double radius = System.Math.Sqrt(_random.NextDouble());
				return new Vector2((float)(radius * System.Math.Cos(angle)), (float)(radius * System.Math.Sin(angle)));
			}
		}
	}
}
