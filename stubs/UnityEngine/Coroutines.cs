// Stand-in for the engine's coroutine yield instructions (not the engine): Engine's frame loop reads
// them to know when a coroutine resumes.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	/// <summary>Resumes the coroutine once that much game time has passed (at the earliest next frame).</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float __seconds) { seconds = __seconds; }
	}

	/// <summary>Resumes the coroutine after the next FixedUpdate step.</summary>
	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	/// <summary>Resumes the coroutine at the end of the frame, after OnGUI.</summary>
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>A running coroutine; yielding it waits until it ends.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal object wait;
		internal int waitFrame, waitFixed;
		internal double waitUntil;
		internal List<Coroutine> waiters = new List<Coroutine>();

		internal Coroutine() { }
	}
}
