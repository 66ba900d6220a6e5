// Stand-in for the engine's Color (not the engine): RGBA floats in 0..1 and their arithmetic.
namespace UnityEngine
{
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float __r, float __g, float __b, float __a) { r = __r; g = __g; b = __b; a = __a; }
		public Color(float __r, float __g, float __b) { r = __r; g = __g; b = __b; a = 1f; }

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
		public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }
		public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }

		public static Color Lerp(Color __a, Color __b, float __t)
		{
			__t = Mathf.Clamp01(__t);
			return new Color(__a.r + (__b.r - __a.r) * __t, __a.g + (__b.g - __a.g) * __t, __a.b + (__b.b - __a.b) * __t, __a.a + (__b.a - __a.a) * __t);
		}

		public static Color operator +(Color __a, Color __b) { return new Color(__a.r + __b.r, __a.g + __b.g, __a.b + __b.b, __a.a + __b.a); }
		public static Color operator -(Color __a, Color __b) { return new Color(__a.r - __b.r, __a.g - __b.g, __a.b - __b.b, __a.a - __b.a); }
		public static Color operator *(Color __a, Color __b) { return new Color(__a.r * __b.r, __a.g * __b.g, __a.b * __b.b, __a.a * __b.a); }
		public static Color operator *(Color __a, float __d) { return new Color(__a.r * __d, __a.g * __d, __a.b * __d, __a.a * __d); }
		public static Color operator *(float __d, Color __a) { return new Color(__a.r * __d, __a.g * __d, __a.b * __d, __a.a * __d); }
		public static Color operator /(Color __a, float __d) { return new Color(__a.r / __d, __a.g / __d, __a.b / __d, __a.a / __d); }

		public static bool operator ==(Color __a, Color __b)
		{
			float dr = __a.r - __b.r, dg = __a.g - __b.g, db = __a.b - __b.b, da = __a.a - __b.a;
			return dr * dr + dg * dg + db * db + da * da < 9.99999944E-11f;
		}

		public static bool operator !=(Color __a, Color __b) { return !(__a == __b); }

		public override bool Equals(object __other)
		{
			if (!(__other is Color)) return false;
			Color c = (Color)__other;
			return r.Equals(c.r) && g.Equals(c.g) && b.Equals(c.b) && a.Equals(c.a);
		}

		public override int GetHashCode() { return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1); }

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}
}
