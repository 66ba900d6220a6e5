/*
 * Shows a picture downloaded from pictureURL on a flat quad. Start builds the quad, waits for the
 * request and, on success, puts the texture on the renderer's material and writes the quad corners
 * again from the current width and height. With an empty URL nothing is built or fetched, and a
 * failed request only logs a warning.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof(MeshRenderer))]
[RequireComponent (typeof(MeshFilter))]
public class RemoteImage : MonoBehaviour 
{
	public string pictureURL;
	
	public float defaultWidth = 50.0f;
	public float defaultHeight = 50.0f;
	
	Mesh __mesh;
	/// <summary>
	/// Shared by BuildMesh and Start, which both fill it with the four corners before assigning it
	/// to the mesh.
	/// </summary>
	Vector3[] __vertices = new Vector3[4];
	
	protected IEnumerator Start()
	{
		if(string.IsNullOrEmpty(pictureURL)) yield break;
		
		BuildMesh();
		
		if (!string.IsNullOrEmpty(pictureURL)) 
		{
			WWW __request = new WWW(pictureURL);
			
			yield return __request;
			
			if(string.IsNullOrEmpty(__request.error))
			{	
				Texture2D __tex = __request.texture;
	
				// renderer.material gives this renderer its own material instance, so the texture
				// does not reach other users of the material.
				renderer.material.mainTexture = __tex;
				
				__vertices[0] = new Vector3(0,0,0);
				__vertices[1] = new Vector3(0,defaultHeight,0);
				__vertices[2] = new Vector3(defaultWidth,defaultHeight,0);
				__vertices[3] = new Vector3(defaultWidth,0,0);
				
				__mesh.vertices = __vertices;
				
				__mesh.RecalculateBounds();
			}
			else
			{
				Debug.LogWarning("Failed to load image: " + pictureURL + " Error: " + __request.error);
			}
		}
	}
	
	void BuildMesh()
	{	
		Vector2[] __uv = new Vector2[4];
		Vector3[] __normals = new Vector3[4];
		int[] __triangles = new int[6];
	
		// The quad spans from the local origin to (defaultWidth, defaultHeight), so with the
		// defaults it covers 50 by 50 units above and to the right of the pivot.
		__vertices[0] = new Vector3(0,0,0);
		__vertices[1] = new Vector3(0,defaultHeight,0);
		__vertices[2] = new Vector3(defaultWidth,defaultHeight,0);
		__vertices[3] = new Vector3(defaultWidth,0,0);
		
		__uv[0] = new Vector2(0,0);
		__uv[1] = new Vector2(0,1);
		__uv[2] = new Vector2(1,1);
		__uv[3] = new Vector2(1,0);
		
		__normals[0] = new Vector3(0, 0, -1);
		__normals[1] = new Vector3(0, 0, -1);
		__normals[2] = new Vector3(0, 0, -1);
		__normals[3] = new Vector3(0, 0, -1);
		
		__triangles[0] = 0;
		__triangles[1] = 1;
		__triangles[2] = 2;
		__triangles[3] = 2;
		__triangles[4] = 3;
		__triangles[5] = 0;
		
		__mesh = new Mesh();
		__mesh.vertices = __vertices;
		__mesh.uv = __uv;
		__mesh.normals = __normals;
		__mesh.triangles = __triangles;
		
		gameObject.GetComponent<MeshFilter>().sharedMesh = __mesh;
	}
	
	protected void OnDrawGizmos()
	{
		Gizmos.color = Color.red;	
		// left vertical
		Gizmos.DrawLine(transform.TransformPoint(new Vector3(0,0,0)), transform.TransformPoint(new Vector3(0,defaultHeight,0)));
		// top horizontal
		Gizmos.DrawLine(transform.TransformPoint(new Vector3(defaultWidth,defaultHeight,0)), transform.TransformPoint(new Vector3(0,defaultHeight,0)));
		// bottom horizontal
		Gizmos.DrawLine(transform.TransformPoint(new Vector3(0,0,0)), transform.TransformPoint(new Vector3(defaultWidth,0,0)));
		// right vertical
		Gizmos.DrawLine(transform.TransformPoint(new Vector3(defaultWidth, defaultHeight, 0)), transform.TransformPoint(new Vector3(defaultWidth, 0, 0)));
	}
}
