// Stand-in for the engine's Camera (not the engine): an orthographic projection onto Screen's size,
// centred on the camera unless a projection matrix is set; nothing is drawn.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float depth;
		public int cullingMask = -1;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		private bool _customProjection;
		private Matrix4x4 _projection;

		/// <summary>From the camera's space to -1..1 across the screen: the centred view of orthographicSize, or the one set.</summary>
		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (_customProjection)
					return _projection;
				float __halfWidth = orthographicSize * aspect;
				return Matrix4x4.Ortho(-__halfWidth, __halfWidth, -orthographicSize, orthographicSize, -1000f, 1000f);
			}
			set
			{
				_projection = value;
				_customProjection = true;
			}
		}

		/// <summary>The first active, enabled camera tagged "MainCamera", else the first active camera.</summary>
		public static Camera main
		{
			get
			{
				Camera[] __all = (Camera[])FindObjectsOfType(typeof(Camera));
				foreach (Camera __c in __all)
					if (__c.enabled && __c.gameObject.tag == "MainCamera")
						return __c;
				return __all.Length > 0 ? __all[0] : null;
			}
		}

		/// <summary>Screen pixels from the point's place in the camera's space; z is the distance in front.</summary>
		public Vector3 WorldToScreenPoint(Vector3 __position)
		{
			Vector3 __local = transform.InverseTransformPoint(__position);
			Vector3 __view = projectionMatrix.MultiplyPoint(__local);
			return new Vector3(
				(__view.x + 1f) / 2f * Screen.width,
				(__view.y + 1f) / 2f * Screen.height,
				__local.z);
		}
	}
}
