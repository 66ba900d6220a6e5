// Stand-in for the engine's Screen (not the engine): the resolution that the host sets.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; private set; } = 960;

		public static int height { get; private set; } = 640;

		public static void SetResolution(int __width, int __height, bool __fullscreen)
		{
			width = __width;
			height = __height;
		}
	}
}
