/*
 * Reorders the triangle index list of an object's mesh by each triangle's mean vertex coordinate
 * along one axis. Start picks the MeshFilter mesh, or else a copied skinned mesh, and SortMesh
 * rewrites that mesh's triangles in place.
 */
using UnityEngine;
using System.Collections.Generic;

public class PolygonSorter : MonoBehaviour 
{
	public enum Axis { X, Y, Z };

	public Axis sortAxis;
	public bool ascending = true;

	protected void Start()
	{		
		var mesh_filter = GetComponent<MeshFilter>();
		if (mesh_filter != null) {
			// MeshFilter.mesh gives this object its own mesh instance; the skinned renderer below
			// is given its own copy, so the asset that every user shares is left as it is.
			SortMesh(mesh_filter.mesh, sortAxis, ascending);
			return;
		}

		var skinned_mesh_renderer = GetComponent<SkinnedMeshRenderer>();
		if (skinned_mesh_renderer != null) {
			skinned_mesh_renderer.sharedMesh = (Mesh)Instantiate(skinned_mesh_renderer.sharedMesh);
			SortMesh(skinned_mesh_renderer.sharedMesh, sortAxis, ascending);
		}
	}

	public static void SortMesh(Mesh __mesh, Axis __sortAxis, bool __ascending)
	{
		Vector3[] mesh_verts = __mesh.vertices;
		int[] mesh_tris = __mesh.triangles;

		List<Triangle> mesh_polys = new List<Triangle>();
		for (int i = 0; i < mesh_tris.Length; i += 3)
		{
			Triangle tri = new Triangle();

			for (int j = 0; j < 3; j++)
			{
				tri.verts[j] = mesh_tris[i + j];

				switch (__sortAxis)
				{
				// depth sums one coordinate of each corner and is divided by 3 below, so corners
				// at z 0, 3 and 6 give a depth of 3.
				case Axis.X: tri.depth += mesh_verts[tri.verts[j]].x; break;
				case Axis.Y: tri.depth += mesh_verts[tri.verts[j]].y; break;
				case Axis.Z: tri.depth += mesh_verts[tri.verts[j]].z; break;
				}
			}

			tri.depth /= 3.0f;
			mesh_polys.Add(tri);
		}

		// List.Sort is not stable, so triangles with equal depth may come out in any order.
		mesh_polys.Sort(
			(Triangle a, Triangle b) => {
				return a.depth.CompareTo(b.depth);
			}
		);

		if (!__ascending) mesh_polys.Reverse();

		for (int i = 0; i < mesh_polys.Count; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				// Writes the sorted corners back into the same array, keeping the index count and
				// each triangle's winding.
				mesh_tris[(i * 3) + j] = mesh_polys[i].verts[j];
			}
		}

		__mesh.triangles = mesh_tris;
	}

	class Triangle
	{
		public float depth = 0.0f;
		public int[] verts = new int[3];
	}
}
