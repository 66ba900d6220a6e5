using System;
using System.Collections.Generic;
using System.Net.Http;
using UnityEngine;
using Xunit;

/// <summary>
/// The main menu's jobs, played through the example's levels: friends' highscore, sign-in toggles,
/// credits, the record pod, the keyboard menus and the message box; then the rules they rest on.
/// </summary>
public class MenuJobTests
{
	/// <summary>The offline sign-in's player (FacebookDefault marks the second test user as the player).</summary>
	const string PLAYER = "1000000002";

	/// <summary>The social back end's name, as the record pod shows it.</summary>
	static readonly string SOCIAL_BACKEND = new FacebookScoreManager().backEndName;

	/// <summary>Registers a score for a social id on the server, as the game's score report does (correct hash).</summary>
	static void SeedScore(string __id, int __score)
	{
		string hash = GameServer.MD5Sum(GameServer.Salt + __score + __id);
		string url = Environment.GetEnvironmentVariable("GAME_SERVER") + "/score_register.php?score=" + __score + "&id_facebook=" + __id + "&hash=" + hash;
		using (HttpClient client = new HttpClient())
			Assert.Equal("ok", client.GetStringAsync(url).Result);
	}

	/// <summary>
	/// A new start of the program on a machine that kept these PlayerPrefs from an earlier run,
	/// taken past the splash to the main menu, as World.MainMenu does.
	/// </summary>
	static Example.Host StartWithPrefs(int __autoLogin, int __localScore)
	{
		Example.Host host = new Example.Host();
		host.Start(false, 960, 640);
		PlayerPrefs.SetInt("facebookautologin", __autoLogin);
		PlayerPrefs.SetInt("localscore", __localScore);
		host.Wait(1);
		host.Key(KeyCode.Return);
		host.Wait(2);
		return host;
	}

	static Transform Row(int __index)
	{
		return GameObject.Find("highscore_facebook/Highscore").transform.Find("BTN_" + __index);
	}

	/// <summary>A text shown in a row of the friends' list.</summary>
	static string RowText(Example.Host __host, int __index, string __child)
	{
		return World.Text(__host, "highscore_facebook/Highscore/BTN_" + __index + "/" + __child);
	}

	static string PodType()
	{
		return GameObject.Find("MainMenu/POD_Record/IMG_Type").GetComponent<SpriteImage>().currentAnimationByName;
	}

	// ---- jobs ----

