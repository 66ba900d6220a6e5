/*
 * Drives a character's head and hand sprites and its legacy Animation clips from game events.
 * Start registers one handler for all event names and sets the clip layers. EventHandler switches
 * frames and starts short coroutines that wait for the current vocal's length from AudioController
 * before resetting the head to frame 0. The _count field, shared by several branches, steps the
 * hand through a cycle of frames.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FenlaTor_AnimationController : MonoBehaviour 
{
	public Renderer flex;
	public SpriteImage head;
	public SpriteImage hand;
	
	/// <summary>
	/// -1 means no bounce run is active.
	/// </summary>
	private int _count = -1;
	
	////////////////////////////////////////////////////////////////////////
	// Unity Events
	////////////////////////////////////////////////////////////////////////	
	protected void Awake()
	{
	}
		
	protected void Start()
	{		
		EventDispatcher.Instance.AddHandler("BallSpawned",EventHandler);
		EventDispatcher.Instance.AddHandler("BallBounce",EventHandler);
		EventDispatcher.Instance.AddHandler("BallBounceMissed",EventHandler);
		EventDispatcher.Instance.AddHandler("BallDied",EventHandler);
		EventDispatcher.Instance.AddHandler("BallSwipeRegistered",EventHandler);
		EventDispatcher.Instance.AddHandler("BallSwipeAllowed",EventHandler);
		EventDispatcher.Instance.AddHandler("LeftBallRequested",EventHandler);
		EventDispatcher.Instance.AddHandler("RightBallRequested",EventHandler);
		EventDispatcher.Instance.AddHandler("ComboCompleted",EventHandler);
		EventDispatcher.Instance.AddHandler("GameStart",EventHandler);
		
		EventDispatcher.Instance.AddHandler("GameOver", EventHandler);
		EventDispatcher.Instance.AddHandler("TutorialComplete", EventHandler);
		EventDispatcher.Instance.AddHandler("DropFirstBall", EventHandler);
		EventDispatcher.Instance.AddHandler("TutorialDrop2RedBall", EventHandler);
		
		// Higher layers take priority in legacy Animation blending, so BOUNCE1 on layer 2
		// overrides IDLE on layer 0 while it plays.
		animation["IDLE"].layer = 0;
		animation["BOUNCE1"].layer = 2;
		animation["FAIL1"].layer = 3;
	
		animation.Play("IDLE");
	}
	
		
	////////////////////////////////////////////////////////////////////////
	// Private
	////////////////////////////////////////////////////////////////////////	
	private void EventHandler(string __event, object __param)
	{
		switch(__event)
		{
		// These events are ignored while a vocal is playing, so a new speech doesn't start over
		// one in progress.
		case "DropFirstBall":
		case "TutorialDrop2RedBall":
		case "TutorialComplete":
			if(!AudioController.IsSpeaking)
			{
				head.Play("Speak");
				StartCoroutine(WaitForStopSpeak());
			}
			break;
			case "GameOver":
				Debug.Log("__________>> GAMEOVER");
				// Cancels pending speak and bounce coroutines so none of them resets the head
				// during the game-over speech; the parameter must be a boxed int or the cast
				// throws.
				StopAllCoroutines();
				StartCoroutine(SpeakGameOver((int)__param));
			break;
		case "GameStart":
			_count = -1;
			head.enabled = false;
			hand.enabled = false;
			head.SetFrame("Main", 0, false);
			showHand("SUCCESS1");
			break;
		case "BallBounce": //__________________________succes bounce
			if(!AudioController.IsSpeaking)
			{
				hand.enabled = false;
				
				StartCoroutine(BallBounceEventHandler());
				
				// From -1 the count becomes 0 then 1; after 4 the next bounce wraps it to 0 then
				// 1, so the hand frames cycle 1, 2, 3, 4, 1.
				if(_count < 0)
				{
					_count = 0;
				}
				if(_count > 3)
				{
					_count = 0;
				}
				if(_count > -1)
				{
					_count++;
					hand.SetFrame("Main", _count);
				}
				head.Play("Bounce");
			}
			break;
		case "BallDied": //____________________________fail + mrs.major
			_count = -1;
			hand.enabled = false;
			hand.SetFrame("Main", 5);
			head.enabled = false;
			// Random.Range with int arguments excludes the maximum, so this is frame 5 or 6.
			head.SetFrame("Main", Random.Range(5, 7));
			StartCoroutine(SpeakAndWaitForStopSpeak(0.5f));
			break;			
		case "ComboCompleted":
			if(!AudioController.IsSpeaking)
			{
				head.enabled = false;
				hand.enabled = false;
				_count = -1;
				
				head.Play("Speak");
				StartCoroutine(WaitForStopSpeak());
			}
			break;
		}
	}
	
	IEnumerator SpeakGameOver(int __score)
	{
		// Scores under 200 get no game-over speech.
		if(__score < 200) yield break;
		
		head.enabled = false;
		
		yield return new WaitForSeconds(1.0f);
		
		head.Play("Speak");
		
		float __sec = AudioController.GetCurrentVocalLength();
		
		yield return new WaitForSeconds(__sec);
		
		head.enabled = false;
		head.SetFrame("Main", 0);
	}
	
	IEnumerator SpeakAndWaitForStopSpeak(float __sec)
	{
		yield return new WaitForSeconds(__sec);
		
		head.SetFrame("Main", 0);
		
		// Checked after the delay so that a game that ended meanwhile doesn't start this speech;
		// the frame reset above still happens.
		if(BallManager.IsGameOver) yield break;

		Debug.Log("XXXXXXXXXXXXXXXXXXXXXXXXX");
		
		head.Play("Speak");
		
		__sec = AudioController.GetCurrentVocalLength();
		
		Debug.Log("WAIT: " + __sec);
		
		yield return new WaitForSeconds(__sec);
		
		head.enabled = false;
		head.SetFrame("Main", 0);
	}
	
	IEnumerator WaitForStopSpeak()
	{
		// The vocal length is read one fixed step after the event rather than in the same call
		// that started Speak.
		yield return new WaitForFixedUpdate();
		
		float __sec = AudioController.GetCurrentVocalLength();
		
		yield return new WaitForSeconds(__sec);
		
		head.enabled = false;
		head.SetFrame("Main", 0);		
	}
	
	IEnumerator BallBounceEventHandler()
	{
		animation.CrossFade("BOUNCE1",0.25f);
		
		flex.enabled = true;

		yield return new WaitForSeconds(0.25f);
		
		flex.enabled = false;
	}

	/// <summary>
	/// Unknown names leave the frame unchanged, and several names share a frame, such as "1" and
	/// "POINT" for frame 2.
	/// </summary>
	public void showHand(string __val)
	{
		switch(__val)
		{
		case "SUCCESS1":
			hand.SetFrame(0);
			break;
		case "SUCCESS2":
			hand.SetFrame(1);
			break;
		case "1":
		case "POINT":
			hand.SetFrame(2);
			break;
		case "2":
		case "V":
			hand.SetFrame(3);
			break;
		case "3":
			hand.SetFrame(4);
			break;
		case "FAIL1":
			hand.SetFrame(5);
			break;
		case "FAIL2":
			hand.SetFrame(6);
			break;
		case "FAIL3":
		case "OPEN":
			hand.SetFrame(7);
			break;
		case "FIST":
		case "FAIL4":
			hand.SetFrame(8);
			break;
		}
	}

	/// <summary>
	/// Head poses map to frames 0 to 7, and unknown names are ignored.
	/// </summary>
	public void showHead(string __val)
	{
		switch(__val)
		{
		case "IDLE1":
			head.SetFrame(0);
			break;
		case "IDLE2":
			head.SetFrame(1);
			break;
		case "SUCCESS1":
			head.SetFrame(2);
			break;
		case "SUCCESS2":
			head.SetFrame(3);
			break;
		case "SUCCESS3":
			head.SetFrame(4);
			break;
		case "FAIL1":
			head.SetFrame(5);
			break;
		case "FAIL2":
			head.SetFrame(6);
			break;
		case "FAIL3":
			head.SetFrame(7);
			break;
		}
	}
}
