// Stand-in for the engine's Debug (not the engine): log lines go to standard output at once, and to
// the logged hook for tests.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>Called with every line logged (prefix included).</summary>
		public static Action<string> logged;

		public static void Log(object __message) { Write("", __message); }

		public static void LogWarning(object __message) { Write("Warning: ", __message); }

		public static void LogError(object __message) { Write("Error: ", __message); }

		static void Write(string __prefix, object __message)
		{
			string __line = __prefix + (__message == null ? "Null" : __message.ToString());
			Console.Out.WriteLine(__line);
			if (logged != null)
				logged(__line);
		}
	}
}
