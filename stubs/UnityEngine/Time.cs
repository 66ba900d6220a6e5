// Stand-in for the engine's Time (not the engine): simulated time, advanced by Engine.frameStep each
// frame, so a run repeats exactly.
namespace UnityEngine
{
	public static class Time
	{
		/// <summary>Game time at the start of this frame (the fixed time during FixedUpdate).</summary>
		public static float time { get { return (float)(Engine._inFixed ? Engine._fixedTime : Engine._time); } }

		public static float deltaTime { get { return Engine._inFixed ? fixedDeltaTime : Engine._deltaTime; } }

		/// <summary>The time of the last fixed step.</summary>
		public static float fixedTime { get { return (float)Engine._fixedTime; } }

		public static float fixedDeltaTime { get { return Engine.fixedStep; } }

		public static float timeSinceLevelLoad { get { return (float)(Engine._time - Engine._levelLoadTime); } }
	}
}
