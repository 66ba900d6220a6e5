/*
 * Android Twitter backend that wraps TwitterAndroid and reports login results through
 * OnLoginComplete. Init creates the event manager and subscribes handlers only once. The plugin
 * itself starts lazily on the first login: PerformLogIn sets _doLogInOnInit and calls
 * TwitterAndroid.init, and OnInitialized then calls PerformLogIn again to show the dialog. Logout
 * clears _twitterInitialized, so the next login initializes again.
 */
using UnityEngine;

public class TwitterAndroidDevice : TwitterBase {
	bool _initialized = false;
	bool _twitterInitialized = false;
	bool _doLogInOnInit = false;
	
	public TwitterAndroidDevice() { }
	
	//----------
	
	public override void Init() {
		if (_initialized == true)
			return;
		
		// Create event manager
		Support.CreateObject<TwitterAndroidManager>();
		
		// Register event handlers
		TwitterAndroidManager.loginDidFailEvent += OnLoginFail;
		TwitterAndroidManager.loginDidSucceedEvent += OnLoginSuccess;
		TwitterAndroidManager.twitterInitializedEvent += OnInitialized;
		TwitterAndroidManager.requestFailedEvent += OnRequestFailed;
		TwitterAndroidManager.requestSucceededEvent += OnRequestSuccess;
		
		_initialized = true;
	}
	
	//----------
	
	protected override void PerformLogIn() {
		// With no network the login fails at once, before any initialization.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			Debug.Log("Twitter: Cannot log in, no internet!");
			OnLoginComplete(false);
			return;
		}
		
		if (_twitterInitialized == false) {
			Debug.Log("Twitter not initialized, delaying Login automatically");
			// The flag is set before init, so OnInitialized finds it however soon the event
			// arrives.
			_doLogInOnInit = true;
			TwitterAndroid.init(
				Settings.TwitterConsumerKey,
				Settings.TwitterConsumerSecret);
		} else {
			TwitterAndroid.showLoginDialog();
		}
	}
	
	//----------
	
	protected override void PerformLogOut() {
		if (_twitterInitialized == false) {
			Debug.LogError("Twitter not initialized, cannot log out!");
			return;
		}
		
		TwitterAndroid.logout();
		// Cleared so the next login goes through init and OnInitialized again.
		_twitterInitialized = false;
	}
	
	//----------
	
	protected override void PerformPostMessage(string __message) {
		Debug.Log("Twitter: Posting message: " + __message);
		TwitterAndroid.postUpdate(__message);
	}
	
	//----------
	
	public override bool IsLoggedIn() {
		return TwitterAndroid.isLoggedIn();
	}
	
	//----------
	
	public override string GetUserName() {
		// Returns empty before Init has run, without asking the plugin.
		if (_initialized == false)
			return string.Empty;
		
		if (TwitterAndroid.isLoggedIn()) {
			return TwitterAndroid.getUsername();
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
	
	void OnLoginSuccess(string __username) {
		Debug.Log("Logged in to Twitter: " + __username);
		OnLoginComplete(true);
	}
	
	//----------
	
	void OnInitialized() {
		Debug.Log("Twitter initialized!");
		_twitterInitialized = true;
		if (_doLogInOnInit == true) {
			// _twitterInitialized is now true, so this call takes the showLoginDialog branch; the
			// flag is then cleared so later init events don't log in again.
			PerformLogIn();
			_doLogInOnInit = false;
		}
	}
	
	//----------
	
	void OnRequestFailed(string __error) {
		Debug.LogError("Twitter request failed: " + __error);
	}
	
	//----------
	
	void OnRequestSuccess(object __result) {
		Debug.Log("Twitter request success: " + __result.ToString());
	}
}
