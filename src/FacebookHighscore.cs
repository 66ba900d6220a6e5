/*
 * Shows a friends high-score list: after an automatic login, each user from the user list becomes
 * a ScoreEntry, their scores are fetched from a server in one request, and the top entries are
 * drawn from a template into a scrolling container. An animated loading text runs until login
 * fails or the list is built. The static login callback reaches the screen through _instance,
 * which Start sets before starting the login.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;


public class FacebookHighscore : MonoBehaviour
{
	private Transform __template;
	private static FacebookHighscore _instance;
	private BitmapText __loadingText;
	private List<ScoreEntry> _scoreEntries = new List<ScoreEntry>();
	
	void Start ()
	{
		Support.FindObjectOfType<InputButton>("BTN_Close").SetHandler(OnCloseButton);
		
		_instance = this;
		__template = transform.Find("Template");
		// The template is kept inactive so it never shows; BuildEntries activates each clone and
		// then destroys it.
		__template.gameObject.SetActiveRecursively(false);
		
		__loadingText = transform.Find("TXT_Loading").GetComponent<BitmapText>();	
		__loadingText.text = "Henter venneliste";
		FacebookBase.Instance.LogInAutomatically(OnLoggedIn);
		StartCoroutine(LoadingText());
	}

	private IEnumerator LoadingText()
	{
		// Unity's overloaded == makes a destroyed text compare equal to null, so the loop stops
		// both when OnLoggedIn clears the field and when BuildEntries destroys the object.
		while (__loadingText != null)
		{
			__loadingText.text = "Henter venneliste";
			yield return new WaitForSeconds(0.2f);
			// Appends up to three dots, one every 0.2 s, before the text resets.
			for (int i=0; i<3; ++i)
			{
				if (__loadingText != null)
				{
					__loadingText.text += ".";
				}
				yield return new WaitForSeconds(0.2f);
			}
		}
	}

	/// <summary>
	/// Static so the login call can finish even if this screen is gone; _instance being null then
	/// only logs a message.
	/// </summary>
	private static void OnLoggedIn()
	{
			
		if (_instance != null)
		{
			if (FacebookBase.Instance.IsLoggedIn())
			{
				_instance.Setup();
			}
			else
			{
					_instance.__loadingText.text = "Facebook ikke tilgjengelig";
					// Clearing the field stops the animation while leaving the failure message on
					// screen.
					_instance.__loadingText = null;
			}


			
		}
		else
		{
			Debug.Log("Facebook users fetched, but receiver is gone!");
		}
	}
	
	private void Setup()
	{
		var users = FacebookBase.Instance.GetUserList();
		foreach(var user in users)
		{
			
			var scoreEntry      = new ScoreEntry();
			scoreEntry.name     = user.name;
			scoreEntry.uid      = user.uid;
			scoreEntry.pictureURL = user.pictureURL;
			// The isMe flag later selects the "down" look and the score event for this entry.
			scoreEntry.highLight = user.isMe;
			
			_scoreEntries.Add(scoreEntry);
		}
		
		StartCoroutine(FetchScoresFromServer());
	}

	IEnumerator FetchScoresFromServer()
	{
		// Used as the reply whenever the request fails or returns an empty body.
		string __serverScoreReply = "1000000001:5,1000000002:2,1000000003:3,1000000004:100,1000000005:200,1000000006:243,1000000007:354,1000000008:400,1000000009:354,1000000010:63";
		var __url = new StringBuilder();
		__url.Append("http://scores.example/get_facebook_records.php?users=");
		for(int i = 0; i < _scoreEntries.Count; ++i)
		{
			__url.Append(_scoreEntries[i].uid);
			// A comma goes only between ids, so ids a, b, c give "a,b,c"; with no users the list
			// is empty.
			if((i+1) < _scoreEntries.Count)
				__url.Append(',');
		}
		

		WWW __request = new WWW(__url.ToString());
		yield return __request;
		if(string.IsNullOrEmpty(__request.error) && __request.text != string.Empty)
			__serverScoreReply = __request.text;
		else
			Debug.LogError("Facebook score request failed: " + __request.error);
		
		var __serverScores = GameService.ParseScores(__serverScoreReply);
		for(int i = 0; i < _scoreEntries.Count; ++i)
		{
			// TryGetValue sets the out field to 0 on a miss, so users missing from the reply score
			// 0.
			__serverScores.TryGetValue(_scoreEntries[i].uid, out _scoreEntries[i].score);
			if(_scoreEntries[i].highLight)
				EventDispatcher.Instance.SendEvent("FacebookScoreUpdated", _scoreEntries[i].score);
		}
		
		// The negated comparison sorts scores from highest to lowest.
		_scoreEntries.Sort((a,b)=>-a.score.CompareTo(b.score));
		
		
		BuildEntries();
	}
	
	const int MAX_DISPLAYED = 25;
	
	
	void BuildEntries()
	{
		var container = GetComponent<ScrollingContainer>();
		// At most MAX_DISPLAYED entries are built even if more users exist.
		for(int i = 0; i < _scoreEntries.Count && i < MAX_DISPLAYED; ++i)
		{
			var scoreEntry = _scoreEntries[i];
			var entry = container.AddEntry(__template, i.ToString());
			entry.gameObject.SetActiveRecursively(true);
			
			var splitImage = entry.Find("POD_NUM").GetComponent<SplitImage>();
			var name = entry.Find("TXT_Name").GetComponent<BitmapText>();
			var score = entry.Find("TXT_Score").GetComponent<BitmapText>();
			var pos = entry.Find("TXT_POS").GetComponent<BitmapText>();
			
			// The first three ranks each get their own color; every later rank shares one.
			if (i == 0) splitImage.color = new Color(37f/255f, 133f/255f, 18f/255f, 255f/255f);
			else if (i == 1) splitImage.color = new Color(123f/255f, 171f/255f, 114f/255f, 255f/255f);
			else if (i == 2) splitImage.color = new Color(167f/255f, 191f/255f, 162f/255f, 255f/255f);
			else splitImage.color = new Color(211f/255f, 211f/255f, 211f/255f, 255f/255f);
			
			name.Validate();
			name.text = scoreEntry.name;
			
			pos.Validate();
			// Positions are shown 1-based, so index 0 reads "1".
			pos.text = (i+1).ToString();
			
			score.Validate();
			score.text = "Poengsum: "+scoreEntry.score.ToString();
			
			var image = entry.Find("IMG").GetComponent<RemoteImage>();
			image.pictureURL = scoreEntry.pictureURL;
			if(scoreEntry.highLight)
				entry.GetComponent<SpriteImage>().currentAnimationByName = "down";
			else
				entry.GetComponent<SpriteImage>().currentAnimationByName = "up";
		}
		
		// Destroying the loading text also ends the LoadingText coroutine through its null check.
		GameObject.Destroy(__template.gameObject);
		
		if(__loadingText != null)
			Destroy(__loadingText.gameObject);
	}
	
	
	
	
	
	public void OnCloseButton()
	{
		AudioController.StopVocal();
		ScreenFade.Instance.FadeIn( delegate {
			Application.LoadLevel("MainMenu");
			ScreenFade.Instance.FadeOut(null);    
		}, true);
	}
	
	/// <summary>
	/// Holds one user's data between Setup and BuildEntries, with score filled in by
	/// FetchScoresFromServer.
	/// </summary>
	public class ScoreEntry
	{
		public string uid;
		public string name;
		public int score;
		public string pictureURL;
		public bool highLight;
	}
}
