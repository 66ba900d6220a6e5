// Stand-in for the game engine (not the engine itself): the frame loop and the hooks that the host
// (example/ and the tests) drives in place of the engine's player.
namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Game time that each frame adds (Time.deltaTime outside FixedUpdate).</summary>
		public static float frameStep = 1f / 60f;

		/// <summary>
		/// Set by the host. Application.LoadLevel and LoadLevelAdditive call it at the end of the frame
		/// with the level's name; the host creates that level's objects in it. Objects created inside it
		/// get Awake/OnEnable only after it returns, all together.
		/// </summary>
		public static System.Action<string> levelLoader;

		/// <summary>Loads the first level through levelLoader now, as the player does at launch.</summary>
		public static void Boot(string __level) { throw new System.NotImplementedException(); }

		/// <summary>Runs one frame.</summary>
		public static void Frame() { throw new System.NotImplementedException(); }

		/// <summary>Runs frames until at least the given seconds of game time have passed.</summary>
		public static void Run(float __seconds) { throw new System.NotImplementedException(); }

		/// <summary>
		/// Builds an asset: every object created inside __build stays out of the scene (no messages,
		/// not found by Find or FindObjectsOfType, kept across level loads) until Instantiate copies it.
		/// The result goes to Resources.Register.
		/// </summary>
		public static T BuildAsset<T>(System.Func<T> __build) where T : Object { throw new System.NotImplementedException(); }

		/// <summary>
		/// A fresh start for the next run or test: destroys every object, and clears time, input,
		/// PlayerPrefs, registered resources, the level loader and the screen size.
		/// </summary>
		public static void Reset() { throw new System.NotImplementedException(); }
	}
}
