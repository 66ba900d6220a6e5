/*
 * Drives the in-game overlay: it switches between the play, pause, game-over and tutorial-finished
 * panels, lights keyboard hint icons and tutorial key labels for the two sides, and runs the
 * score-sharing flow for Facebook and Twitter. Awake must run first, because it stores the single
 * instance that every static method reaches through `_Instance`, finds all scene objects by path
 * and wires button handlers. Panel switching always goes through the `Show*Controls` helpers,
 * which call `Show` on every `Hideable` under a panel root. `SetScore` stores the score that
 * `ShowGameControls` and the share screens later read, so it has to be called before the game-over
 * panel is shown.
 */
using UnityEngine;

public class GUILogic : MonoBehaviour {

	/// <summary>
	/// Panel roots assigned in the Inspector; Awake activates them so their children can be found
	/// by path, and their `Hideable` children are then collected.
	/// </summary>
	public GameObject gameOver, pause, game, tutorialOver, tweet, post;
	/// <summary>
	/// The `Hideable` components under each panel root, gathered once in Awake and toggled together
	/// by the matching `Show*Controls` method.
	/// </summary>
	private Hideable[] gameControls, pauseControls, gameOverControls, tutorialOverControls;
	private Hideable _tweetScreen, _postScreen;
	/// <summary>
	/// Baseline world Y of the left tutorial key image, captured in Awake; both sides position
	/// their keys as this value plus an offset, so the offsets never add up across calls.
	/// </summary>
	private float _tutorialKeyYPos;
	
	private SpriteImage _green_icon_touch, _green_icon_up, _green_icon_left, _green_icon_right, _green_icon_up_right, _green_icon_up_left;
	private SpriteImage _red_icon_touch, _red_icon_up, _red_icon_left, _red_icon_right, _red_icon_up_right, _red_icon_up_left;
	
	private GameObject _green_key_image, _green_key_image2, _red_key_image, _red_key_image2;
	private GameObject _green_key_spawn_image, _red_key_spawn_image;
	private BitmapText _green_key, _green_key2, _red_key, _red_key2;
	
	private Renderer _ComboHistoryLeftImgSlot, _ComboHistoryRightImgSlot;
	
	private BitmapText gameOverScore;
	private BitmapText tweetText,postText;
	private GameObject _twitterLoadIcon, _twitterIcon;
	
	/// <summary>
	/// Last score passed to SetScore; a value above zero is what makes the share buttons appear,
	/// and it is the number written into the share texts.
	/// </summary>
	private int _gameOverScore;
	
	
	/// <summary>
	/// Set in Awake; every static method except ShowKeyboardIcon uses it without a null check, so
	/// those calls assume Awake has already run.
	/// </summary>
	private static GUILogic _Instance;
	
	/// <summary>
	/// Working colours whose alpha ShowKeyboardIcon flips between 0.35 (dim) and 1 (lit); only the
	/// alpha is ever changed after construction.
	/// </summary>
	Color _greenColor = new Color(0x25 / 255.0f, 0x85 / 255.0f, 0x12 / 255.0f, 1.0f);
	Color _redColor = new Color(0xd7 / 255.0f, 0x1d / 255.0f, 0x13 / 255.0f, 0);
	
	public static GUILogic Instance {
		get {
			return _Instance;
		}
	}
	