	[Fact]
	public void FriendsHighscore_SortedByServerScores_PlayerHighlighted_CloseReturnsToMenu()
	{
		GameServer server = World.StartServer();
		try
		{
			Example.Host host = World.MainMenu();
			SeedScore("1000000009", 70);
			SeedScore("1000000005", 50);
			SeedScore(PLAYER, 30);

			host.TapObject("MainMenu/BTN_Highscore");
			host.Wait(0.7f);
			Assert.Equal("highscore_facebook", Application.loadedLevelName);
			Assert.StartsWith("Henter venneliste", World.Text(host, "highscore_facebook/Highscore/TXT_Loading"));
			host.Wait(2);

			// All ten friends, highest first, each with place and score; the loading text is gone.
			Assert.Null(World.Text(host, "highscore_facebook/Highscore/TXT_Loading"));
			Assert.Equal(10, GameObject.Find("highscore_facebook/Highscore").transform.childCount);
			Assert.Equal(new[] { "Test User Nine", "Test User Five", "Test User Two" },
				new[] { RowText(host, 0, "TXT_Name"), RowText(host, 1, "TXT_Name"), RowText(host, 2, "TXT_Name") });
			Assert.Equal("1", RowText(host, 0, "TXT_POS"));
			Assert.Equal("Poengsum: 70", RowText(host, 0, "TXT_Score"));
			Assert.Equal("3", RowText(host, 2, "TXT_POS"));
			Assert.Equal("Poengsum: 30", RowText(host, 2, "TXT_Score"));
			Assert.Equal("Poengsum: 0", RowText(host, 9, "TXT_Score"));
			for (int i = 0; i < 10; i++)
				Assert.Equal(i == 2 ? "down" : "up", Row(i).GetComponent<SpriteImage>().currentAnimationByName);

			host.TapObject("highscore_facebook/BTN_Close");
			host.Wait(1);
			Assert.Equal("MainMenu", Application.loadedLevelName);
			Assert.Equal("Spill", World.Text(host, "MainMenu/BTN_Start/TXT"));
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void SignIns_InAndOut_AutoLoginOnNextStart()
	{
		GameServer server = World.StartServer();
		try
		{
			World.Fresh();
			Example.Host host = StartWithPrefs(0, 0);
			Assert.Equal("Logg inn", World.Text(host, "MainMenu/BTN_Sosial/BTN_Facebook/TXT_Facebook"));
			Assert.Equal("Logg inn", World.Text(host, "MainMenu/BTN_Sosial/BTN_Twitter/TXT_Twitter"));

			host.TapObject("MainMenu/BTN_Sosial/BTN_Facebook");
			host.Wait(0.5f);
			Assert.Equal("Jobber...", World.Text(host, "MainMenu/BTN_Sosial/BTN_Facebook/TXT_Facebook"));
			host.Wait(1);
			Assert.Equal("Logg ut", World.Text(host, "MainMenu/BTN_Sosial/BTN_Facebook/TXT_Facebook"));

			// The web sign-in asks the server for the user behind the player's social id.
			host.TapObject("MainMenu/BTN_Sosial/BTN_Twitter");
			host.Wait(1.5f);
			Assert.Equal("Logg ut", World.Text(host, "MainMenu/BTN_Sosial/BTN_Twitter/TXT_Twitter"));
			host.TapObject("MainMenu/BTN_Sosial/BTN_Twitter");
			host.Wait(0.1f);
			Assert.Equal("Logg inn", World.Text(host, "MainMenu/BTN_Sosial/BTN_Twitter/TXT_Twitter"));

			// The next start signs in by itself.
			int autoLogin = PlayerPrefs.GetInt("facebookautologin");
			World.Fresh();
			host = StartWithPrefs(autoLogin, 0);
			host.Wait(1);
			Assert.Equal("Logg ut", World.Text(host, "MainMenu/BTN_Sosial/BTN_Facebook/TXT_Facebook"));

			// Signing out forgets it.
			host.TapObject("MainMenu/BTN_Sosial/BTN_Facebook");
			host.Wait(0.1f);
			Assert.Equal("Logg inn", World.Text(host, "MainMenu/BTN_Sosial/BTN_Facebook/TXT_Facebook"));
			Assert.Equal(0, PlayerPrefs.GetInt("facebookautologin"));
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void Credits_LowResScreenFor480Wide_BackToMenu()
	{
		Example.Host host = World.MainMenu(false, 480, 320);
		host.TapObject("MainMenu/BTN_Info");
		host.Wait(1);
		Assert.Equal("LowRes_Credit", Application.loadedLevelName);
		Assert.EndsWith(" v" + GameSetup.version, World.Text(host, "LowRes_Credit/VersionText"));

		host.TapObject("LowRes_Credit/BTN_Back");
		host.Wait(1);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void RecordPod_ShowsBestRecordAndBackEnd_ServerScoreRaisesIt()
	{
		GameServer server = World.StartServer();
		try
		{
			World.Fresh();
			SeedScore(PLAYER, 40);
			Example.Host host = StartWithPrefs(0, 25);
			Assert.Equal("25", World.Text(host, "MainMenu/POD_Record/TXT_Score"));
			Assert.Equal("Local", PodType());
			Assert.Equal("Mr. Melk", World.Text(host, "MainMenu/POD_Record/TXT_Name"));

			host.TapObject("MainMenu/BTN_Sosial/BTN_Facebook");
			host.Wait(1.5f);
			Assert.Equal("40", World.Text(host, "MainMenu/POD_Record/TXT_Score"));
			Assert.Equal(SOCIAL_BACKEND, PodType());
			Assert.Equal(FacebookBase.Instance.GetSelf().name, World.Text(host, "MainMenu/POD_Record/TXT_Name"));
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void KeyboardMenus_ArrowsMoveMarker_EnterLaunches_EscapeTakesQuitButton()
	{
		Example.Host host = World.MainMenu();
		for (int i = 0; i < 4; i++)
			host.Key(KeyCode.DownArrow);
		host.Wait(1);
		Vector2 info = GameObject.Find("MainMenu/BTN_Info").GetComponent<KeyboardButton>().markerPosition;
		Vector3 marker = GameObject.Find("MainMenu/KeyboardInput").transform.position;
		Assert.True(Vector2.Distance(info, new Vector2(marker.x, marker.y)) < 1f, "marker at " + marker);

		host.Key(KeyCode.Return);
		host.Wait(1);
		Assert.Equal("Credit", Application.loadedLevelName);

		host.Key(KeyCode.Escape);
		host.Wait(1);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.False(Application.hasQuit);
	}

	[Fact]
	public void MessageBox_OkAndCancelButtons()
	{
		Example.Host host = World.MainMenu();
		List<bool> results = new List<bool>();
		MessageBox.Show("Lagre poeng?", "Ja", "Nei", r => results.Add(r));
		host.Wait(0.1f);
		Assert.Equal("Lagre poeng?", World.Text(host, "MessageBox(Clone)/TXT_Message"));
		Assert.Equal("Ja", World.Text(host, "MessageBox(Clone)/BTN_Ok/TXT"));
		Assert.Equal("Nei", World.Text(host, "MessageBox(Clone)/BTN_Cancel/TXT"));

		host.TapObject("MessageBox(Clone)/BTN_Ok");
		Assert.Null(GameObject.Find("MessageBox(Clone)"));

		MessageBox.Show("Lagre poeng?", "Ja", "Nei", r => results.Add(r));
		host.Wait(0.1f);
		host.TapObject("MessageBox(Clone)/BTN_Cancel");
		Assert.Null(GameObject.Find("MessageBox(Clone)"));
		Assert.Equal(new[] { true, false }, results);
	}

	// ---- rules ----

	[Fact]
	public void Highscore_SignInFails_ShowsNotAvailable_NoRows()
	{
		Example.Host host = World.MainMenu(true);
		host.TapObject("MainMenu/BTN_Highscore");
		host.Wait(3);
		Assert.Equal("highscore_facebook", Application.loadedLevelName);
		// The message stays: the dots stop.
		Assert.EndsWith(" ikke tilgjengelig", World.Text(host, "highscore_facebook/Highscore/TXT_Loading"));
		Assert.Equal(2, GameObject.Find("highscore_facebook/Highscore").transform.childCount);
		Assert.Null(Row(0));
	}

	[Fact]
	public void SignIns_AndroidPlayer_BothFailCleanly()
	{
		Example.Host host = World.MainMenu(true);
		List<string> errors = new List<string>();
		Debug.logged = s => { if (s.Contains("Exception")) errors.Add(s); };
		try
		{
			host.TapObject("MainMenu/BTN_Sosial/BTN_Facebook");
			host.TapObject("MainMenu/BTN_Sosial/BTN_Twitter");
			host.Wait(2);
			Assert.Equal("Logg inn", World.Text(host, "MainMenu/BTN_Sosial/BTN_Facebook/TXT_Facebook"));
			Assert.Equal("Logg inn", World.Text(host, "MainMenu/BTN_Sosial/BTN_Twitter/TXT_Twitter"));
			Assert.Equal(0, PlayerPrefs.GetInt("facebookautologin"));
			Assert.Empty(errors);
		}
		finally
		{
			Debug.logged = null;
		}
	}

	[Fact]
	public void TwitterWebSignIn_FailsWithoutSocialIdOrServer()
	{
		Example.Host host = World.MainMenu();
		// No server: the request fails.
		host.TapObject("MainMenu/BTN_Sosial/BTN_Twitter");
		host.Wait(1.5f);
		Assert.Equal("Logg inn", World.Text(host, "MainMenu/BTN_Sosial/BTN_Twitter/TXT_Twitter"));

		// Server, but not signed in to the social network: no id, the server answers FAILURE.
		GameServer server = World.StartServer();
		try
		{
			host.TapObject("MainMenu/BTN_Sosial/BTN_Twitter");
			host.Wait(1.5f);
			Assert.Equal("Logg inn", World.Text(host, "MainMenu/BTN_Sosial/BTN_Twitter/TXT_Twitter"));
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void RecordPod_NoRecord_TieGoesToSocial_HighscoreRaisesIt_SignOutFallsBackToLocal()
	{
		World.Fresh();
		Example.Host host = StartWithPrefs(0, 0);
		Assert.Equal("0", World.Text(host, "MainMenu/POD_Record/TXT_Score"));
		Assert.Equal("N/A", PodType());

		GameServer server = World.StartServer();
		try
		{
			World.Fresh();
			SeedScore(PLAYER, 40);
			host = StartWithPrefs(0, 40);
			host.TapObject("MainMenu/BTN_Sosial/BTN_Facebook");
			host.Wait(1.5f);
			Assert.Equal(SOCIAL_BACKEND, PodType());
			Assert.Equal(FacebookBase.Instance.GetSelf().name, World.Text(host, "MainMenu/POD_Record/TXT_Name"));

			// A higher score on the server, seen in the friends' list while signed in, raises the record.
			SeedScore(PLAYER, 90);
			host.TapObject("MainMenu/BTN_Highscore");
			host.Wait(2);
			host.TapObject("highscore_facebook/BTN_Close");
			host.Wait(1);
			Assert.Equal("90", World.Text(host, "MainMenu/POD_Record/TXT_Score"));
			Assert.Equal(SOCIAL_BACKEND, PodType());
			Assert.Equal(FacebookBase.Instance.GetSelf().name, World.Text(host, "MainMenu/POD_Record/TXT_Name"));

			host.TapObject("MainMenu/BTN_Sosial/BTN_Facebook");
			host.Wait(0.1f);
			Assert.Equal("Local", PodType());
			Assert.Equal("Mr. Melk", World.Text(host, "MainMenu/POD_Record/TXT_Name"));
			Assert.Equal("40", World.Text(host, "MainMenu/POD_Record/TXT_Score"));
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void KeyboardMenu_SecondaryNeighbour_NoNeighbour_CheckButtonFlips_EscapeQuitsMainMenu()
	{
		Example.Host host = World.MainMenu();
		KeyboardInput keyboard = GameObject.Find("MainMenu/KeyboardInput").GetComponent<KeyboardInput>();
		InputButton sosialToggle = GameObject.Find("MainMenu/BTN_SosialToggle").GetComponent<InputButton>();
		sosialToggle.type = InputButton.ButtonType.Check;
		Hideable sosialPod = GameObject.Find("MainMenu/BTN_Sosial").GetComponent<Hideable>();

		// No neighbour above or left of the start button: the marker stays.
		host.Key(KeyCode.UpArrow);
		host.Key(KeyCode.LeftArrow);
		host.Wait(1);
		Vector2 start = GameObject.Find("MainMenu/BTN_Start").GetComponent<KeyboardButton>().markerPosition;
		Assert.True(Vector2.Distance(start, keyboard.transform.position) < 1f);

		// Enter on a check button flips it, then runs its handler: the social pod hides.
		host.Key(KeyCode.RightArrow);
		host.Key(KeyCode.Return);
		Assert.True(sosialToggle.down);
		Assert.Equal("Vær Sosial", World.Text(host, "MainMenu/BTN_SosialToggle/TXT_Sosial"));
		Assert.Null(GameObject.Find("MainMenu/BTN_Sosial"));

		// Down: the first neighbour is hidden, so the marker goes to the secondary one.
		host.Key(KeyCode.DownArrow);
		host.Wait(1);
		Vector2 gameCenter = GameObject.Find("MainMenu/BTN_GameCenter").GetComponent<KeyboardButton>().markerPosition;
		Assert.True(Vector2.Distance(gameCenter, keyboard.transform.position) < 1f);
		host.Key(KeyCode.Return);
		Assert.NotNull(GameObject.Find("MainMenu/POD_GameCenter"));

		// A menu whose every group is hidden: the marker rests at its start.
		List<string> errors = new List<string>();
		Debug.logged = s => { if (s.Contains("Exception")) errors.Add(s); };
		keyboard.menuGroups[0].hidable = sosialPod;
		host.Wait(0.5f);
		Assert.Equal(new Vector3(480, 320, 0), keyboard.transform.position);

		// The main menu has no quit button: Escape quits the game.
		host.Key(KeyCode.Escape);
		Assert.True(Application.hasQuit);
		Assert.Empty(errors);
	}

	[Fact]
	public void MessageBox_EnterIsOk_EscapeIsCancel_OkOnlyIgnoresEscape()
	{
		Example.Host host = World.MainMenu();
		List<bool> results = new List<bool>();
		MessageBox.Show("A", "Ja", "Nei", r => results.Add(r));
		host.Key(KeyCode.Return);
		MessageBox.Show("B", "Ja", "Nei", r => results.Add(r));
		host.Key(KeyCode.Escape);
		Assert.Equal(new[] { true, false }, results);

		// No cancel text: only OK, centred; Escape leaves the box open.
		MessageBox.Show("C", "OK", null, r => results.Add(r));
		host.Wait(0.1f);
		Assert.Null(GameObject.Find("MessageBox(Clone)/BTN_Cancel"));
		Assert.Equal(0f, GameObject.Find("MessageBox(Clone)/BTN_Ok").transform.localPosition.x);
		host.Key(KeyCode.Escape);
		Assert.NotNull(GameObject.Find("MessageBox(Clone)"));
		host.Key(KeyCode.Return);
		Assert.Null(GameObject.Find("MessageBox(Clone)"));
		Assert.Equal(new[] { true, false, true }, results);
		Assert.False(Application.hasQuit);
	}

	[Fact]
	public void MessageBox_BlocksMenuInputWhileOpen()
	{
		Example.Host host = World.MainMenu();
		MessageBox.Show("Vent", "OK", null, null);
		host.Wait(0.1f);
		Assert.False(InputProxy.enabled);

		// The menu's keys and buttons do nothing under the box.
		host.Key(KeyCode.Escape);
		host.Key(KeyCode.DownArrow);
		host.TapObject("MainMenu/BTN_Info");
		host.Wait(1);
		Assert.False(Application.hasQuit);
		Assert.Equal("MainMenu", Application.loadedLevelName);

		// Enter closes the box only; then the menu takes keys again.
		host.Key(KeyCode.Return);
		host.Wait(1);
		Assert.True(InputProxy.enabled);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		host.Key(KeyCode.Escape);
		Assert.True(Application.hasQuit);
	}
}
