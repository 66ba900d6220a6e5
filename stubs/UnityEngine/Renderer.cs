// Stand-in for the engine's renderers (not the engine): an enabled flag, materials and bounds kept as
// data; nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		private bool _enabled = true;
		private Material _material;
		private bool _materialIsOwn;

		public bool enabled { get { return _enabled; } set { _enabled = value; } }

		/// <summary>The material, shared with whoever else uses it.</summary>
		public Material sharedMaterial
		{
			get { return _material; }
			set { _material = value; _materialIsOwn = false; }
		}

		/// <summary>
		/// This renderer's own material: on first use, a copy of the shared one that replaces it, as the
		/// engine does. A material set here is used as it is.
		/// </summary>
		public Material material
		{
			get
			{
				if (!_materialIsOwn && _material != null)
				{
					_material = new Material(_material);
					_materialIsOwn = true;
				}
				return _material;
			}
			set { _material = value; _materialIsOwn = true; }
		}

		/// <summary>World-space box: zero size at the object's position (a MeshRenderer encloses its mesh).</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class MeshRenderer : Renderer
	{
		/// <summary>The 8 corners of the MeshFilter's mesh bounds through the transform, enclosed.</summary>
		public override Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				if (filter == null || filter.sharedMesh == null) return base.bounds;
				Bounds local = filter.sharedMesh.bounds;
				Vector3 lo = local.min, hi = local.max;
				Bounds world = new Bounds(transform.TransformPoint(lo), Vector3.zero);
				for (int i = 1; i < 8; i++)
				{
					Vector3 corner = new Vector3((i & 1) != 0 ? hi.x : lo.x, (i & 2) != 0 ? hi.y : lo.y, (i & 4) != 0 ? hi.z : lo.z);
					world.Encapsulate(transform.TransformPoint(corner));
				}
				return world;
			}
		}
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
	}

	public class TrailRenderer : Renderer
	{
		public float startWidth = 1f;
		public float endWidth = 1f;
		public float time = 5f;
	}
}