	/// <summary>
	/// Highlights the keyboard hint icons for one ball's current input; it does nothing until Awake
	/// has stored the instance.
	/// </summary>
	public static void ShowKeyboardIcon(Ball __ball, bool __down, bool __up, bool __right, bool __left) {
		if (_Instance == null) {
			return;
		}
		
		// A swipeOrigin of -1 selects the green icon set and any other value selects the red set;
		// both branches follow the same steps.
		if (__ball.swipeOrigin == -1) {
		
			// Dim every icon first, so only the directions pressed in this call end up lit; the
			// alpha is set again at the start of each call, so a 0.35 left over from a diagonal
			// does not carry into the next call.
			_Instance._greenColor.a = 0.35f;
			_Instance._green_icon_touch.color = _Instance._greenColor;
			_Instance._green_icon_up.color = _Instance._greenColor;
			_Instance._green_icon_right.color = _Instance._greenColor;
			_Instance._green_icon_left.color = _Instance._greenColor;
			_Instance._green_icon_up_right.color = _Instance._greenColor;
			_Instance._green_icon_up_left.color = _Instance._greenColor;
			_Instance._greenColor.a = 1;

			if (__down) {
				_Instance._green_icon_touch.color = _Instance._greenColor;
			}
			if (__up) {
				_Instance._green_icon_up.color = _Instance._greenColor;
			}
			if (__left) {
				_Instance._green_icon_left.color = _Instance._greenColor;
			}
			if (__right) {
				_Instance._green_icon_right.color = _Instance._greenColor;
			}
			// A diagonal lights its combined icon and dims the two single arrows again. With up
			// and right both pressed, up and right are lit by the checks above, then set back to
			// 0.35 here, leaving only the up-right icon fully opaque.
			if (__up && __right) {
				_Instance._green_icon_up_right.color = _Instance._greenColor;
				
				_Instance._greenColor.a = 0.35f;
				_Instance._green_icon_up.color = _Instance._greenColor;
				_Instance._green_icon_right.color = _Instance._greenColor;
			}
			if (__up && __left) {
				_Instance._green_icon_up_left.color = _Instance._greenColor;
				
				_Instance._greenColor.a = 0.35f;
				_Instance._green_icon_up.color = _Instance._greenColor;
				_Instance._green_icon_left.color = _Instance._greenColor;
			}			
			
			
		} else {
		

			// Same steps as the green branch, applied to the red icon set.
			_Instance._redColor.a = 0.35f;
			_Instance._red_icon_touch.color = _Instance._redColor;
			_Instance._red_icon_up.color = _Instance._redColor;
			_Instance._red_icon_right.color = _Instance._redColor;
			_Instance._red_icon_left.color = _Instance._redColor;
			_Instance._red_icon_up_right.color = _Instance._redColor;
			_Instance._red_icon_up_left.color = _Instance._redColor;
			_Instance._redColor.a = 1;

			if (__down) {
				_Instance._red_icon_touch.color = _Instance._redColor;
			}
			if (__up) {
				_Instance._red_icon_up.color = _Instance._redColor;
			}
			if (__left) {
				_Instance._red_icon_left.color = _Instance._redColor;
			}
			if (__right) {
				_Instance._red_icon_right.color = _Instance._redColor;
			}
			if (__up && __right) {
				_Instance._red_icon_up_right.color = _Instance._redColor;
				
				_Instance._redColor.a = 0.35f;
				_Instance._red_icon_up.color = _Instance._redColor;
				_Instance._red_icon_right.color = _Instance._redColor;
			}
			if (__up && __left) {
				_Instance._red_icon_up_left.color = _Instance._redColor;
				
				_Instance._redColor.a = 0.35f;
				_Instance._red_icon_up.color = _Instance._redColor;
				_Instance._red_icon_left.color = _Instance._redColor;
			}
		}

	}
	
