/*
 * Draws a column of recent combo steps as one mesh. Each Push adds a full-size background row at
 * the top, swaps the previous top row to its "Small" sprite, and recycles the oldest row once
 * length rows exist. Every row owns two quads, a background and an optional overlay, so the mesh
 * holds length * 2 quads. LateUpdate rewrites positions, UVs and colours each frame, sliding lower
 * rows toward their targets and fading them with depth; Push hides the top background through
 * hideTop until a caller clears it.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class ComboHistory : MonoBehaviour {
	private class Quad {
		public Vector2 position;
		public Vector2 targetPosition;
		public SpriteSet.Sprite background;
		public SpriteSet.Sprite overlay;
		public bool overlayMirrored;
	}

	public SpriteSet spriteSet;
	
	private LinkedList<Quad> quads = new LinkedList<Quad>();
	
	private Mesh mesh;
	private Vector3[] vertices;
	private Vector2[] uvs;
	private Color[] colors;

	public int length = 5;

	public float scrollSpeed = 8;
	public float rowSpacing = 5;
	public bool hideTop;
	public Color baseColor = Color.red;
	public float shakeTop;
	public string backgroundID = "BlueBackground";
	
	protected void Start() {
		baseColor.a = 1;
		
		mesh = new Mesh();
		
		// Four vertices per quad and two quads per row; with length 5 that is 40 vertices and 60
		// indices.
		int vertexCount = length * 4 * 2;
		
		vertices = new Vector3[vertexCount];

		uvs = new Vector2[vertexCount];
		
		colors = new Color[vertexCount];

		int[] indices = new int[length * 6 * 2];
		
		// Each quad becomes two triangles, (0,1,2) and (2,3,0).
		for (int i = 0, e = length * 2; i < e; i++) {
			indices[i * 6 + 0] = i * 4 + 0;
			indices[i * 6 + 1] = i * 4 + 1;
			indices[i * 6 + 2] = i * 4 + 2;
			indices[i * 6 + 3] = i * 4 + 2;
			indices[i * 6 + 4] = i * 4 + 3;
			indices[i * 6 + 5] = i * 4 + 0;
		}
		
		for (int i = 0; i < vertexCount; i++)
			colors[i] = baseColor;

		mesh.vertices = vertices;
		mesh.uv = uvs;
		mesh.colors = colors;
		mesh.triangles = indices;
		
		GetComponent<MeshFilter>().mesh = mesh;
		
		// The material is copied so the shader change does not alter the sprite set's shared
		// material.
		Material material = new Material(spriteSet.translucentMaterial);
		material.shader = Shader.Find("Particles/Alpha Blended");
		GetComponent<MeshRenderer>().material = material;
		
		// Starts with one row so SetOverlay and later Pushes always find a top row.
		Push();
	}
	
	protected void LateUpdate() {
		UpdateMesh();
	}

	private void UpdateMesh() {
		// Rows stack downward from 0: each row's target y is the running top minus its background
		// height, and rowSpacing is then subtracted before the next row.
		float curTop = 0;
		int i = 0;
		int row = 0;
		foreach (Quad quad in quads) {
			SpriteSet.Sprite sprite = quad.background;
			
			curTop -= sprite.sourcePixelSize.y;
			quad.targetPosition.y = curTop;
			
			// Fades with depth; with length 5, row 0 is fully opaque, row 1 is 0.8 and row 4 is
			// 0.2.
			float alpha = 1 - Mathf.Clamp01((float) row / length);
			
			// The top row snaps into place; the others move a fraction deltaTime * scrollSpeed of
			// the remaining gap, about 0.13 per frame at 60 fps with the default 8.
			if (row == 0)
				quad.position = quad.targetPosition;
			else
				quad.position = Vector2.Lerp(quad.position, quad.targetPosition, Time.deltaTime * scrollSpeed);
			
			
			if (row == 0 && hideTop) {
				vertices[i + 0] = Vector3.zero;
				vertices[i + 1] = Vector3.zero;
				vertices[i + 2] = Vector3.zero;
				vertices[i + 3] = Vector3.zero;
			} else {
				Vector2 pos = quad.position;
				
				// Only a top row without an overlay shakes, and only by shakeTop.
				if (row == 0 && quad.overlay == null)
					pos += Random.insideUnitCircle * shakeTop;
				
				vertices[i + 0] = new Vector3(pos.x + sprite.padding.x                            , pos.y + sprite.padding.y                             , 0);
				vertices[i + 1] = new Vector3(pos.x + sprite.padding.x                            , pos.y + sprite.padding.y + sprite.pixelSize.y    , 0);
				vertices[i + 2] = new Vector3(pos.x + sprite.padding.x + sprite.pixelSize.x   , pos.y + sprite.padding.y + sprite.pixelSize.y    , 0);
				vertices[i + 3] = new Vector3(pos.x + sprite.padding.x + sprite.pixelSize.x   , pos.y + sprite.padding.y                             , 0);
	
				uvs[i + 0] = new Vector2(sprite.source.x                                         , sprite.source.y                    );
				uvs[i + 1] = new Vector2(sprite.source.x                                         , sprite.source.y + sprite.source.height);
				uvs[i + 2] = new Vector2(sprite.source.x + sprite.source.width, sprite.source.y + sprite.source.height);
				uvs[i + 3] = new Vector2(sprite.source.x + sprite.source.width, sprite.source.y                    );
				
				// The top row is drawn white, and older rows are tinted baseColor.
				Color color = row == 0 ? Color.white : baseColor;
				color.a = alpha;

				colors[i + 0] = color;
				colors[i + 1] = color;
				colors[i + 2] = color;
				colors[i + 3] = color;
			}

			i += 4;
			
			sprite = quad.overlay;
			
			// A row without an overlay collapses its second quad to zero size, so nothing is drawn
			// for it.
			if (sprite == null) {
				vertices[i + 0] = Vector3.zero;
				vertices[i + 1] = Vector3.zero;
				vertices[i + 2] = Vector3.zero;
				vertices[i + 3] = Vector3.zero;
			} else {
				vertices[i + 0] = new Vector3(quad.position.x + sprite.padding.x                          , quad.position.y + sprite.padding.y                             , 0);
				vertices[i + 1] = new Vector3(quad.position.x + sprite.padding.x                          , quad.position.y + sprite.padding.y + sprite.pixelSize.y    , 0);
				vertices[i + 2] = new Vector3(quad.position.x + sprite.padding.x + sprite.pixelSize.x , quad.position.y + sprite.padding.y + sprite.pixelSize.y    , 0);
				vertices[i + 3] = new Vector3(quad.position.x + sprite.padding.x + sprite.pixelSize.x , quad.position.y + sprite.padding.y                             , 0);
				
				// Mirroring swaps the left and right u coordinates, flipping the overlay
				// horizontally.
				if (quad.overlayMirrored) {
					uvs[i + 0] = new Vector2(sprite.source.x + sprite.source.width                   , sprite.source.y                    );
					uvs[i + 1] = new Vector2(sprite.source.x + sprite.source.width                   , sprite.source.y + sprite.source.height);
					uvs[i + 2] = new Vector2(sprite.source.x                   , sprite.source.y + sprite.source.height);
					uvs[i + 3] = new Vector2(sprite.source.x                   , sprite.source.y                    );
				} else {
					uvs[i + 0] = new Vector2(sprite.source.x                                         , sprite.source.y                    );
					uvs[i + 1] = new Vector2(sprite.source.x                                         , sprite.source.y + sprite.source.height);
					uvs[i + 2] = new Vector2(sprite.source.x + sprite.source.width, sprite.source.y + sprite.source.height);
					uvs[i + 3] = new Vector2(sprite.source.x + sprite.source.width, sprite.source.y                    );
				}
				
				Color color = new Color(1, 1, 1, alpha);

				colors[i + 0] = color;
				colors[i + 1] = color;
				colors[i + 2] = color;
				colors[i + 3] = color;
			}
			
			i += 4;
			
			curTop -= rowSpacing;
			
			row++;
		}
		
		mesh.vertices = vertices;
		mesh.uv = uvs;
		mesh.colors = colors;
	}

	/// <summary>
	/// The old top row takes the "Small" variant of its sprite ids, is centred by half its source
	/// width, and sits one height below the origin; it is placed at its target so it does not slide
	/// from its old spot.
	/// </summary>
	public void Push() {
		Quad quad;

		if (quads.Count > 0) {
			Quad first = quads.First.Value;
			first.background = spriteSet.FindByID(first.background.id + "Small");
			first.position = new Vector2(-Mathf.Round(first.background.sourcePixelSize.x / 2), -first.background.sourcePixelSize.y);
			first.targetPosition = first.position;
			if (first.overlay != null)
				first.overlay = spriteSet.FindByID(first.overlay.id + "Small");
		}

		// New rows are created until length is reached; after that the oldest row moves to the
		// front, so the list never exceeds length.
		if (quads.Count < length) {
			quad = new Quad();
			quads.AddFirst(quad);
		} else {
			quad = quads.Last.Value;
			quads.RemoveLast();
			quads.AddFirst(quad);
		}

		quad.background = spriteSet.FindByID(backgroundID);
		quad.overlay = null;
		// Only x is meaningful here; UpdateMesh rewrites y each frame and snaps the top row to its
		// target.
		quad.targetPosition = new Vector2(-Mathf.Round(quad.background.sourcePixelSize.x / 2), 0);
		hideTop = true;
	}

	/// <summary>
	/// Changes only the newest row; without rows it does nothing.
	/// </summary>
	public void SetOverlay(string __id) {
		if (quads.Count == 0)
			return;
		
		Quad quad = quads.First.Value;
		quad.overlayMirrored = false;
		quad.overlay = spriteSet.FindByID(__id);
	}

	public void SetOverlayMirrored(string __id) {
		if (quads.Count == 0)
			return;
		
		Quad quad = quads.First.Value;
		quad.overlayMirrored = true;
		quad.overlay = spriteSet.FindByID(__id);
	}
	
	/// <summary>
	/// Zeroing the vertices hides everything until the next Push adds a row; the arrays stay null
	/// before Start, hence the check.
	/// </summary>
	public void Clear() {
		quads.Clear();
		if (vertices != null)
			for (int i = 0; i < vertices.Length; i++)
				vertices[i] = Vector3.zero;
	}
}
