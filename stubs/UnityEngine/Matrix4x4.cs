// Stand-in for the engine's Matrix4x4 (not the engine): 4x4 transform matrices, mRC = row R, column C.
namespace UnityEngine
{
	public struct Matrix4x4
	{
		public float m00, m01, m02, m03;
		public float m10, m11, m12, m13;
		public float m20, m21, m22, m23;
		public float m30, m31, m32, m33;

		public static Matrix4x4 identity
		{
			get
			{
				Matrix4x4 m = new Matrix4x4();
				m.m00 = 1f; m.m11 = 1f; m.m22 = 1f; m.m33 = 1f;
				return m;
			}
		}

		/// <summary>Element by row and column.</summary>
		public float this[int __row, int __column]
		{
			get { return this[__row + __column * 4]; }
			set { this[__row + __column * 4] = value; }
		}

		/// <summary>Element by index in column order (row + column * 4), as the engine.</summary>
		public float this[int __index]
		{
			get
			{
				switch (__index)
				{
					case 0: return m00; case 1: return m10; case 2: return m20; case 3: return m30;
					case 4: return m01; case 5: return m11; case 6: return m21; case 7: return m31;
					case 8: return m02; case 9: return m12; case 10: return m22; case 11: return m32;
					case 12: return m03; case 13: return m13; case 14: return m23; case 15: return m33;
					default: throw new System.IndexOutOfRangeException("Invalid matrix index!");
				}
			}
			set
			{
				switch (__index)
				{
					case 0: m00 = value; break; case 1: m10 = value; break; case 2: m20 = value; break; case 3: m30 = value; break;
					case 4: m01 = value; break; case 5: m11 = value; break; case 6: m21 = value; break; case 7: m31 = value; break;
					case 8: m02 = value; break; case 9: m12 = value; break; case 10: m22 = value; break; case 11: m32 = value; break;
					case 12: m03 = value; break; case 13: m13 = value; break; case 14: m23 = value; break; case 15: m33 = value; break;
					default: throw new System.IndexOutOfRangeException("Invalid matrix index!");
				}
			}
		}

		/// <summary>An orthographic projection of the box onto -1..1 on each axis.</summary>
		public static Matrix4x4 Ortho(float __left, float __right, float __bottom, float __top, float __zNear, float __zFar)
		{
			Matrix4x4 m = new Matrix4x4();
			m.m00 = 2f / (__right - __left);
			m.m03 = -(__right + __left) / (__right - __left);
			m.m11 = 2f / (__top - __bottom);
			m.m13 = -(__top + __bottom) / (__top - __bottom);
			m.m22 = -2f / (__zFar - __zNear);
			m.m23 = -(__zFar + __zNear) / (__zFar - __zNear);
			m.m33 = 1f;
			return m;
		}

		/// <summary>Translation, rotation and scale: a point is scaled, then rotated, then moved.</summary>
		public static Matrix4x4 TRS(Vector3 __pos, Quaternion __q, Vector3 __s)
		{
			float x = __q.x, y = __q.y, z = __q.z, w = __q.w;
			Matrix4x4 m = new Matrix4x4();
			m.m00 = (1f - 2f * (y * y + z * z)) * __s.x;
			m.m10 = 2f * (x * y + w * z) * __s.x;
			m.m20 = 2f * (x * z - w * y) * __s.x;
			m.m01 = 2f * (x * y - w * z) * __s.y;
			m.m11 = (1f - 2f * (x * x + z * z)) * __s.y;
			m.m21 = 2f * (y * z + w * x) * __s.y;
			m.m02 = 2f * (x * z + w * y) * __s.z;
			m.m12 = 2f * (y * z - w * x) * __s.z;
			m.m22 = (1f - 2f * (x * x + y * y)) * __s.z;
			m.m03 = __pos.x;
			m.m13 = __pos.y;
			m.m23 = __pos.z;
			m.m33 = 1f;
			return m;
		}

		public static Matrix4x4 operator *(Matrix4x4 __a, Matrix4x4 __b)
		{
			Matrix4x4 r = new Matrix4x4();
			for (int row = 0; row < 4; row++)
			{
				for (int col = 0; col < 4; col++)
				{
					float sum = 0f;
					for (int k = 0; k < 4; k++) sum += __a[row, k] * __b[k, col];
					r[row, col] = sum;
				}
			}
			return r;
		}

		public Vector3 MultiplyPoint(Vector3 __p)
		{
			Vector3 r = MultiplyPoint3x4(__p);
			float w = m30 * __p.x + m31 * __p.y + m32 * __p.z + m33;
			// Divides each component by w, where the engine multiplies by the reciprocal 1 / w, so
			// results can differ from the engine's in the last bit.
			return r / w;
		}

		public Vector3 MultiplyPoint3x4(Vector3 __p)
		{
			return new Vector3(
				m00 * __p.x + m01 * __p.y + m02 * __p.z + m03,
				m10 * __p.x + m11 * __p.y + m12 * __p.z + m13,
				m20 * __p.x + m21 * __p.y + m22 * __p.z + m23);
		}

		public Vector3 MultiplyVector(Vector3 __v)
		{
			return new Vector3(
				m00 * __v.x + m01 * __v.y + m02 * __v.z,
				m10 * __v.x + m11 * __v.y + m12 * __v.z,
				m20 * __v.x + m21 * __v.y + m22 * __v.z);
		}

		/// <summary>The inverse (Gauss-Jordan); all zeros when the matrix has none, as the engine.</summary>
		public Matrix4x4 inverse
		{
			get
			{
				double[,] a = new double[4, 8];
				for (int row = 0; row < 4; row++)
				{
					for (int col = 0; col < 4; col++) a[row, col] = this[row, col];
					a[row, 4 + row] = 1.0;
				}
				for (int col = 0; col < 4; col++)
				{
					int pivot = col;
					for (int row = col + 1; row < 4; row++)
						if (System.Math.Abs(a[row, col]) > System.Math.Abs(a[pivot, col])) pivot = row;
					if (System.Math.Abs(a[pivot, col]) < 1e-12) return new Matrix4x4();
					for (int k = 0; k < 8; k++) { double t = a[col, k]; a[col, k] = a[pivot, k]; a[pivot, k] = t; }
					double d = a[col, col];
					for (int k = 0; k < 8; k++) a[col, k] /= d;
					for (int row = 0; row < 4; row++)
					{
						if (row == col) continue;
						double f = a[row, col];
						if (f == 0.0) continue;
						for (int k = 0; k < 8; k++) a[row, k] -= f * a[col, k];
					}
				}
				Matrix4x4 r = new Matrix4x4();
				for (int row = 0; row < 4; row++)
					for (int col = 0; col < 4; col++) r[row, col] = (float)a[row, 4 + col];
				return r;
			}
		}

		public override string ToString()
		{
			System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.InvariantCulture;
			return string.Format(ci, "{0:F5}\t{1:F5}\t{2:F5}\t{3:F5}\n", m00, m01, m02, m03)
				+ string.Format(ci, "{0:F5}\t{1:F5}\t{2:F5}\t{3:F5}\n", m10, m11, m12, m13)
				+ string.Format(ci, "{0:F5}\t{1:F5}\t{2:F5}\t{3:F5}\n", m20, m21, m22, m23)
				+ string.Format(ci, "{0:F5}\t{1:F5}\t{2:F5}\t{3:F5}\n", m30, m31, m32, m33);
		}
	}
}