	// Use this for initialization
	void Awake () {
		// Stored before anything else so that statics called during the rest of start-up find the
		// instance.
		_Instance = this;
		
		Support.FindObjectOfType<InputButton>("BTN_Pause").SetHandler(OnPauseButton);
		
		// GameObject.Find only returns active objects, so these panel roots are activated before
		// their children are looked up by path; from here on they are hidden through Hideable
		// rather than by deactivation.
		gameOver.SetActiveRecursively(true);
		tweet.SetActiveRecursively(true);
		post.SetActiveRecursively(true);
		pause.SetActiveRecursively(true);
		tutorialOver.SetActiveRecursively(true);
		
		GameObject.Find("Pause/Back/BTN_Continue").GetComponent<InputButton>().SetHandler(OnContinueButton);
		GameObject.Find("Pause/Back/BTN_Exit").GetComponent<InputButton>().SetHandler(OnExitButton);
		
		GameObject.Find("GameOver/Back/BTN_Continue").GetComponent<InputButton>().SetHandler(OnRetryButton);
		GameObject.Find("GameOver/Back/BTN_Exit").GetComponent<InputButton>().SetHandler(OnExitButton);
		
		_green_icon_touch = GameObject.Find("Bottom_Left/Green_KeyboardIcons/ICON_Touch").GetComponent<SpriteImage>();
		_green_icon_up = GameObject.Find("Bottom_Left/Green_KeyboardIcons/ICON_Up").GetComponent<SpriteImage>();
		_green_icon_left = GameObject.Find("Bottom_Left/Green_KeyboardIcons/ICON_Left").GetComponent<SpriteImage>();
		_green_icon_right = GameObject.Find("Bottom_Left/Green_KeyboardIcons/ICON_Right").GetComponent<SpriteImage>();
		_green_icon_up_right = GameObject.Find("Bottom_Left/Green_KeyboardIcons/ICON_Right_Up").GetComponent<SpriteImage>();
		_green_icon_up_left = GameObject.Find("Bottom_Left/Green_KeyboardIcons/ICON_Left_Up").GetComponent<SpriteImage>();
		
		_red_icon_touch = GameObject.Find("Bottom_Right/Red_KeyboardIcons/ICON_Touch").GetComponent<SpriteImage>();
		_red_icon_up = GameObject.Find("Bottom_Right/Red_KeyboardIcons/ICON_Up").GetComponent<SpriteImage>();
		_red_icon_left = GameObject.Find("Bottom_Right/Red_KeyboardIcons/ICON_Left").GetComponent<SpriteImage>();
		_red_icon_right = GameObject.Find("Bottom_Right/Red_KeyboardIcons/ICON_Right").GetComponent<SpriteImage>();
		_red_icon_up_right = GameObject.Find("Bottom_Right/Red_KeyboardIcons/ICON_Right_Up").GetComponent<SpriteImage>();
		_red_icon_up_left = GameObject.Find("Bottom_Right/Red_KeyboardIcons/ICON_Left_Up").GetComponent<SpriteImage>();
		
		// Start both icon sets at the dimmed 0.35 alpha, which matches the state ShowKeyboardIcon
		// returns to when nothing is pressed.
		Color greenColor = new Color(0x25 / 255.0f, 0x85 / 255.0f, 0x12 / 255.0f, 0.35f);
		_green_icon_touch.color = greenColor;
		_green_icon_up.color = greenColor;
		_green_icon_left.color = greenColor;
		_green_icon_right.color = greenColor;
		_green_icon_up_right.color = greenColor;
		_green_icon_up_left.color = greenColor;
		
		Color redColor = new Color(0xd7 / 255.0f, 0x1d / 255.0f, 0x13 / 255.0f, 0.35f);
		_red_icon_touch.color = redColor;
		_red_icon_up.color = redColor;
		_red_icon_left.color = redColor;
		_red_icon_right.color = redColor;
		_red_icon_up_right.color = redColor;
		_red_icon_up_left.color = redColor;
		
		_green_key_image = GameObject.Find("Left_Demo/IMG_Key");
		_green_key_image2 = GameObject.Find("Left_Demo/IMG_Key2");
		_red_key_image = GameObject.Find("Right_Demo/IMG_Key");
		_red_key_image2 = GameObject.Find("Right_Demo/IMG_Key2");
		
		_green_key_spawn_image = GameObject.Find("Game/Top_Left/IMG_Key");
		_red_key_spawn_image = GameObject.Find("Game/Top_Right/IMG_Key");
		
		_green_key = GameObject.Find("Left_Demo/IMG_Key/TXT").GetComponent<BitmapText>();
		_green_key2 = GameObject.Find("Left_Demo/IMG_Key2/TXT").GetComponent<BitmapText>();
		_red_key = GameObject.Find("Right_Demo/IMG_Key/TXT").GetComponent<BitmapText>();
		_red_key2 = GameObject.Find("Right_Demo/IMG_Key2/TXT").GetComponent<BitmapText>();
		
		// Read while the key image is still active, before it is deactivated below.
		_tutorialKeyYPos = _green_key_image.transform.position.y;
		
		// Key images, icon groups and spawn keys are all looked up first and only then
		// deactivated, because Find would no longer see them once they are inactive.
		_green_key_image.SetActiveRecursively(false);
		_green_key_image2.SetActiveRecursively(false);
		_red_key_image.SetActiveRecursively(false);
		_red_key_image2.SetActiveRecursively(false);		
		
		GameObject.Find("Bottom_Left/Green_KeyboardIcons").SetActiveRecursively(false);
		GameObject.Find("Bottom_Right/Red_KeyboardIcons").SetActiveRecursively(false);
		
		_green_key_spawn_image.SetActiveRecursively(false);
		_red_key_spawn_image.SetActiveRecursively(false);
		
		// The open-share and sync buttons are kept in fields because ShowGameControls,
		// ShowGameOver and the login callbacks toggle their visibility later.
		btnOpenPostFacebook = GameObject.Find("BTN_OpenPost").GetComponent<InputButton>();
		btnOpenPostFacebook.SetHandler(OpenPostScreen);
		
		btnOpenTweet = GameObject.Find("BTN_OpenTweet").GetComponent<InputButton>();
		btnOpenTweet.SetHandler(OpenTweetScreen);			

		
		btnPostFacebook = GameObject.Find("Post/Back/BTN_Post").GetComponent<InputButton>();
		btnPostFacebook.SetHandler(OnFacebookPost);
		
		btnTweet = GameObject.Find("Tweet/Back/BTN_Tweet").GetComponent<InputButton>();
		btnTweet.SetHandler(OnTwitterTweet);			
		_twitterLoadIcon = GameObject.Find("Tweet/Back/BTN_Tweet/ICON_Load");
		_twitterIcon = GameObject.Find("Tweet/Back/BTN_Tweet/ICON_Twitter");
		
		btnFriendListSync = GameObject.Find("GameOver/Back/BTN_PoengTilVenneliste").GetComponent<InputButton>();
		btnFriendListSync.SetHandler(OnSyncFriendList);			
		
		GameObject.Find("TutorialOver/Back/BTN_Retry").GetComponent<InputButton>().SetHandler(OnTutorialFinishedButton);
		GameObject.Find("TutorialOver/Back/BTN_Exit").GetComponent<InputButton>().SetHandler(OnExitButton);			
		

		gameOverScore = GameObject.Find("GameOver/Back/TXT_Score").GetComponent<BitmapText>();
		postText = GameObject.Find("Post/Back/TXT_Post").GetComponent<BitmapText>();
		tweetText = GameObject.Find("Tweet/Back/TXT_Tweet").GetComponent<BitmapText>();
		

		
		// Collected after all Find calls, so the lookups above run while every panel is still
		// active.
		pauseControls = Support.GetComponentsInChildren<Hideable>(pause);
		gameOverControls = Support.GetComponentsInChildren<Hideable>(gameOver);
		gameControls = Support.GetComponentsInChildren<Hideable>(game);
		tutorialOverControls = Support.GetComponentsInChildren<Hideable>(tutorialOver);
		
		_tweetScreen = GameObject.Find("Tweet/Back").GetComponent<Hideable>();
		_postScreen = GameObject.Find("Post/Back").GetComponent<Hideable>();
	
		
		// The combo history slots start disabled; EventHandler turns them on when a ball is added
		// and off when that ball dies.
		_ComboHistoryLeftImgSlot = Support.FindObjectOfType<Renderer>("ComboHistoryLeftImgSlot");
		_ComboHistoryRightImgSlot = Support.FindObjectOfType<Renderer>("ComboHistoryRightImgSlot");
		_ComboHistoryLeftImgSlot.enabled = false;
		_ComboHistoryRightImgSlot.enabled = false;
		
		// Puts the overlay into the playing state: the game panel is shown and the pause,
		// game-over and tutorial panels are hidden.
		ShowGame();
		
		// All four events share one handler, which branches on the event name.
		EventDispatcher.Instance.AddHandler("AddLeftBall", EventHandler);
		EventDispatcher.Instance.AddHandler("AddRightBall", EventHandler);
		EventDispatcher.Instance.AddHandler("BallDied", EventHandler);



		EventDispatcher.Instance.AddHandler("GameOver", EventHandler);
	}
	
