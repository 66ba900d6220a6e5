/*
 * Keeps a text label centred on its starting local position. The TextMesh is left-aligned and the
 * object is shifted left by half its rendered width, or by the full width when under a low-res
 * SpriteCamera with a ScreenAnchor, then snapped through Support.Snap. It realigns at Start and
 * whenever the text changes.
 */
using UnityEngine;

public class CenteredTextMesh : MonoBehaviour {
	private TextMesh textMesh;
	private Vector3 startPos;
	private SpriteCamera spriteCam;
	private ScreenAnchor screenAnchor;

	protected void Align() {
		float x = textMesh.renderer.bounds.size.x;
		float offsetX = spriteCam != null && spriteCam.isLowRes && screenAnchor != null ? x : x / 2;
		Vector3 pos = startPos - offsetX * Vector3.right;
		pos.x = Support.Snap(pos.x, 2);
		transform.localPosition = pos;
	}

	protected void Awake() {
		textMesh = GetComponent<TextMesh>();
		textMesh.alignment = TextAlignment.Left;
		startPos = transform.localPosition;
	}
	
	protected void Start() {
		spriteCam = Support.GetComponentInParents<SpriteCamera>(gameObject);
		screenAnchor = Support.GetComponentInParents<ScreenAnchor>(gameObject);
		Align();
	}

	public string text {
		get { return textMesh.text; }
		set {
			if (textMesh.text != value) {
				textMesh.text = value;
				Align();
			}
		}
	}
}
