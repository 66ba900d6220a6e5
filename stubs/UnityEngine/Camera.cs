// Stand-in for the engine's Camera (not the engine): an orthographic projection onto Screen's size;
// nothing is drawn.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float depth;
		public int cullingMask = -1;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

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
			return new Vector3(
				(__local.x / (orthographicSize * aspect) + 1f) / 2f * Screen.width,
				(__local.y / orthographicSize + 1f) / 2f * Screen.height,
				__local.z);
		}
	}
}