	// Enable and adjust the tutorial keys
	public static void ShowGreenTutorialKey(string __key1, string __key2, float __key1YOffset, float __key2YOffset) {
		
		// Position is set from the stored baseline, not the current position. For example, with a
		// baseline Y of 2 and an offset of -0.5, the key goes to 1.5 on every call, however many
		// times it is called.
		HideGreenTutorialKey();
		
		Vector3 tmp = _Instance._green_key_image.transform.position;
		tmp.y = _Instance._tutorialKeyYPos + __key1YOffset;
		_Instance._green_key_image.transform.position = tmp;
		_Instance._green_key_image.SetActiveRecursively(true);
		_Instance._green_key.text = __key1;
		
		// A null second key leaves the second image hidden, since the Hide call above already
		// deactivated it.
		if (__key2 != null) {
			
			// fix correct positions for multi-keys
			Vector3 tmp2 = _Instance._green_key_image2.transform.position;
			tmp2.y = _Instance._tutorialKeyYPos + __key2YOffset;
			_Instance._green_key_image2.SetActiveRecursively(true);
			_Instance._green_key_image2.transform.position = tmp2;
			_Instance._green_key2.text = __key2;
		}
	}
	
	/// <summary>
	/// Single-key form: no second key and zero offset, so the key sits exactly at the baseline Y.
	/// </summary>
	public static void ShowGreenTutorialKey(string __key) {
		ShowGreenTutorialKey(__key, null, 0, 0);
	}
	
