// Stand-in for the engine's TextMesh (not the engine): the text and its alignment kept as data; nothing
// is drawn.
namespace UnityEngine
{
	public sealed class TextMesh : Component
	{
		public string text = "";
		public TextAlignment alignment = TextAlignment.Left;
	}
}
