// Stand-in for the engine's Texture and Texture2D (not the engine): size and pixels kept as data;
// nothing is drawn.
namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		private Color[] _pixels;

		public Texture2D(int __width, int __height)
		{
			width = __width;
			height = __height;
			_pixels = new Color[__width * __height];
		}

		public void SetPixel(int __x, int __y, Color __color) { _pixels[__y * width + __x] = __color; }

		public Color GetPixel(int __x, int __y) { return _pixels[__y * width + __x]; }

		/// <summary>Uploads the pixels in the engine; here it does nothing.</summary>
		public void Apply() { }
	}
}
