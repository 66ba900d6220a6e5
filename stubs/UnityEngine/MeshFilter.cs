// Stand-in for the engine's MeshFilter (not the engine): which mesh an object has; nothing is drawn.
namespace UnityEngine
{
	public sealed class MeshFilter : Component
	{
		private Mesh _mesh;
		private bool _meshIsOwn;

		/// <summary>The mesh, shared with whoever else uses it.</summary>
		public Mesh sharedMesh
		{
			get { return _mesh; }
			set { _mesh = value; _meshIsOwn = false; }
		}

		/// <summary>
		/// This filter's own mesh: on first use, a copy of the shared one (or a new empty mesh) that
		/// replaces it, as the engine does. A mesh set here is used as it is.
		/// </summary>
		public Mesh mesh
		{
			get
			{
				if (!_meshIsOwn)
				{
					_mesh = _mesh == null ? new Mesh() : _mesh.Copy();
					_meshIsOwn = true;
				}
				return _mesh;
			}
			set { _mesh = value; _meshIsOwn = true; }
		}
	}
}
