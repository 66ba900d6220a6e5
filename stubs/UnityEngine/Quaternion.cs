// Stand-in for the engine's Quaternion (not the engine): rotations as the engine computes them
// (Euler angles in degrees, applied z, then x, then y).
namespace UnityEngine
{
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float __x, float __y, float __z, float __w) { x = __x; y = __y; z = __z; w = __w; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public static Quaternion AngleAxis(float __angle, Vector3 __axis)
		{
			// A zero axis normalizes to zero here, giving (0, 0, 0, cos(angle / 2)) instead of the
			// identity rotation that the engine returns for a near-zero axis.
			Vector3 n = __axis.normalized;
			double half = __angle * Mathf.Deg2Rad * 0.5;
			float s = (float)System.Math.Sin(half);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)System.Math.Cos(half));
		}

		public static Quaternion Euler(float __x, float __y, float __z)
		{
			return AngleAxis(__y, Vector3.up) * AngleAxis(__x, Vector3.right) * AngleAxis(__z, Vector3.forward);
		}

		public static Quaternion Euler(Vector3 __euler) { return Euler(__euler.x, __euler.y, __euler.z); }

		public static Quaternion Inverse(Quaternion __q)
		{
			float n = __q.x * __q.x + __q.y * __q.y + __q.z * __q.z + __q.w * __q.w;
			return new Quaternion(-__q.x / n, -__q.y / n, -__q.z / n, __q.w / n);
		}

		public static float Dot(Quaternion __a, Quaternion __b) { return __a.x * __b.x + __a.y * __b.y + __a.z * __b.z + __a.w * __b.w; }

		/// <summary>Angles in degrees, each in [0, 360).</summary>
		public Vector3 eulerAngles
		{
			get
			{
				float m01 = 2f * (x * y - w * z);
				float m02 = 2f * (x * z + w * y);
				float m10 = 2f * (x * y + w * z);
				float m11 = 1f - 2f * (x * x + z * z);
				float m12 = 2f * (y * z - w * x);
				float m20 = 2f * (x * z - w * y);
				float m22 = 1f - 2f * (x * x + y * y);
				float m00 = 1f - 2f * (y * y + z * z);
				float sx = Mathf.Clamp(-m12, -1f, 1f);
				float ex = (float)System.Math.Asin(sx);
				float ey, ez;
				if (System.Math.Abs(sx) < 0.9999f)
				{
					ey = (float)System.Math.Atan2(m02, m22);
					ez = (float)System.Math.Atan2(m10, m11);
				}
				else
				{
					ey = (float)System.Math.Atan2(-m20, m00);
					ez = 0f;
				}
				return new Vector3(Mathf.Repeat(ex * Mathf.Rad2Deg, 360f), Mathf.Repeat(ey * Mathf.Rad2Deg, 360f), Mathf.Repeat(ez * Mathf.Rad2Deg, 360f));
			}
		}

		public static Quaternion operator *(Quaternion __a, Quaternion __b)
		{
			return new Quaternion(
				__a.w * __b.x + __a.x * __b.w + __a.y * __b.z - __a.z * __b.y,
				__a.w * __b.y + __a.y * __b.w + __a.z * __b.x - __a.x * __b.z,
				__a.w * __b.z + __a.z * __b.w + __a.x * __b.y - __a.y * __b.x,
				__a.w * __b.w - __a.x * __b.x - __a.y * __b.y - __a.z * __b.z);
		}

		public static Vector3 operator *(Quaternion __q, Vector3 __v)
		{
			// v + 2w(u x v) + 2u x (u x v), u = (x, y, z)
			Vector3 u = new Vector3(__q.x, __q.y, __q.z);
			Vector3 t = Vector3.Cross(u, __v) * 2f;
			return __v + t * __q.w + Vector3.Cross(u, t);
		}

		// As the engine: equal when the rotations match to about 1e-6 of the dot product.
		public static bool operator ==(Quaternion __a, Quaternion __b) { return Dot(__a, __b) > 0.999999f; }
		public static bool operator !=(Quaternion __a, Quaternion __b) { return !(__a == __b); }

		public override bool Equals(object __other)
		{
			if (!(__other is Quaternion)) return false;
			Quaternion q = (Quaternion)__other;
			return x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w);
		}

		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
		}
	}
}
