// Stand-in for the engine's Shader (not the engine): a name only; nothing is drawn.
namespace UnityEngine
{
	public sealed class Shader : Object
	{
		/// <summary>A shader of that name.</summary>
		public static Shader Find(string __name)
		{
			Shader s = new Shader();
			s.name = __name;
			return s;
		}
	}
}
