// Stand-in for the engine's SystemInfo (not the engine): plain values of the machine it runs on.
namespace UnityEngine
{
	public sealed class SystemInfo
	{
		public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }

		/// <summary>Memory in megabytes.</summary>
		public static int systemMemorySize { get { return (int)(System.GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024L * 1024L)); } }
	}
}
