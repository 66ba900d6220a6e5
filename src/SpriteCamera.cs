using UnityEngine;

/// <summary>
/// The camera that draws the sprite layer: its view is the screen in virtual pixels with the origin
/// at the bottom left corner (doubled on a low-res player), and it tells whether it draws in low
/// resolution.
/// </summary>
[RequireComponent(typeof(Camera))]
public class SpriteCamera : MonoBehaviour
{
	/// <summary>
	/// Bit mask indexed by PlayerInfo.playerType, as SpriteSet.lowResPlayers; a set bit makes the
	/// camera low-res on that player.
	/// </summary>
	public int lowResPlayers;

	public bool isLowRes
	{
		// The same mask test as SpriteSet.isLowResMode.
		get { return (lowResPlayers & (1 << (int)PlayerInfo.playerType)) != 0; }
	}

	protected void Awake()
	{
		int width = Screen.width, height = Screen.height;
		PlayerInfo.screenToVirtual(ref width, ref height);
		if (isLowRes)
		{
			width *= 2;
			height *= 2;
		}
		GetComponent<Camera>().projectionMatrix = Matrix4x4.Ortho(0, width, 0, height, -1000, 1000);
	}
}