	public static void ShowRedTutorialKey(string __key1, string __key2, float __key1YOffset, float __key2YOffset) {
		
		// ensure that it is hidden first (we can have multiple images)
		HideRedTutorialKey();
		
		// move to correct position
		Vector3 tmp = _Instance._red_key_image.transform.position;
		tmp.y = _Instance._tutorialKeyYPos + __key1YOffset;
		_Instance._red_key_image.transform.position = tmp;
		
		_Instance._red_key_image.SetActiveRecursively(true);
		_Instance._red_key.text = __key1;
		
		if (__key2 != null) {
			
			// fix correct positions for multi-keys
			Vector3 tmp2 = _Instance._red_key_image2.transform.position;
			tmp2.y = _Instance._tutorialKeyYPos + __key2YOffset;
			_Instance._red_key_image2.SetActiveRecursively(true);
			_Instance._red_key_image2.transform.position = tmp2;
			_Instance._red_key2.text = __key2;
		}
	}
	
	public static void ShowRedTutorialKey(string __key) {
		ShowRedTutorialKey(__key, null, 0, 0);
	}
	
	/// <summary>
	/// Only deactivates objects; the label texts keep their last values until the next Show call
	/// overwrites them.
	/// </summary>
	public static void HideTutorialKeys() {
		HideGreenTutorialKey();
		HideRedTutorialKey();
	}
	
	public static void HideGreenTutorialKey() {
		_Instance._green_key_image.SetActiveRecursively(false);
		_Instance._green_key_image2.SetActiveRecursively(false);
	}
	
	public static void HideRedTutorialKey() {
		_Instance._red_key_image.SetActiveRecursively(false);
		_Instance._red_key_image2.SetActiveRecursively(false);		
	}
	
	/// <summary>
	/// Receives dispatcher events registered in Awake and keeps the panel state and combo slots in
	/// step with the game.
	/// </summary>
	private void EventHandler(string __event, object __param) {
		switch (__event) {
		case "GameOver":
			ShowGameControls(false);
			break;
		case "BallDied":
			// Any dead ball whose object is not named BallLeft is treated as the right ball, so
			// its right-side combo slot is disabled.
			Ball ball = __param as Ball;
			if (ball.gameObject.name == "BallLeft") {
				_ComboHistoryLeftImgSlot.enabled = false;
			}
			else {
				_ComboHistoryRightImgSlot.enabled = false;
			}
			break;
		case "AddLeftBall":
			_ComboHistoryLeftImgSlot.enabled = true;
			break;
		case "AddRightBall":
			_ComboHistoryRightImgSlot.enabled = true;
			break;
		}
	}
	
