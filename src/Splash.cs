/*
 * On start, fades the screen, loads Splash_v2b with tutorial off, then fades back.
 */
using UnityEngine;

public class Splash : MonoBehaviour
{
	void Start()
	{
		ScreenFade.Instance.FadeIn(() => {
			GameSetup.tutorial = false;
			Application.LoadLevel("Splash_v2b");
			ScreenFade.Instance.FadeOut(null);
		}, true, false);
	}
}
