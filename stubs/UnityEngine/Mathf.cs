// Stand-in for the engine's Mathf (not the engine): the float helpers the scripts call, with the engine's
// rules (Sign gives 1 for 0, Round rounds halves to even, Lerp clamps t).
namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = 3.14159274f;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Abs(float __f) { return System.Math.Abs(__f); }
		public static int Abs(int __value) { return System.Math.Abs(__value); }
		public static float Max(float __a, float __b) { return __a > __b ? __a : __b; }
		public static int Max(int __a, int __b) { return __a > __b ? __a : __b; }
		public static float Min(float __a, float __b) { return __a < __b ? __a : __b; }
		public static int Min(int __a, int __b) { return __a < __b ? __a : __b; }

		public static float Clamp(float __value, float __min, float __max)
		{
			if (__value < __min) return __min;
			if (__value > __max) return __max;
			return __value;
		}

		public static int Clamp(int __value, int __min, int __max)
		{
			if (__value < __min) return __min;
			if (__value > __max) return __max;
			return __value;
		}

		public static float Clamp01(float __value) { return Clamp(__value, 0f, 1f); }

		public static float Lerp(float __a, float __b, float __t) { return __a + (__b - __a) * Clamp01(__t); }

		public static float InverseLerp(float __a, float __b, float __value)
		{
			if (__a != __b) return Clamp01((__value - __a) / (__b - __a));
			return 0f;
		}

		public static float Sqrt(float __f) { return (float)System.Math.Sqrt(__f); }
		public static float Sign(float __f) { return __f >= 0f ? 1f : -1f; }
		public static float Round(float __f) { return (float)System.Math.Round(__f); }
		public static int RoundToInt(float __f) { return (int)System.Math.Round(__f); }
		public static float Floor(float __f) { return (float)System.Math.Floor(__f); }
		public static float Sin(float __f) { return (float)System.Math.Sin(__f); }

		/// <summary>__t wrapped into [0, __length).</summary>
		public static float Repeat(float __t, float __length) { return Clamp(__t - Floor(__t / __length) * __length, 0f, __length); }
	}
}