	/// <summary>
	/// Only the red spawn key has a toggle here; the green spawn key stays as Awake left it,
	/// deactivated.
	/// </summary>
	public static void ShowRedSpawnKey(bool __val) {
		_Instance._red_key_spawn_image.SetActiveRecursively(__val);
	}
	
	private void ShowPauseControls(bool __show) {
		for (int i = 0; i < pauseControls.Length; i++) {
			pauseControls[i].Show(__show);
		}
	}
	
	private void ShowGameOverControls(bool __show) {
		for (int i = 0; i < gameOverControls.Length; i++) {
			gameOverControls[i].Show(__show);
		}
	}
	
	/// <summary>
	/// Besides toggling the game panel, this sets the share and sync buttons from the stored score
	/// whether __show is true or false. A score of 0 hides all three; a positive score shows post
	/// and tweet, and shows sync only when Facebook reports no login.
	/// </summary>
	private void ShowGameControls(bool __show) {
		for (int i = 0; i < gameControls.Length; i++) {
			gameControls[i].Show(__show);
		}
		
		if (_gameOverScore > 0) {
            bool showFriendListSync = !FacebookBase.Instance.IsLoggedIn();

            btnOpenPostFacebook.gameObject.SetActiveRecursively(true);
			btnOpenTweet.gameObject.SetActiveRecursively(true);
			btnFriendListSync.gameObject.SetActiveRecursively(showFriendListSync);
		}
		else {
			btnOpenPostFacebook.gameObject.SetActiveRecursively(false);
			btnOpenTweet.gameObject.SetActiveRecursively(false);
			btnFriendListSync.gameObject.SetActiveRecursively(false);
		}
	}
	
	private void ShowTutorialOverControls(bool __show) {
		for (int i = 0; i < tutorialOverControls.Length; i++) {
			tutorialOverControls[i].Show(__show);
		}
	}
	
	/// <summary>
	/// Must be called before ShowGameOver, because ShowGameControls reads `_gameOverScore` to
	/// decide which share buttons to show. A true __record selects the record prefix instead of the
	/// plain one.
	/// </summary>
	public void SetScore(int __score, bool __record) {
		_gameOverScore = __score;

		string prepend = __record ? "Ny rekord: " : "Poeng: ";
		gameOverScore.text = prepend + _gameOverScore;
	}
		
	/// <summary>
	/// The buttons activated here are then set again by ShowGameControls(false) below, so the
	/// open-post, open-tweet and sync buttons end up following the score; the post button inside
	/// the post screen stays active.
	/// </summary>
	public void ShowGameOver() {
		
		if (btnPostFacebook != null) {
            btnPostFacebook.gameObject.SetActiveRecursively(true);
		}
		if (btnOpenTweet != null) {
			btnOpenTweet.gameObject.SetActiveRecursively(true);
		}
		if (btnOpenPostFacebook != null) {
			btnOpenPostFacebook.gameObject.SetActiveRecursively(true);
		}
		
		ShowPauseControls(false);
		ShowGameOverControls(true);
		ShowGameControls(false);
		ShowTutorialOverControls(false);
	}
	
	/// <summary>
	/// Each Show* screen method sets all four panel groups, so exactly one panel is visible after
	/// any of them.
	/// </summary>
	public void ShowPause() {
		ShowPauseControls(true);
		ShowGameControls(false);
		ShowGameOverControls(false);
		ShowTutorialOverControls(false);
	}
	
	public void ShowGame() {
		ShowPauseControls(false);
		ShowGameControls(true);
		ShowGameOverControls(false);
		ShowTutorialOverControls(false);
	}
	
