/*
 * Web Twitter backend with no plugin: login and posting are HTTP GETs to a social API keyed by the
 * Facebook UID from FacebookBase.Instance, so Facebook must be set up first. LoginAsync waits a
 * second and fetches user info, and only a reply that is exactly one "username=name" pair logs in.
 * Every other outcome leaves it logged out, and OnLoginComplete always receives the result.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class TwitterWeb : TwitterBase {
	bool _initialized = false;
	bool _isLoggedIn = false;
	string _userName = string.Empty;
	
	public TwitterWeb() { }
	
	//----------
	
	public override void Init() {
		if (_initialized == true)
			return;
		
		_initialized = true;
	}
	
	//----------
	
	protected override void PerformLogIn() {
		// Cleared at once, so GetUserName returns empty while the login runs.
		_userName = string.Empty;
		StartCoroutine(LoginAsync());
	}
	
	//----------
	
	protected override void PerformLogOut() {
		// Only local state changes; the server is not contacted.
		_isLoggedIn = false;
		_userName = string.Empty;
	}
	
	//----------
	
	protected override void PerformPostMessage(string __message) {
		Debug.Log("TwitterWeb: Posting message to Twitter: " + __message);
		StartCoroutine(PostMessageAsync(__message));
	}
	
	//----------
	
	public override bool IsLoggedIn() {
		return _isLoggedIn;
	}
	
	//----------
	
	public override string GetUserName() {
		return _userName;
	}
	
	//----------
	
	IEnumerator LoginAsync() {
		Debug.Log("TwitterWeb: Logging in...");
		yield return new WaitForSeconds(1);
		
		string __userID = FacebookBase.Instance.GetUID();
		string __url = "http://social-api.example/api_twitter/twitter_userinfo.php?user=" + __userID;
		WWW __request = new WWW(__url);
		yield return __request;
		
		// Reset before parsing, so every failure path ends logged out.
		_isLoggedIn = false;
		_userName = string.Empty;
		
		if (string.IsNullOrEmpty(__request.error)) {
			if (__request.text.StartsWith("FAILURE")) {
				// Server indicated a failure
				Debug.LogError("TwitterWeb: Failure fetching user info: " + __request.text);
			} else {
				// "username=bob" splits into two parts and logs in bob; a name containing '='
				// gives more parts and is rejected.
				string[] __keyValue = __request.text.Split('=');
				if (__keyValue.Length != 2) {
					Debug.LogError("TwitterWeb: Bad userinfo response format (" + __keyValue.Length + " parts): " + __request.text);
				} else {
					if (__keyValue[0] == "username") {
						_isLoggedIn = true;
						_userName = __keyValue[1];
						Debug.Log("TwitterWeb: Logged in user: " + _userName);
					} else {
						Debug.LogError("TwitterWeb: Bad userinfo key/value: " + __request.text);
					}
				}
			}
		} else {
			Debug.LogError("TwitterWeb: Failed to fetch user info webpage: " + __request.error);
		}
		
		OnLoginComplete(_isLoggedIn);
	}
	
	//----------
	
	IEnumerator PostMessageAsync(string __message) {
		string __userID = FacebookBase.Instance.GetUID();
		// Only the message is URL-escaped; the user ID is added as it is.
		string __url = "http://social-api.example/api_twitter/twitter_post.php?user=" + __userID + "&message=" + WWW.EscapeURL(__message);
		WWW __request = new WWW(__url);
		yield return __request;
		
		// The result is only logged; no outcome is reported back to the caller.
		if (string.IsNullOrEmpty(__request.error)) {
			// Success!
			Debug.Log("TwitterWeb: Post message result: " + __request.text);
		} else {
			Debug.LogError("TwitterWeb: Post message failed: " + __request.error);
		}
	}
}
