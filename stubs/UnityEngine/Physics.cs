// Stand-in for the engine's Physics (not the engine): only the gravity setting; nothing is simulated.
namespace UnityEngine
{
	public static class Physics
	{
		private static Vector3 _gravity = new Vector3(0f, -9.81f, 0f);

		public static Vector3 gravity { get { return _gravity; } set { _gravity = value; } }
	}
}
