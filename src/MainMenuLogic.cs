/*
 * Runs the main menu scene. Awake registers the one live instance, and static entry points called
 * by button handlers rely on it. Each scene-changing entry point aborts the menu animation, plays
 * a click, fades the screen in, then loads the target scene and fades out inside the fade
 * callback. Start sets the game service salt, wires the Facebook and Twitter buttons and triggers
 * one Facebook auto-login per run. Update polls login state every frame to relabel the buttons,
 * and quits on Escape.
 */
using UnityEngine;
using System.Collections;

public class MainMenuLogic : MonoBehaviour
{
	public Renderer fenlaTorDrink;
	
	private InputButton btnFacebook;

	BitmapText _facebookStatusText;
	BitmapText _twitterStatusText;
	BitmapText _closeSocialText;

	bool _showSosial = true;

	Hideable _btnSosial;
	Hideable _gamecenterPod;

	/// <summary>
	/// Static, so it survives scene reloads: returning to the menu does not repeat the Facebook
	/// auto-login.
	/// </summary>
	static bool _didAutoLogin;

	/// <summary>
	/// Set in Awake and used without a null check, so the static properties throw if read or
	/// written before a MainMenuLogic has awoken.
	/// </summary>
	private static MainMenuLogic _Instance = null;

	/// <summary>
	/// Write-only switch that shows or hides the game center pod through its Hideable.
	/// </summary>
	public static bool OpenGameCenterPod
	{
		set
		{
			if (value)
			{
				_Instance._gamecenterPod.Show();
			}
			else
			{
				_Instance._gamecenterPod.Hide();
			}
		}
	}


	public static void StartGame()
	{
		FenlaTor_MainMenu_Animation.Abort();
		AudioController.SetMusicState(AudioController.musicStates.game);
		AudioController.PlaySoundFX(AudioController.SoundFX.buttonClick1);
		// The scene load sits in the fade-in callback, so the level switch happens behind the fade
		// and FadeOut then reveals the new scene.
		ScreenFade.Instance.FadeIn(delegate ()
		{
			// Static flag set before LoadLevel so the game scene can read which mode to start in.
			GameSetup.tutorial = false;
			Application.LoadLevel("game");
			ScreenFade.Instance.FadeOut(null);
		}, true);
	}

	/// <summary>
	/// When true, the social button is shown and the label becomes "Lukk". When false, the button
	/// is hidden and its label invites the player in.
	/// </summary>
	public static bool ShowSosial
	{
		get
		{
			return _Instance._showSosial;
		}
		set
		{
			_Instance._showSosial = value;

			if (_Instance._showSosial)
			{
				_Instance._closeSocialText.text = "Lukk";
				_Instance._btnSosial.Show();
			}
			else
			{
				_Instance._closeSocialText.text = "Vær Sosial";
				_Instance._btnSosial.Hide();
			}
		}
	}

	public static void StartTutorial()
	{
		AudioController.SetMusicState(AudioController.musicStates.noMusic);

		FenlaTor_MainMenu_Animation.Abort();
		AudioController.PlaySoundFX(AudioController.SoundFX.buttonClick1);
		ScreenFade.Instance.FadeIn(delegate ()
		{
			GameSetup.tutorial = true;
			Application.LoadLevel("game");
			ScreenFade.Instance.FadeOut(null);
		}, true);
	}

	public static void StartComboOverview()
	{
		AudioController.SetMusicState(AudioController.musicStates.game);

		FenlaTor_MainMenu_Animation.Abort();
		AudioController.PlaySoundFX(AudioController.SoundFX.buttonClick1);
		ScreenFade.Instance.FadeIn(delegate ()
		{
			Application.LoadLevel("combooverview");
			ScreenFade.Instance.FadeOut(null);
		}, true);
	}

	public static void StartInfoScreen()
	{
		FenlaTor_MainMenu_Animation.Abort();
		AudioController.PlaySoundFX(AudioController.SoundFX.buttonClick1);
		ScreenFade.Instance.FadeIn(delegate ()
		{
			// Only a width of exactly 480 picks the low-res credits; any other width, larger or
			// smaller, loads Credit.
			if (Screen.width == 480)
			{
				Application.LoadLevel("LowRes_Credit");
			}
			else
			{
				Application.LoadLevel("Credit");
			}
			ScreenFade.Instance.FadeOut(null);
		}, true);
	}

	public static void StartMainMenu()
	{
		AudioController.SetMusicState(AudioController.musicStates.noMusic);

		FenlaTor_MainMenu_Animation.Abort();
		AudioController.PlaySoundFX(AudioController.SoundFX.buttonClick1);
		ScreenFade.Instance.FadeIn(delegate ()
		{
			Application.LoadLevel("MainMenu");
			ScreenFade.Instance.FadeOut(null);
		}, true);
	}

