// Stand-in for the engine's Material (not the engine): a shader and named properties, kept as data;
// nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private Dictionary<string, Color> _colors = new Dictionary<string, Color>();
		private Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();

		public Shader shader { get; set; }

		public Material(Shader __shader)
		{
			shader = __shader;
		}

		/// <summary>A copy of the source's shader, name and properties.</summary>
		public Material(Material __source)
		{
			shader = __source.shader;
			name = __source.name;
			_colors = new Dictionary<string, Color>(__source._colors);
			_textures = new Dictionary<string, Texture>(__source._textures);
		}

		/// <summary>The "_Color" property.</summary>
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		/// <summary>The "_MainTex" property.</summary>
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetColor(string __propertyName, Color __color) { _colors[__propertyName] = __color; }

		/// <summary>The colour set under that name; (0, 0, 0, 0) for one never set, as the engine gives for a missing property.</summary>
		public Color GetColor(string __propertyName)
		{
			Color c;
			_colors.TryGetValue(__propertyName, out c);
			return c;
		}

		public void SetTexture(string __propertyName, Texture __texture) { _textures[__propertyName] = __texture; }

		public Texture GetTexture(string __propertyName)
		{
			Texture t;
			_textures.TryGetValue(__propertyName, out t);
			return t;
		}
	}
}
