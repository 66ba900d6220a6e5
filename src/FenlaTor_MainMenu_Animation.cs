/*
 * Plays a timed intro on the main menu once per run. IntroSpeak waits, speaks a greeting, then
 * chains into Speak, which plays a drink sound and a second speech before switching the music to
 * its menu state. A static flag keeps later scene loads from replaying it, and resuming the app
 * from pause clears the flag so the next Start replays it. Abort, reached through the static
 * instance, cuts the vocal and every running step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FenlaTor_MainMenu_Animation : MonoBehaviour
{
	/// <summary>
	/// All times are in seconds. End to end the sequence runs 2.0 + 5.6 + 0.5 + 4.3 + 1.5 + 9.26 =
	/// 23.16 s before the menu music state is set.
	/// </summary>
	public const float INTRO_SPEAK_TIME = 2.0f;
	public const float INTRO_SPEAK_DURATION = 5.6f;
	public const float DRINK_DURATION = 4.3f;
	public const float SPEAK_LOOP_TIME = 10.0f;
	public const float SPEAK_LOOP_DURATION = 9.26f;

	public SpriteImage head;
	public Renderer drink;
	public Renderer flex;
	
	private static bool _AnimationPlayed = false;
	private static FenlaTor_MainMenu_Animation _Instance;
	
	protected void OnApplicationPause(bool __pause)
	{
		Debug.Log("OnApplicationPause " + __pause);
		if(!__pause) 
		{
			_AnimationPlayed = false;
		}
	}
	
	////////////////////////////////////////////////////////////////////////
	// Unity Events
	////////////////////////////////////////////////////////////////////////
	protected void Awake()
	{
		// The last instance to wake is the one Abort controls.
		_Instance = this;
	}
		
	//////////////////////////////////////////////////////////////////
	// Public Static Methods
	//////////////////////////////////////////////////////////////////
	static public void Abort()
	{
		// The vocal is stopped even when no instance exists.
		AudioController.StopVocal();
		
		if(_Instance == null) return;
		
		_Instance.StopAllCoroutines();
		_Instance.head.SetFrame("Main", 0);
	}
	
	////////////////////////////////////////////////////////////////////////
	// Unity Events
	////////////////////////////////////////////////////////////////////////
	protected void Start()
	{				
		if (!_AnimationPlayed)
		{
			// Set before the coroutine starts, so a repeat Start in the same run goes straight to
			// the menu music.
			_AnimationPlayed = true;
			StartCoroutine(IntroSpeak());
		}
		else
		{
			AudioController.SetMusicState(AudioController.musicStates.menu);
		}
	}
	
	////////////////////////////////////////////////////////////////////////
	// Private
	////////////////////////////////////////////////////////////////////////	
	IEnumerator IntroSpeak()
	{	
		yield return new WaitForSeconds(INTRO_SPEAK_TIME);
		
		animation.Stop();
		
		head.SetFrame("Main", 0);
		
		flex.enabled = false;

		head.Play("SpeakIntro");
		AudioController.PlayVocal(AudioController.VocalGame.hallo);
		
		yield return new WaitForSeconds(INTRO_SPEAK_DURATION);
		
		head.enabled = false;
		
		head.SetFrame("Main", 0);
		
		animation.Play();
		
		yield return new WaitForSeconds(0.5f);
		
		StartCoroutine(Speak());
	}
	
	IEnumerator Speak()
	{
		animation.Stop();
		
		head.SetFrame("Main", 0);
		
		flex.enabled = false;
		drink.enabled = true;
		
		AudioController.PlayVocal(AudioController.VocalGame.drikkelyd);
		
		yield return new WaitForSeconds(DRINK_DURATION);
		
		drink.enabled = false;
		
		head.SetFrame("Main", 3);

		yield return new WaitForSeconds(1.5f);

		head.Play("Speak");
		AudioController.PlayVocal(AudioController.VocalGame.naturlig_rik);

		yield return new WaitForSeconds(SPEAK_LOOP_DURATION);
		
		head.enabled = false;
		
		head.SetFrame("Main", 0);
		
		animation.Play();
		
		AudioController.SetMusicState(AudioController.musicStates.menu);
	}
	
	IEnumerator Flex()
	{
		head.SetFrame("Main", 1);
		
		flex.enabled = true;
		
		yield return new WaitForSeconds(0.5f);
		
		head.SetFrame("Main", 0);
		
		flex.enabled = false;
	}
}
