using UnityEngine;

/// <summary>
/// Class containing a lot of common setting up code for this project. Multiple
/// Setup files inherit this to reuse the code.
/// </summary>
public class BaseSetup : MonoBehaviour {
	public Ball leftBall;
	public Ball rightBall;

	/// <summary>
	/// Binds both balls to scene objects by path and name; a missing object throws here.
	/// </summary>
	protected void SetupBalls() {
		leftBall.graphic = GameObject.Find("Balls/Green").transform;
		leftBall.graphic.renderer.enabled = false;
		leftBall.trail = Resources.Load("Prefabs/TrailGreen", typeof(TrailRenderer)) as TrailRenderer;
		leftBall.shadow = GameObject.Find("Balls/GreenShadow").transform;
		leftBall.shadow.renderer.enabled = false;
		// A copy of the sprite material, so the shader change does not touch the shared sprite
		// set.
		Material ballShadow = new Material(leftBall.shadow.GetComponent<SpriteImage>().spriteSet.translucentMaterial);
		ballShadow.shader = Shader.Find("Particles/Alpha Blended");
		ballShadow.name = "BallShadow";
		leftBall.shadow.renderer.material = ballShadow;
		leftBall.history = GameObject.Find("ComboHistoryLeft").GetComponent<ComboHistory>();
		
		rightBall.graphic = GameObject.Find("Balls/Red").transform;
		rightBall.graphic.renderer.enabled = false;
		rightBall.trail = Resources.Load("Prefabs/TrailRed", typeof(TrailRenderer)) as TrailRenderer;
		rightBall.shadow = GameObject.Find("Balls/RedShadow").transform;
		rightBall.shadow.renderer.enabled = false;
		// Both shadows share one material instance, so a change to it shows on both balls.
		rightBall.shadow.renderer.material = ballShadow;
		rightBall.history = GameObject.Find("ComboHistoryRight").GetComponent<ComboHistory>();
	}
	
	/// <summary>
	/// Setup the combo messages. These are the +12 messages that float up from the
	/// combos.
	/// </summary>
	protected void SetupComboMessages() {
		// Collects every combo message in the scene; their order decides which free one
		// ShowMessage picks.
		ComboMessage[] messages = FindObjectsOfType(typeof(ComboMessage)) as ComboMessage[];
		BallManager.Instance.SetComboMessages(messages);
	}

	protected void SetupFailMessages() {
		FailMessage[] messages = FindObjectsOfType(typeof(FailMessage)) as FailMessage[];
		BallManager.Instance.SetFailMessages(messages);
	}
}
