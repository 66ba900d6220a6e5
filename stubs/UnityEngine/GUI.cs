// Stand-in for the engine's immediate-mode GUI (not the engine): the calls are taken and nothing is
// drawn; no button is ever clicked.
namespace UnityEngine
{
	public class GUI
	{
		public static Color color = Color.white;

		public static void DrawTexture(Rect __position, Texture __image) { }

		public static bool Button(Rect __position, string __text) { return false; }
	}

	public sealed class GUITexture : Behaviour
	{
	}
}
