using UnityEngine;

/// <summary>
/// Marks the camera that draws the sprite layer, and tells whether it draws in low resolution.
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
}
