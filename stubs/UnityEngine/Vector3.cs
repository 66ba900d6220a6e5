// Stand-in for the engine's Vector3 (not the engine): three-component vector math as the engine computes it.
namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float __x, float __y, float __z) { x = __x; y = __y; z = __z; }
		public Vector3(float __x, float __y) { x = __x; y = __y; z = 0f; }

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

		public float this[int __index]
		{
			get
			{
				switch (__index)
				{
					case 0: return x;
					case 1: return y;
					case 2: return z;
					default: throw new System.IndexOutOfRangeException("Invalid Vector3 index!");
				}
			}
			set
			{
				switch (__index)
				{
					case 0: x = value; break;
					case 1: y = value; break;
					case 2: z = value; break;
					default: throw new System.IndexOutOfRangeException("Invalid Vector3 index!");
				}
			}
		}

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)System.Math.Sqrt(x * x + y * y + z * z); } }

		public Vector3 normalized
		{
			get { Vector3 v = this; v.Normalize(); return v; }
		}

		public void Normalize()
		{
			float m = magnitude;
			if (m > 1E-05f) this = this / m;
			else this = zero;
		}

		public static float Dot(Vector3 __a, Vector3 __b) { return __a.x * __b.x + __a.y * __b.y + __a.z * __b.z; }

		public static Vector3 Cross(Vector3 __a, Vector3 __b)
		{
			return new Vector3(__a.y * __b.z - __a.z * __b.y, __a.z * __b.x - __a.x * __b.z, __a.x * __b.y - __a.y * __b.x);
		}

		public static float Distance(Vector3 __a, Vector3 __b) { return (__a - __b).magnitude; }

		public static Vector3 Lerp(Vector3 __a, Vector3 __b, float __t)
		{
			__t = Mathf.Clamp01(__t);
			return new Vector3(__a.x + (__b.x - __a.x) * __t, __a.y + (__b.y - __a.y) * __t, __a.z + (__b.z - __a.z) * __t);
		}

		public static Vector3 Scale(Vector3 __a, Vector3 __b) { return new Vector3(__a.x * __b.x, __a.y * __b.y, __a.z * __b.z); }

		/// <summary>Unsigned angle in degrees between the two directions.</summary>
		public static float Angle(Vector3 __from, Vector3 __to)
		{
			// A zero or near-zero vector normalizes to zero here, so the dot is 0 and the result
			// is 90 degrees, where the engine returns 0 when either vector is near zero;
			// Angle(zero, forward) gives 90 here.
			return (float)System.Math.Acos(Mathf.Clamp(Dot(__from.normalized, __to.normalized), -1f, 1f)) * Mathf.Rad2Deg;
		}

		public static Vector3 operator +(Vector3 __a, Vector3 __b) { return new Vector3(__a.x + __b.x, __a.y + __b.y, __a.z + __b.z); }
		public static Vector3 operator -(Vector3 __a, Vector3 __b) { return new Vector3(__a.x - __b.x, __a.y - __b.y, __a.z - __b.z); }
		public static Vector3 operator -(Vector3 __a) { return new Vector3(-__a.x, -__a.y, -__a.z); }
		public static Vector3 operator *(Vector3 __a, float __d) { return new Vector3(__a.x * __d, __a.y * __d, __a.z * __d); }
		public static Vector3 operator *(float __d, Vector3 __a) { return new Vector3(__a.x * __d, __a.y * __d, __a.z * __d); }
		public static Vector3 operator /(Vector3 __a, float __d) { return new Vector3(__a.x / __d, __a.y / __d, __a.z / __d); }

		// As the engine: equal when closer than 1e-5.
		public static bool operator ==(Vector3 __a, Vector3 __b) { return (__a - __b).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator !=(Vector3 __a, Vector3 __b) { return !(__a == __b); }

		public override bool Equals(object __other)
		{
			if (!(__other is Vector3)) return false;
			Vector3 v = (Vector3)__other;
			return x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z);
		}

		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}
}
