/*
 * Places this transform at a weighted blend of two anchor positions, updating only the enabled
 * axes, each passed through Support.Snap.
 */
using UnityEngine;

public class FlexibleAnchor : MonoBehaviour 
{
	public Transform anchor1;
	public Transform anchor2;
	
	public float weight = 0.5f;

    public bool updateX = true;
    public bool updateY = true;

	public void UpdatePosition()
	{
		if (anchor1 == null || anchor2 == null)
		{
			return;
		}

        transform.hideFlags = HideFlags.DontSave;
		// With weight 0.25 and anchors at x 0 and 100, the position is x 25.
		Vector3 position = anchor1.position * (1f - weight) + anchor2.position * weight;
		Vector3 myPosition = transform.position;
        if (updateX) { myPosition.x = Support.Snap(position.x, 1f); }
        if (updateY) { myPosition.y = Support.Snap(position.y, 1f); }
		transform.position = myPosition;
		transform.hideFlags = HideFlags.None;
	}
}
