/*
 * iOS Twitter backend that forwards to TwitterBinding, with login results arriving as
 * SocialNetworkingManager events that are routed to OnLoginComplete. Init must run before other
 * calls: it makes sure a manager exists, subscribes the handlers once, then initializes the
 * binding with the consumer key and secret from Settings. Login state and username are read from
 * the binding on each call rather than stored.
 */
using System.Collections.Generic;

using UnityEngine;

using ASDictionary = System.Collections.Generic.Dictionary<string, string>;

public class TwitteriOSDevice : TwitterBase {

	public TwitteriOSDevice() { }
	
	//----------
	
	bool _initialized = false;
	
	//----------
	
	public override void Init() {
		// Guards against subscribing the handlers twice, which would report each login twice.
		if (_initialized == true)
			return;
		
		if (Support.FindObjectOfType<SocialNetworkingManager>() == null)
			Support.CreateObject<SocialNetworkingManager>();
		
		SocialNetworkingManager.twitterLogin += OnLoginSuccess;
		SocialNetworkingManager.twitterLoginFailed += OnLoginFail;
		SocialNetworkingManager.twitterPost += OnPostSuccess;
		SocialNetworkingManager.twitterPostFailed += OnPostFailed;
		
		TwitterBinding.init(
			Settings.TwitterConsumerKey,
			Settings.TwitterConsumerSecret);
		
		_initialized = true;
	}
	
	//----------
	
	protected override void PerformLogIn() {
		// An existing session is reported as success without showing the dialog.
		if (TwitterBinding.isLoggedIn() == true) {
			OnLoginComplete(true);
		} else {
			TwitterBinding.showOauthLoginDialog();
		}
	}
	
	//----------
	
	protected override void PerformLogOut() {
		// No callback follows logout; OnLoginComplete is not called.
		TwitterBinding.logout();
	}
	
	//----------
	
	protected override void PerformPostMessage(string __message) {
		Debug.Log("Twitter: Posting message: " + __message);
		TwitterBinding.postStatusUpdate(__message);
	}
	
	//----------
	
	public override bool IsLoggedIn() {
		return TwitterBinding.isLoggedIn();
	}
	
	//----------
	
	public override string GetUserName() {
		if (TwitterBinding.isLoggedIn() == true) {
			return TwitterBinding.loggedInUsername();
		}
		return string.Empty;
	}
	
	//----------
	// EVENT HANDLERS
	
	void OnLoginFail(string __error) {
		Debug.LogError("Twitter failed to log in: " + __error);
		OnLoginComplete(false);
	}
	
	//----------
	
	void OnLoginSuccess() {
		string __username = TwitterBinding.loggedInUsername();
		Debug.Log("Logged in to Twitter: " + __username);
		OnLoginComplete(true);
	}
	
	//----------
	
	void OnPostFailed(string __error) {
		// Post results are only logged and never reported to the caller.
		Debug.LogError("Twitter request failed: " + __error);
	}
	
	//----------
	
	void OnPostSuccess() {
		Debug.Log("Twitter request success");
	}
}
