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
	/// Places the anchor in its parent, the sprite camera, whose view has the screen's bottom left
	/// corner at its origin: in virtual pixels, doubled under a low-res sprite camera, whose view is.
	/// </summary>
	private void UpdatePosition()
	{
		int width = Screen.width, height = Screen.height;
		PlayerInfo.screenToVirtual(ref width, ref height);

		SpriteCamera spriteCamera = Support.GetComponentInParents<SpriteCamera>(gameObject);
		float scale = spriteCamera != null && spriteCamera.isLowRes ? 2f : 1f;

		Vector3 pos = transform.localPosition;
		pos.x = anchor.x * width * scale;
		pos.y = anchor.y * height * scale;
		transform.localPosition = pos;
	}
}