	/// <summary>
	/// Freezes every ball through the shared static flag, because the tutorial-finished panel
	/// replaces play and nothing here unfreezes it.
	/// </summary>
	public void ShowTutorialOver() {
		ShowPauseControls(false);
		ShowGameControls(false);
		ShowGameOverControls(false);
		ShowTutorialOverControls(true);
		
		Ball.pauseAll = true;
	}
	
	/// <summary>
	/// Pausing shows the pause panel and sets `Ball.pauseAll`; Continue and Retry clear the flag
	/// again.
	/// </summary>
	public void OnPauseButton() {
		ShowPause();
		AudioController.PlaySoundFX(AudioController.SoundFX.buttonClick1);
		Ball.pauseAll = true;
	}
	
	public void OnContinueButton() {
		AudioController.PlaySoundFX(AudioController.SoundFX.buttonClick1);
		ShowGame();
		Ball.pauseAll = false;
	}
	
	/// <summary>
	/// BallManager is reset before the flag is cleared and the game panel shown, so balls resume
	/// from a fresh state.
	/// </summary>
	public void OnRetryButton() {
		AudioController.PlaySoundFX(AudioController.SoundFX.buttonClick1);
		BallManager.Instance.Reset();
		Ball.pauseAll = false;
		ShowGame();
	}
	
	public void OnTutorialFinishedButton() {
		AudioController.PlaySoundFX(AudioController.SoundFX.buttonClick1);
		
		MainMenuLogic.StartComboOverview();
	}
	
	/// <summary>
	/// Music and vocals stop, and every panel is hidden, before the fade starts so nothing from the
	/// overlay is left on screen during the transition.
	/// </summary>
	public void OnExitButton() {
		AudioController.SetMusicState(AudioController.musicStates.noMusic);
		AudioController.StopVocal();
		AudioController.PlaySoundFX(AudioController.SoundFX.buttonClick1);
		
		ShowPauseControls(false);
		ShowGameControls(false);
		ShowGameOverControls(false);
		ShowTutorialOverControls(false);
		
		// The scene is loaded inside the fade-in callback, once the screen is covered, and the
		// fade-out is started there as well.
		ScreenFade.Instance.FadeIn(() => {
			Application.LoadLevel("MainMenu");
			ScreenFade.Instance.FadeOut(null);
		}, true);
	}
	
	/// <summary>
	/// Share and sync buttons whose visibility is changed by the handlers below and by
	/// ShowGameControls and ShowGameOver.
	/// </summary>
	private InputButton btnPostFacebook, btnTweet, btnFriendListSync, btnOpenPostFacebook, btnOpenTweet;
	
	private void OnFacebookPost() {
		
		AudioController.PlaySoundFX(AudioController.SoundFX.buttonClick1);
		
		// Copies the score into a local so the callback posts the score as it was when the button
		// was pressed, even if SetScore runs again before login completes.
		int postScore = _gameOverScore;
		// The lambda runs when the login attempt finishes; on success it posts the text currently
		// in the post screen, and on failure it brings both post buttons back so the user can try
		// again.
		FacebookBase.Instance.LogInAutomatically(() => 
		{
			if (FacebookBase.Instance.IsLoggedIn()) {
				
				Debug.Log("Posting score to facebook: " + postScore);
				FacebookBase.Instance.PostMessage(
					"me",
					_Instance.postText.text,
					"http://www.facebook.com/captaindairy?sk=app_YOUR_FACEBOOK_APP_ID",
					"Score: " + postScore,
					null,
					null,
					"http://files.studio.example/client/game/share_picture.png"
				);
			}
			else {
                btnPostFacebook.gameObject.SetActiveRecursively(true);
				btnOpenPostFacebook.gameObject.SetActiveRecursively(true);
			}
		});
		
        // Both post buttons are hidden as soon as the login request is issued, so a second tap
        // cannot start another post; the callback re-enables them only if login fails.
        btnPostFacebook.gameObject.SetActiveRecursively(false);
		btnOpenPostFacebook.gameObject.SetActiveRecursively(false);
		
		_postScreen.Hide();
	}
	
