/*
 * Adapts Facebook to iOS by forwarding login, logout and graph requests to FacebookBinding and
 * turning SocialNetworkingManager events into OnAuthorized calls. Init must run first: it makes
 * sure a manager exists, subscribes the handlers once and then initializes the binding with the
 * app ID. The friend list comes from a coroutine that sends an FQL query over HTTP with the
 * current access token. The JSON reply is rebuilt into users through ClearUsers and AddUser, and
 * the caller's handler runs whether or not the request succeeded.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using ASDictionary = System.Collections.Generic.Dictionary<string, string>;

public class FacebookiOSDevice : FacebookBase {

	public FacebookiOSDevice() { }
	
	//----------
	
	bool _isInitialized = false;
	
	//----------

	public override bool IsAuthorized() {
		return FacebookBinding.isLoggedIn();
	}
	
	//----------
	
	public override void Init(string __appID) {
		// Without this guard a second Init would subscribe every handler again, so each login
		// event would call OnAuthorized twice.
		if (_isInitialized == true)
			return;
		
		// Makes sure a manager object exists in the scene to raise the events subscribed below.
		if (Support.FindObjectOfType<SocialNetworkingManager>() == null)
			Support.CreateObject<SocialNetworkingManager>();
		
		SocialNetworkingManager.facebookLogin += OnAuthSuccess;
		SocialNetworkingManager.facebookLoginFailed += OnAuthFail;
		SocialNetworkingManager.facebookDialogFailed += OnDialogFail;
		SocialNetworkingManager.facebookDialogDidntComplete += OnDialogCancel;
		SocialNetworkingManager.facebookDialogCompleted += OnDialogCompleted;
		
		FacebookBinding.init(__appID);
		
		_isInitialized = true;
	}
	
	//----------
	
	protected override void FetchApplicationUsersFromServer(FacebookDelegate __handler) {
		StartCoroutine(ExecuteFriendRequest(__handler));
	}
	
	//----------
	
	protected override void PerformLogIn(bool __allowAutoLogin) {
		// With auto-login allowed and a session already open, success is reported at once and no
		// dialog is shown; otherwise the two permissions are requested.
		if (__allowAutoLogin == true && FacebookBinding.isLoggedIn()) {
			OnAuthorized(true);
		} else {
			FacebookBinding.loginWithRequestedPermissions(new string[]{"publish_stream", "offline_access"});
		}
	}
	
	//----------
	
	protected override void PerformLogOut() {
		// Logged-out state is reported before the binding's logout is called.
		OnAuthorized(false);
		FacebookBinding.logout();
	}
	
	//----------
	
	protected override void PerformGraphRequest(
		string __feed,
		string __httpMethod,
		Dictionary<string, string> __params) {
		
		// Convert the Dictionary object to a Hashtable
		Hashtable parameters = new Hashtable();
		// Null params send an empty Hashtable. Keys come from a Dictionary, so Add never meets a
		// duplicate.
		if (__params != null) {
			foreach (KeyValuePair<string, string> kvp in __params) {
				parameters.Add(kvp.Key, kvp.Value);
			}
		}
		
		FacebookBinding.graphRequest(__feed, __httpMethod, parameters);
	}
	
	//----------
	
	void OnAuthSuccess() {
		Debug.Log("FACEBOOK LOGGED IN");
		OnAuthorized(true);
	}
	
	//----------
		
	void OnAuthFail(string __error) {
		Debug.Log("FACEBOOK LOGIN ERROR! : " + __error);
		OnAuthorized(false);
	}
	
	//----------
	
	void OnDialogFail(string __error) {
		Debug.Log("FACEBOOK LOGIN DIALOG FAIL: " + __error);
		// Any dialog failure is treated as a failed login.
		OnAuthorized(false);
	}
	
	//----------
	
	void OnDialogCancel() {
		Debug.Log("FACEBOOK LOGIN DIALOG CANCELLED");
		OnAuthorized(false);
	}
	
	//----------
	
	void OnDialogCompleted() {
		// Only logs; success is reported through OnAuthSuccess.
		Debug.Log("FACEBOOK LOGIN DIALOG COMPLETED!!");
	}
	
	//----------
	
	IEnumerator ExecuteFriendRequest(FacebookDelegate __handler) {
		// Selects the current user and their friends, keeping only rows where is_app_user is 1.
		string __fql = "SELECT me(), uid, name, first_name, middle_name, last_name, is_app_user, pic_square FROM user WHERE (uid = me() OR uid IN (SELECT uid2 FROM friend WHERE uid1 = me())) AND is_app_user = 1";
		__fql = WWW.EscapeURL(__fql);
		// The query and the token are escaped separately before being put into the URL.
		string __sessionToken = Uri.EscapeUriString(FacebookBinding.getFacebookAccessToken());
		string __url = "https://api.facebook.com/method/fql.query?access_token=" + __sessionToken + "&query=" + __fql + "&format=json";
		
		WWW __request = new WWW(__url);
		yield return __request;
		
		// The list is cleared before the error check, so a failed request leaves it empty and the
		// handler still runs.
		ClearUsers();
		
		if (string.IsNullOrEmpty(__request.error)) {
			BuildUserList(__request.text);
			if (__handler != null)
				__handler();
		} else {
			Debug.Log("FQL error: " + __request.error);
			if (__handler != null)
				__handler();
		}
	}
	
	//----------
	
	void BuildUserList(string __source) {
		// The expected reply is an array of objects, which MiniJSON gives as an ArrayList of
		// Hashtables; elements of any other kind are skipped.
		object jsonResult = MiniJSON.JsonDecode(__source);
		
		// We expect an ArrayList as a result
		ArrayList list = jsonResult as ArrayList;
		if (list != null) {
			for (int i = 0; i < list.Count; i++) {
				Hashtable friend = list[i] as Hashtable;
				if (friend != null) {
					// Missing keys become empty strings. The row whose "me" equals its "uid" is
					// marked as the current user: me "42" with uid "42" gives AddUser(true, "42",
					// ...).
					string me = friend.ContainsKey("me") ? friend["me"].ToString() : string.Empty;
					string id = friend.ContainsKey("uid") ? friend["uid"].ToString() : string.Empty;
					string name = friend.ContainsKey("name") ? friend["name"].ToString() : string.Empty;
					string photoURL = friend.ContainsKey("pic_square") ? friend["pic_square"].ToString() : string.Empty;
					
					AddUser(me == id, id, name, photoURL);
				}
			}
		} else {
			Debug.LogError("FQL result not an ArrayList: " + __source);
		}
	}
}
