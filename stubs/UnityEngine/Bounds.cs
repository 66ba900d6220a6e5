// Stand-in for the engine's Bounds (not the engine): an axis-aligned box from its center and size.
namespace UnityEngine
{
	public struct Bounds
	{
		private Vector3 _center;
		private Vector3 _extents;

		public Bounds(Vector3 __center, Vector3 __size) { _center = __center; _extents = __size * 0.5f; }

		public Vector3 center { get { return _center; } set { _center = value; } }
		public Vector3 size { get { return _extents * 2f; } set { _extents = value * 0.5f; } }
		public Vector3 extents { get { return _extents; } set { _extents = value; } }
		public Vector3 min { get { return _center - _extents; } set { SetMinMax(value, max); } }
		public Vector3 max { get { return _center + _extents; } set { SetMinMax(min, value); } }

		public void SetMinMax(Vector3 __min, Vector3 __max)
		{
			_extents = (__max - __min) * 0.5f;
			_center = __min + _extents;
		}

		public void Encapsulate(Vector3 __point)
		{
			Vector3 lo = min, hi = max;
			SetMinMax(new Vector3(System.Math.Min(lo.x, __point.x), System.Math.Min(lo.y, __point.y), System.Math.Min(lo.z, __point.z)),
				new Vector3(System.Math.Max(hi.x, __point.x), System.Math.Max(hi.y, __point.y), System.Math.Max(hi.z, __point.z)));
		}

		public bool Contains(Vector3 __point)
		{
			Vector3 lo = min, hi = max;
			return __point.x >= lo.x && __point.x <= hi.x && __point.y >= lo.y && __point.y <= hi.y && __point.z >= lo.z && __point.z <= hi.z;
		}

		public override string ToString()
		{
			return "Center: " + _center + ", Extents: " + _extents;
		}
	}
}
