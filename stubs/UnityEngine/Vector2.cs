// Stand-in for the engine's Vector2 (not the engine): two-component vector math as the engine computes it.
namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float __x, float __y) { x = __x; y = __y; }

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }
		public static Vector2 one { get { return new Vector2(1f, 1f); } }
		public static Vector2 up { get { return new Vector2(0f, 1f); } }
		public static Vector2 right { get { return new Vector2(1f, 0f); } }

		public float this[int __index]
		{
			get { if (__index == 0) return x; if (__index == 1) return y; throw new System.IndexOutOfRangeException("Invalid Vector2 index!"); }
			set { if (__index == 0) x = value; else if (__index == 1) y = value; else throw new System.IndexOutOfRangeException("Invalid Vector2 index!"); }
		}

		public float sqrMagnitude { get { return x * x + y * y; } }
		public float magnitude { get { return (float)System.Math.Sqrt(x * x + y * y); } }

		public Vector2 normalized
		{
			get { Vector2 v = this; v.Normalize(); return v; }
		}

		public void Normalize()
		{
			float m = magnitude;
			if (m > 1E-05f) this = this / m;
			else this = zero;
		}

		public static float Dot(Vector2 __a, Vector2 __b) { return __a.x * __b.x + __a.y * __b.y; }
		public static float Distance(Vector2 __a, Vector2 __b) { return (__a - __b).magnitude; }

		public static Vector2 Lerp(Vector2 __a, Vector2 __b, float __t)
		{
			__t = Mathf.Clamp01(__t);
			return new Vector2(__a.x + (__b.x - __a.x) * __t, __a.y + (__b.y - __a.y) * __t);
		}

		public static Vector2 Scale(Vector2 __a, Vector2 __b) { return new Vector2(__a.x * __b.x, __a.y * __b.y); }

		/// <summary>Unsigned angle in degrees between the two directions.</summary>
		public static float Angle(Vector2 __from, Vector2 __to)
		{
			// A zero or near-zero vector normalizes to zero here, so the dot is 0 and the result
			// is 90 degrees, where the engine returns 0 when either vector is near zero;
			// Angle(zero, right) gives 90 here.
			return (float)System.Math.Acos(Mathf.Clamp(Dot(__from.normalized, __to.normalized), -1f, 1f)) * Mathf.Rad2Deg;
		}

		public static Vector2 operator +(Vector2 __a, Vector2 __b) { return new Vector2(__a.x + __b.x, __a.y + __b.y); }
		public static Vector2 operator -(Vector2 __a, Vector2 __b) { return new Vector2(__a.x - __b.x, __a.y - __b.y); }
		public static Vector2 operator -(Vector2 __a) { return new Vector2(-__a.x, -__a.y); }
		public static Vector2 operator *(Vector2 __a, float __d) { return new Vector2(__a.x * __d, __a.y * __d); }
		public static Vector2 operator *(float __d, Vector2 __a) { return new Vector2(__a.x * __d, __a.y * __d); }
		public static Vector2 operator /(Vector2 __a, float __d) { return new Vector2(__a.x / __d, __a.y / __d); }

		// As the engine: equal when closer than 1e-5.
		public static bool operator ==(Vector2 __a, Vector2 __b) { return (__a - __b).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator !=(Vector2 __a, Vector2 __b) { return !(__a == __b); }

		public static implicit operator Vector2(Vector3 __v) { return new Vector2(__v.x, __v.y); }
		public static implicit operator Vector3(Vector2 __v) { return new Vector3(__v.x, __v.y, 0f); }

		public override bool Equals(object __other)
		{
			if (!(__other is Vector2)) return false;
			Vector2 v = (Vector2)__other;
			return x.Equals(v.x) && y.Equals(v.y);
		}

		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
		}
	}
}