	public static void GameCenterScoreBoard()
	{
		AudioController.PlaySoundFX(AudioController.SoundFX.buttonClick1);
	}

	public static void GameCenterAchievements()
	{
		AudioController.PlaySoundFX(AudioController.SoundFX.buttonClick1);
	}

	public static void ShowFacebookHighscore()
	{
		FenlaTor_MainMenu_Animation.Abort();
		AudioController.PlaySoundFX(AudioController.SoundFX.buttonClick1);
		ScreenFade.Instance.FadeIn(delegate ()
		{
			GameSetup.tutorial = true;
			Application.LoadLevel("highscore_facebook");
			ScreenFade.Instance.FadeOut(null);
		}, true);
	}

	public static void FacebookLogin()
	{
		AudioController.PlaySoundFX(AudioController.SoundFX.buttonClick1);
		// Acts as a toggle: a logged-in user is logged out, otherwise a login starts with
		// OnLoginComplete as its callback.
		if (FacebookBase.Instance.IsLoggedIn())
		{
			FacebookBase.Instance.LogOut();
		}
		else
		{
			FacebookBase.Instance.LogIn(new FacebookBase.FacebookDelegate(OnLoginComplete));
		}
	}

	public static void TwitterLogin()
	{
		AudioController.PlaySoundFX(AudioController.SoundFX.buttonClick1);
		if (TwitterBase.Instance.IsLoggedIn())
		{
			TwitterBase.Instance.LogOut();
		}
		else
		{
			// No callback is passed, so nothing is logged here; the label still changes through
			// Update's polling.
			TwitterBase.Instance.LogIn(null);
		}
	}

	static void OnLoginComplete()
	{
		// The callback takes no result, so success is read back from the login state.
		if (FacebookBase.Instance.IsLoggedIn())
		{
			Debug.Log("Facebook login succeeded");
		}
		else
		{
			Debug.LogError("Facebook login failed!");
		}
	}

	void Awake()
	{
		_Instance = this;

		_btnSosial = Support.FindObjectOfType<Hideable>("BTN_Sosial");
		_gamecenterPod = Support.FindObjectOfType<Hideable>("POD_GameCenter");

		// The pod starts inactive along with all its children.
		_gamecenterPod.gameObject.SetActiveRecursively(false);
		_facebookStatusText = Support.FindObjectOfType<BitmapText>("TXT_Facebook");
		_twitterStatusText = Support.FindObjectOfType<BitmapText>("TXT_Twitter");
		_closeSocialText = Support.FindObjectOfType<BitmapText>("TXT_Sosial");

		BitmapText txtVersion = Support.FindObjectOfType<BitmapText>("TXT_Version");
		txtVersion.text = Settings.Version;
	}

	protected IEnumerator Start()
	{
		GameService.Init();
		// The salt comes from a StringContainer asset; if the asset is missing or of another type,
		// `as` gives null and the next line throws.
		StringContainer __gameServiceSalt = Resources.Load("GameService", typeof(StringContainer)) as StringContainer;
		GameService.salt = __gameServiceSalt.str;

		GameObject.Find("POD_SCORE").SetActiveRecursively(false);

		btnFacebook = Support.FindObjectOfType<InputButton>("BTN_Facebook");
		btnFacebook.SetHandler(FacebookLogin);

		InputButton btnTwitter = Support.FindObjectOfType<InputButton>("BTN_Twitter");
		btnTwitter.SetHandler(TwitterLogin);

		if (!_didAutoLogin)
		{
			FacebookBase.Instance.AutoLogin();
			_didAutoLogin = true;
		}

		// Makes Start a coroutine, so the completion log appears one frame later.
		yield return null;

		Debug.Log("MainMenuLogic.Start() complete");
	}


	void Update()
	{
		bool isLoggedIn = FacebookBase.Instance.IsLoggedIn();

		// Checked first, so a logged-in state wins over a pending one and the working label shows
		// only while not logged in.
		if (isLoggedIn)
		{
			_facebookStatusText.text = "Logg ut";
		}
		else if (FacebookBase.Instance.IsWorking())
		{
			_facebookStatusText.text = "Jobber...";
		}
		else
		{
			_facebookStatusText.text = "Logg inn";
		}

		bool twitterStatus = TwitterBase.Instance.IsLoggedIn();
		if (twitterStatus)
		{
			_twitterStatusText.text = "Logg ut";
		}
		else
		{
			_twitterStatusText.text = "Logg inn";
		}

		// Handle menu exit
		if (InputProxy.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
}
