/*
 * Runs a two-text splash: a caller moves _step through 1–4 with SetStep, and Update fades _txt1 in
 * and out and then _txt2 in and out by changing the alpha of the material's _TintColor. Any key
 * press calls End, which loads the main menu behind a screen fade.
 */
using UnityEngine;
using System.Collections;

public class Splash_v2 : MonoBehaviour
{
	public Camera cam;
	public SpriteImage _txt1;
	public SpriteImage _txt2;
	
	int _step = -1;
	float _alpha = 0f;
	
	GUITexture _currentTxt;
	Color _txtColor;
	
	protected void Start()
	{
		// Both sprites get a new material using the alpha-blended particle shader, and both start
		// with tint alpha 0, fully transparent.
		Material mat = new Material(_txt1.spriteSet.translucentMaterial);
		mat.shader = Shader.Find("Particles/Alpha Blended");
		mat.name = "AlphaMaterial";
		_txt1.renderer.material = mat;
		_txt2.renderer.material = mat;
		
		Color c = _txt1.renderer.material.GetColor("_TintColor");
		c.a = 0f;
		_txt1.renderer.material.SetColor("_TintColor", c);
		_txt2.renderer.material.SetColor("_TintColor", c);
	}
	
	public void End()
	{
		// Disabling stops Update, so a held key can't call End again on each later frame.
		enabled = false;
		ScreenFade.Instance.FadeIn(() => {
			GameSetup.tutorial = false;
			Application.LoadLevel("MainMenu");
			ScreenFade.Instance.FadeOut(null);
		}, true, true);
		
		
	}
	
	public void ShakeCamera(float __strength)
	{
		// Shakes in x and y by the given strength for one second.
		iTween.ShakePosition(
			cam.gameObject,
			new Vector3(1f, 1f, 0f) * __strength,
			1f);
	}
	
	public void SetStep(int __step)
	{
		_step = __step;
	}
	
	void Update()
	{
		if (Input.anyKey)
		{
			End();
		}
		
		// _alpha carries over between steps, so each fade starts where the last one stopped.
		if (_step == 1)
		{
			if (_alpha < 1f)
			{
				// At 0.5 per second the first fade-in takes about two seconds; the other steps run
				// at 1 per second, about one second. Alpha can overshoot slightly, for example
				// 0.99 + 0.02.
				_alpha += Time.deltaTime * 0.5f;
				Color c = _txt1.renderer.material.GetColor("_TintColor");
				c.a = _alpha;
				_txt1.renderer.material.SetColor("_TintColor", c);
			}
		}
		else if (_step == 2)
		{
			if (_alpha > 0f)
			{
				_alpha -= Time.deltaTime * 1f;
				Color c = _txt1.renderer.material.GetColor("_TintColor");
				c.a = _alpha;
				_txt1.renderer.material.SetColor("_TintColor", c);
			}
		}
		else if (_step == 3)
		{
			if (_alpha < 1f)
			{
				_alpha += Time.deltaTime * 1f;
				Color c = _txt2.renderer.material.GetColor("_TintColor");
				c.a = _alpha;
				_txt2.renderer.material.SetColor("_TintColor", c);
			}
		}
		else if (_step == 4)
		{
			if (_alpha > 0f)
			{
				_alpha -= Time.deltaTime * 1f;
				Color c = _txt2.renderer.material.GetColor("_TintColor");
				c.a = _alpha;
				_txt2.renderer.material.SetColor("_TintColor", c);
			}
		}
		
	}
	
	IEnumerator WaitAndStep(int __step, float __sec)
	{
		// Update is off during the wait, so no fade runs until the new step is set.
		enabled = false;
		yield return new WaitForSeconds(__sec);
		_step = __step;
		enabled = true;
	}
}
