using UnityEngine;

/// <summary>
/// Keeps its children at a point of the screen: a group of the GUI (a corner, the bottom centre).
/// </summary>
public class ScreenAnchor : MonoBehaviour
{
	/// <summary>
	/// The point as fractions of the screen: (0, 0) is the bottom left corner, (1, 1) the top right.
	/// </summary>
	public Vector2 anchor = Vector2.zero;

	protected void Start()
	{
		UpdatePosition();
	}

	protected void Update()
	{
		UpdatePosition();
	}

	/// <summary>
	/// Places the anchor in its parent, the sprite camera: in virtual pixels from the screen's centre,
	/// where an orthographic camera's view is centred.
	/// </summary>
	private void UpdatePosition()
	{
		int width = Screen.width, height = Screen.height;
		PlayerInfo.screenToVirtual(ref width, ref height);

		Vector3 pos = transform.localPosition;
		pos.x = (anchor.x - 0.5f) * width;
		pos.y = (anchor.y - 0.5f) * height;
		transform.localPosition = pos;

		// Under a low-res sprite camera the children keep their full-res layout at half size, which
		// is what BitmapText's doubled mesh scale, CenteredTextMesh's full-width shift and
		// ScrollingContainer's doubled area height expect of an anchor.
		SpriteCamera spriteCamera = Support.GetComponentInParents<SpriteCamera>(gameObject);
		float scale = spriteCamera != null && spriteCamera.isLowRes ? 0.5f : 1f;
		transform.localScale = new Vector3(scale, scale, transform.localScale.z);
	}
}
