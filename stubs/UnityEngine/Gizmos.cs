// Stand-in for the engine's editor Gizmos (not the engine): the settings are kept and nothing is drawn.
namespace UnityEngine
{
	public class Gizmos
	{
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		public static void DrawLine(Vector3 __from, Vector3 __to) { }
	}
}
