using UnityEngine;

/// <summary>
/// What this build runs on, and the sprite layer's virtual resolution.
/// </summary>
public static class PlayerInfo
{
	/// <summary>
	/// The player type: Default in the editor, Android on Android, the device class on iPhone players
	/// (by the long side of the screen), HiRes for other players with a long side over 1024.
	/// </summary>
	public static PlayerType playerType
	{
		get
		{
			if (Application.isEditor)
				return PlayerType.Default;

			int longSide = Mathf.Max(Screen.width, Screen.height);
			switch (Application.platform)
			{
			case RuntimePlatform.Android:
				return PlayerType.Android;

			case RuntimePlatform.IPhonePlayer:
				// 1024x768-class screens are iPads, 960x640 is a retina iPhone, the rest 480x320.
				if (longSide >= 1024)
					return PlayerType.iPad;
				if (longSide >= 960)
					return PlayerType.iPhoneRetina;
				return PlayerType.iPhone;
			}

			return longSide > 1024 ? PlayerType.HiRes : PlayerType.Default;
		}
	}

	/// <summary>
	/// Turns screen pixels into the sprite layer's virtual pixels.
	/// </summary>
	public static void screenToVirtual(ref int __width, ref int __height)
	{
		// Virtual pixels are screen pixels on every player; low-res players' doubling is applied by
		// the SpriteCamera.isLowRes users (ScrollingContainer, BitmapText, ScreenAnchor), not here.
	}
}
