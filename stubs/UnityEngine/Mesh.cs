// Stand-in for the engine's Mesh (not the engine): the vertex data only; nothing is drawn. As in the
// engine, the array properties hand out and take copies.
namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		private Vector3[] _vertices = new Vector3[0];
		private Vector2[] _uv = new Vector2[0];
		private Vector3[] _normals = new Vector3[0];
		private Color[] _colors = new Color[0];
		private int[] _triangles = new int[0];

		public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])_uv.Clone(); } set { _uv = (Vector2[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])_normals.Clone(); } set { _normals = (Vector3[])value.Clone(); } }
		public Color[] colors { get { return (Color[])_colors.Clone(); } set { _colors = (Color[])value.Clone(); } }
		/// <summary>Setting the triangles recalculates the bounds, as in the engine.</summary>
		public int[] triangles { get { return (int[])_triangles.Clone(); } set { _triangles = (int[])value.Clone(); RecalculateBounds(); } }

		/// <summary>Local-space box around the vertices, as of the last RecalculateBounds.</summary>
		public Bounds bounds { get; set; }

		public void Clear()
		{
			_vertices = new Vector3[0];
			_uv = new Vector2[0];
			_normals = new Vector3[0];
			_colors = new Color[0];
			_triangles = new int[0];
		}

		public void RecalculateBounds()
		{
			if (_vertices.Length == 0)
			{
				bounds = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}
			Bounds b = new Bounds(_vertices[0], Vector3.zero);
			for (int i = 1; i < _vertices.Length; i++) b.Encapsulate(_vertices[i]);
			bounds = b;
		}

		/// <summary>A copy with its own arrays, as the engine makes for MeshFilter.mesh.</summary>
		internal Mesh Copy()
		{
			Mesh m = new Mesh();
			m.name = name;
			m._vertices = _vertices;
			m._uv = _uv;
			m._normals = _normals;
			m._colors = _colors;
			m._triangles = _triangles;
			m.bounds = bounds;
			return m;
		}
	}
}
