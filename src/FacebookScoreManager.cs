using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A score backend whose best score is fetched from the leaderboard server after Facebook login.
/// </summary>
public class FacebookScoreManager : ScoreInterface 
{
	int _currentScore = 0;
	
	bool _initialized = false;

	public int storedScore 
	{
		get 
		{
			// Reports 0 while logged out, so it never wins the record comparison.
			if(FacebookBase.Instance.IsLoggedIn() == false) return 0;
			return _currentScore; 
		}
	}
	
	public string alias 
	{ 
		get 
		{
			if(FacebookBase.Instance.IsLoggedIn())
			{
				FacebookBase.User __user = FacebookBase.Instance.GetSelf();
				
				if(__user != null) return __user.name;
			}
			
			return "Facebook N/A";
		}
	}
	
	public string backEndName { get { return "Facebook"; } }

	void OnFacebookLoggedIn(string __event, object __param)
	{
		// This class is not a MonoBehaviour, so a temporary object runs the coroutine and is
		// destroyed at the end of it.
		Dummy __dummy = Support.CreateObject<Dummy>("_FacebookScoreManager:UpdateScore");
		__dummy.StartCoroutine(UpdateScore(__dummy.gameObject));
	}
	
	void OnFacebookLoggedOut(string __event, object __param)
	{
		_currentScore = 0;
	}
	
	IEnumerator UpdateScore(GameObject __temp)
	{
		string __url = "http://scores.example/get_facebook_records.php?users=" + FacebookBase.Instance.GetUID();
		
		WWW __request = new WWW(__url);
		
		yield return __request;
		
		// Any result is dropped if the user logged out during the request, so a score cannot come
		// back after logout reset it.
		if(FacebookBase.Instance.IsLoggedIn() == false)
		{
			Debug.LogError("Facebook logged out during UpdateScore!");
			GameObject.Destroy(__temp);
			yield break;
		}
		
		if(string.IsNullOrEmpty(__request.error))
		{
			Dictionary<string, int> __scores = GameService.ParseScores(__request.text);
			
			string __uid = FacebookBase.Instance.GetUID();
			
			if(__scores.ContainsKey(__uid))
			{			
				int __serverScore = __scores[__uid];
				Debug.Log("FacebookScoreManager: Got score from server: " + __serverScore);
				// Only ever raises the score, so a late or older server value cannot lower it.
				_currentScore = Mathf.Max(__serverScore, _currentScore);
			}
		}
		else
		{
			Debug.LogError("FacebookScoreManager: Failed to fetch scores from server: " + __request.error);
		}
		
		GameObject.Destroy(__temp);
	}
		
	void OnFacebookScoreRegistered(string __event, object __param)
	{
		Debug.Log("OnFacebookScoreRegistered");
		// The parameter must be a boxed KeyValuePair of uid and score; scores for other users are
		// ignored.
		KeyValuePair<string, int> __kvp = (KeyValuePair<string,int>)__param;
		
		string __uid = FacebookBase.Instance.GetUID();
		
		if(__uid == __kvp.Key)
		{
			_currentScore = Mathf.Max(__kvp.Value, _currentScore);
		}
	}
	
	void OnFacebookScoreUpdated(string __event, object __param)
	{
		if(__param == null)
		{
			Debug.LogError("Invalud param for event: " + __event);
			return;
		}
		
		int __score = (int)__param;
		
		_currentScore = Mathf.Max(__score, _currentScore);
	}
	
	/// <summary>
	/// Does nothing; scores go to the server through GameService in ScoreManager.
	/// </summary>
	public void ReportScore(int __score) 
	{
	}
	
	public void Init() 
	{
		// There nothing wrong with using the set function more than once,
		// since most handlers will only exist once, no matter how many times
		// you 'add' them. Plus it protects us against script reloads.
		EventDispatcher.Instance.AddHandler("FacebookLoggedIn", OnFacebookLoggedIn);
		EventDispatcher.Instance.AddHandler("FacebookLoggedOut", OnFacebookLoggedOut);
		EventDispatcher.Instance.AddHandler("FacebookScoreRegistered", OnFacebookScoreRegistered);
		EventDispatcher.Instance.AddHandler("FacebookScoreUpdated", OnFacebookScoreUpdated);
		
		// make sure whe only do this once.
		if(_initialized) return;
		
		_initialized = true;
		
		// tell this bad boy we're already logged in. There's nothing in the event that we're tracking, so it's of no consequence.
		if(FacebookBase.Instance.IsLoggedIn())
		{
			// A session that already exists gets its score fetched the same way as a fresh login.
			OnFacebookLoggedIn("FacebookLoggedIn", null);
		}
	}
	
	public void Shutdown() 
	{
		// Clearing this lets the next Init fetch the score again.
		_initialized = false;
	}
}