	private void OnSyncFriendList() {
		AudioController.PlaySoundFX(AudioController.SoundFX.buttonClick1);
		
		// Same flow as OnFacebookPost: capture the score, report it once logged in, otherwise show
		// the sync button again.
		int postScore = _gameOverScore;
		FacebookBase.Instance.LogInAutomatically(() => 
		{
			if (FacebookBase.Instance.IsLoggedIn()) {
				GameService.ReportScore(postScore, true);
			}
			else { 
				btnFriendListSync.gameObject.SetActiveRecursively(true);
			}
		});
		
		btnFriendListSync.gameObject.SetActiveRecursively(false);
	}
	
	void OnTwitterTweet() {
		
		AudioController.PlaySoundFX(AudioController.SoundFX.buttonClick1);
		
		// The loading icon replaces the Twitter icon until OnTwitterLoggedIn swaps them back,
		// whether or not login succeeded.
		_twitterLoadIcon.renderer.enabled = true;
		_twitterIcon.renderer.enabled = false;
		
		// OnTwitterLoggedIn is passed as the completion callback, so the tweet is sent only after
		// the login attempt ends.
		TwitterBase.Instance.LogIn(OnTwitterLoggedIn);
		
		btnOpenTweet.gameObject.SetActiveRecursively(false);
		
	}
	
	private void OnTwitterLoggedIn() {
		
		_twitterLoadIcon.renderer.enabled = false;
		_twitterIcon.renderer.enabled = true;
	
		
		// On success the tweet text prepared by OpenTweetScreen is posted and the tweet screen
		// closes; on failure the open-tweet button hidden in OnTwitterTweet is shown again
		// together with the tweet button.
		if (TwitterBase.Instance.IsLoggedIn())
		
		{
			// post message to twitter feed
			TwitterBase.Instance.PostMessage(_Instance.tweetText.text);
			_Instance._tweetScreen.Hide();
		}
		else {
			btnOpenTweet.gameObject.SetActiveRecursively(true);
			btnTweet.gameObject.SetActiveRecursively(true);
		}
	}
	
	private void OnTwitterMessageBoxClosed(bool value)
	{
		btnTweet.gameObject.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// The post text is rebuilt from `_gameOverScore` each time the screen opens, so SetScore has
	/// to run first for the text to carry the current score.
	/// </summary>
	public static void OpenPostScreen() {

		_Instance.postText.text = "Jeg har brukt den stramme magemuskel og fått " + _Instance._gameOverScore + " poeng i Captain Dairy Six Pack!";
		AudioController.PlaySoundFX(AudioController.SoundFX.buttonClick1);
		_Instance._postScreen.Show();
	}
	
	public static void OnCancelPost() {
		AudioController.PlaySoundFX(AudioController.SoundFX.buttonClick1);
		_Instance._postScreen.Hide();
	}
	
	/// <summary>
	/// Like OpenPostScreen, but the text has hashtags added and the tweet button is reactivated, in
	/// case an earlier attempt left it hidden.
	/// </summary>
	public static void OpenTweetScreen() {

		_Instance.tweetText.text = "Jeg har brukt den stramme magemuskel og fått " + _Instance._gameOverScore + " poeng i Captain Dairy Six Pack! #captaindairy #captaindairysixpack";
		AudioController.PlaySoundFX(AudioController.SoundFX.buttonClick1);
		_Instance._tweetScreen.Show();
		_Instance.btnTweet.gameObject.SetActiveRecursively(true);
	}
	
	public static void OnCancelTweet() {
		AudioController.PlaySoundFX(AudioController.SoundFX.buttonClick1);
		_Instance._tweetScreen.Hide();
	}
	
	/// <summary>
	/// Both website methods play the click sound and then hand a fixed address to
	/// Application.OpenURL.
	/// </summary>
	public static void OpenValneZoWebsite() {
		AudioController.PlaySoundFX(AudioController.SoundFX.buttonClick1);
		Application.OpenURL("http://www.gamestudio.example");
	}
	
	public static void OpenHyperWebsite() {
		AudioController.PlaySoundFX(AudioController.SoundFX.buttonClick1);
		Application.OpenURL("http://www.agency.example");
	}
}
