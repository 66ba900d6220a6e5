using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The player's jobs, from the first level on: splash, main menu, a game and its end, sharing the
/// score, the tutorial and the combo overview.
/// </summary>
public class GameJobTests
{
	static Ball Green { get { return BallManager.Instance.balls[0]; } }
	static Ball Red { get { return BallManager.Instance.balls[1]; } }

	/// <summary>Runs frames until the ball falls below __height (a move is taken only while it falls).</summary>
	static void FallTo(Ball __ball, float __height)
	{
		float prev = __ball.simPos.y;
		for (int i = 0; i < 600; i++)
		{
			Engine.Frame();
			if (__ball.simPos.y < prev && __ball.simPos.y < __height)
				return;
			prev = __ball.simPos.y;
		}
	}

	/// <summary>The next flight of the ball: its highest point and where it comes down.</summary>
	static Vector2 Flight(Ball __ball)
	{
		// Down to the belly and up again, then over the top and down to 1.2 units, time enough for the next
		// move; the side it comes down on is the nearest whole x.
		FallTo(__ball, 0.5f);
		float apex = 0;
		for (int i = 0; i < 10; i++)
			Engine.Frame();
		float prev = __ball.simPos.y;
		for (int i = 0; i < 600 && !(__ball.simPos.y < prev && __ball.simPos.y < 1.2f); i++)
		{
			prev = __ball.simPos.y;
			Engine.Frame();
			apex = Mathf.Max(apex, __ball.simPos.y);
		}
		return new Vector2(Mathf.Round(__ball.simPos.x), apex);
	}

	/// <summary>The key pressed while the ball falls, and the flight it gives.</summary>
	static Vector2 Move(Example.Host __host, Ball __ball, KeyCode __key)
	{
		FallTo(__ball, 2);
		__host.Key(__key);
		return Flight(__ball);
	}

	static int Count(GameServer __server, string __type, string __data1)
	{
		int count = 0;
		foreach (GameServer.Event e in __server.Events)
			if (e.type == __type && (__data1 == null || e.data1 == __data1))
				count++;
		return count;
	}

	/// <summary>Main menu with the server already there, as a first run on a phone with a network.</summary>
	static Example.Host MainMenuOnline(out GameServer __server)
	{
		__server = World.StartServer();
		return World.MainMenu();
	}

	/// <summary>From the main menu into a game, its first (green) ball dropped and falling.</summary>
	static void StartGame(Example.Host __host)
	{
		__host.Key(KeyCode.Return);
		__host.Wait(2);
		__host.Key(KeyCode.S);
		__host.Wait(0.6f);
	}

	[Fact]
	public void Start_SplashWaitsForAnyKeyThenFadesToMainMenu()
	{
		World.Fresh();
		Example.Host host = new Example.Host();
		host.Start(false, 960, 640);
		host.Wait(5);
		Assert.NotNull(GameObject.Find("Splash_v2b"));
		Assert.Null(GameObject.Find("MainMenu"));

		host.Key(KeyCode.Space);
		// The fade covers the screen first; the menu comes under it.
		Assert.NotNull(GameObject.Find("Splash_v2b"));
		host.Wait(2);
		Assert.Null(GameObject.Find("Splash_v2b"));
		Assert.Equal("Spill", World.Text(host, "MainMenu/BTN_Start/TXT"));
	}

	[Fact]
	public void MainMenu_ShowsVersionAndStatusRegistersNewPlayerEscapeQuits()
	{
		GameServer server;
		Example.Host host = MainMenuOnline(out server);
		try
		{
			Assert.Equal("v1.03", World.Text(host, "MainMenu/TXT_Version"));
			Assert.Equal("Logg inn", World.Text(host, "MainMenu/BTN_Sosial/BTN_Facebook/TXT_Facebook"));
			Assert.Equal("Logg inn", World.Text(host, "MainMenu/BTN_Sosial/BTN_Twitter/TXT_Twitter"));
			GameServer.Event newUser = Assert.Single(server.Events);
			Assert.Equal("newuser", newUser.type);
			Assert.Equal("960x640", newUser.data1);
			Assert.StartsWith("rp_", newUser.id_supplied);

			// The social toggle's label names what a tap does.
			Assert.Equal("Lukk", World.Text(host, "MainMenu/BTN_SosialToggle/TXT_Sosial"));
			host.TapObject("MainMenu/BTN_SosialToggle");
			Assert.Equal("Vær Sosial", World.Text(host, "MainMenu/BTN_SosialToggle/TXT_Sosial"));
			Assert.Null(GameObject.Find("MainMenu/BTN_Sosial"));

			host.Key(KeyCode.Escape);
			Assert.True(Application.hasQuit);
		}
		finally { server.Stop(); }
	}

	[Fact]
	public void Play_BallsSpawnBounceScoreComboAndFail()
	{
		GameServer server;
		Example.Host host = MainMenuOnline(out server);
		try
		{
			host.Key(KeyCode.Return);
			host.Wait(2);
			Assert.Equal("0", World.Text(host, "game/TXT_GameScore"));
			host.Key(KeyCode.S);
			Assert.False(Green.isActive);
			host.Wait(0.6f);
			Assert.True(Green.isActive);

			// Six low straight bounces: +5 each and the combo "Taking No Chances" (10).
			Vector2 low = Move(host, Green, KeyCode.S);
			Assert.Equal(-1, low.x);
			Assert.InRange(low.y, 1.5f, 2f);
			Assert.Equal("5", World.Text(host, "game/TXT_GameScore"));
			for (int i = 0; i < 5; i++)
				Move(host, Green, KeyCode.S);
			Assert.Contains(host.Texts(), line => line.StartsWith("game/ComboMessage") && line.EndsWith("TXT: Taking\nNo\nChances"));
			Assert.Equal("+10", World.Text(host, "game/ComboScore"));
			Assert.Equal("40", World.Text(host, "game/TXT_GameScore"));
			Assert.Equal(1, Count(server, "achievement", "nochances"));

			// High and straight, low to the right, low to the left.
			Vector2 high = Move(host, Green, KeyCode.W);
			Assert.Equal(-1, high.x);
			Assert.InRange(high.y, 6.5f, 7.5f);
			Assert.Equal(1, Move(host, Green, KeyCode.D).x);
			Assert.Equal(-1, Move(host, Green, KeyCode.A).x);
			// A tap: low; a swipe across: sideways; a swipe up: high.
			FallTo(Green, 2);
			host.Tap(300, 300);
			Assert.InRange(Flight(Green).y, 1.5f, 2f);
			FallTo(Green, 2);
			host.Swipe(300, 300, 500, 300, 0.1f);
			Assert.Equal(1, Flight(Green).x);
			FallTo(Green, 2);
			host.Swipe(300, 200, 300, 400, 0.1f);
			Assert.InRange(Flight(Green).y, 6.5f, 7.5f);

			// The red ball by its button drops at the green's next bounce; left alone it is lost.
			host.TapObject("Game_GUI/Game/Top_Right/BTN_Red");
			Move(host, Green, KeyCode.S);
			Assert.True(Red.isActive);
			FallTo(Green, 2);
			host.Key(KeyCode.S);
			host.Wait(0.8f);
			Assert.False(Red.isActive);
			Assert.True(Green.isActive);
			Assert.Contains(host.Texts(), line => line.StartsWith("game/FailMessage") && line.EndsWith("TXT: Mistet\nball!"));
		}
		finally { server.Stop(); }
	}

	[Fact]
	public void GameOver_ShowsScoreKeepsRecordReportsRetriesAndExits()
	{
		GameServer server;
		Example.Host host = MainMenuOnline(out server);
		try
		{
			// Signed in to Facebook, so the server keeps the score under the player's id.
			host.TapObject("MainMenu/BTN_Sosial/BTN_Facebook");
			host.Wait(1.5f);
			StartGame(host);
			Move(host, Green, KeyCode.S);
			host.Wait(3);
			Assert.Equal("Ny rekord: 5", World.Text(host, "Game_GUI/GameOver/Back/TXT_Score"));
			Assert.Equal(5, server.BestScores["1000000002"]);
			GameServer.Event over = Assert.Single(new List<GameServer.Event>(server.Events).FindAll(e => e.type == "gameover"));
			Assert.Equal("5", over.data2);
			Assert.NotNull(GameObject.Find("Game_GUI/GameOver/Back/BTN_OpenPost"));
			Assert.NotNull(GameObject.Find("Game_GUI/GameOver/Back/BTN_OpenTweet"));
			Assert.Null(GameObject.Find("Game_GUI/GameOver/Back/BTN_PoengTilVenneliste"));

			host.TapObject("Game_GUI/GameOver/Back/BTN_Continue");
			Assert.Null(World.Text(host, "Game_GUI/GameOver/Back/TXT_Score"));
			Assert.Equal("0", World.Text(host, "game/TXT_GameScore"));
			host.Key(KeyCode.S);
			host.Wait(4);
			Assert.Equal("Poeng: 0", World.Text(host, "Game_GUI/GameOver/Back/TXT_Score"));
			Assert.Null(GameObject.Find("Game_GUI/GameOver/Back/BTN_OpenPost"));
			Assert.Null(GameObject.Find("Game_GUI/GameOver/Back/BTN_OpenTweet"));

			host.TapObject("Game_GUI/GameOver/Back/BTN_Exit");
			host.Wait(2);
			Assert.Equal("5", World.Text(host, "MainMenu/POD_Record/TXT_Score"));
		}
		finally { server.Stop(); }
	}

	[Fact]
	public void GameOver_PauseHoldsTheBallContinueResumesExitLeavesToMenu()
	{
		Example.Host host = World.MainMenu();
		StartGame(host);
		host.TapObject("Game_GUI/Game/BTN_Pause");
		Vector2 held = Green.simPos;
		host.Wait(3);
		Assert.Equal(held, Green.simPos);
		Assert.Equal("Fortsett", World.Text(host, "Game_GUI/Pause/Back/BTN_Continue/TXT"));

		host.TapObject("Game_GUI/Pause/Back/BTN_Continue");
		Assert.Null(World.Text(host, "Game_GUI/Pause/Back/BTN_Continue/TXT"));
		host.Wait(0.1f);
		Assert.NotEqual(held, Green.simPos);

		host.TapObject("Game_GUI/Game/BTN_Pause");
		host.TapObject("Game_GUI/Pause/Back/BTN_Exit");
		host.Wait(2);
		Assert.Null(GameObject.Find("game"));
		Assert.Equal("Spill", World.Text(host, "MainMenu/BTN_Start/TXT"));
	}

	[Fact]
	public void Share_PostTweetAndFriendListSync()
	{
		GameServer server;
		Example.Host host = MainMenuOnline(out server);
		List<string> log = new List<string>();
		Debug.logged = log.Add;
		try
		{
			StartGame(host);
			Move(host, Green, KeyCode.S);
			host.Wait(3);

			// Signed out, the friend list sync signs in and registers the score again.
			host.TapObject("Game_GUI/GameOver/Back/BTN_PoengTilVenneliste");
			host.Wait(1.5f);
			Assert.Equal(5, server.BestScores["1000000002"]);

			host.TapObject("Game_GUI/GameOver/Back/BTN_OpenPost");
			Assert.Contains("fått 5 poeng", World.Text(host, "Game_GUI/Post/Back/TXT_Post"));
			host.TapObject("Game_GUI/Post/Back/BTN_Post");
			host.Wait(0.5f);
			Assert.Contains("Facebook Graph request: /me/feed/", log);
			Assert.Null(World.Text(host, "Game_GUI/Post/Back/TXT_Post"));

			host.TapObject("Game_GUI/GameOver/Back/BTN_OpenTweet");
			string tweet = World.Text(host, "Game_GUI/Tweet/Back/TXT_Tweet");
			Assert.Contains("fått 5 poeng", tweet);
			host.TapObject("Game_GUI/Tweet/Back/BTN_Tweet");
			host.Wait(1.5f);
			GameServer.Tweet posted = Assert.Single(server.Tweets);
			Assert.Equal("1000000002", posted.user);
			Assert.Equal(tweet, posted.message);
			Assert.Null(World.Text(host, "Game_GUI/Tweet/Back/TXT_Tweet"));
		}
		finally
		{
			Debug.logged = null;
			server.Stop();
		}
	}

	/// <summary>Waits for the tutorial text, checks that the paused ball waits for the move, then makes it.</summary>
	static void Step(Example.Host __host, string __text, KeyCode __wrong, params KeyCode[] __moves)
	{
		for (int i = 0; i < 600 && (World.Text(__host, "game/TutorialText/TXT") ?? "").StartsWith(__text) == false; i++)
			Engine.Frame();
		Assert.StartsWith(__text, World.Text(__host, "game/TutorialText/TXT"));
		__host.Key(__wrong);
		__host.Wait(1);
		Assert.StartsWith(__text, World.Text(__host, "game/TutorialText/TXT"));
		foreach (KeyCode move in __moves)
			__host.Key(move);
		Assert.Null(World.Text(__host, "game/TutorialText/TXT"));
	}

	[Fact]
	public void Tutorial_EachStepWaitsForItsMoveThenTheComboOverview()
	{
		Example.Host host = World.MainMenu();
		host.TapObject("MainMenu/BTN_Tutorial");
		host.Wait(2);
		Assert.StartsWith("Nå skal du lære", World.Text(host, "game/TutorialText/TXT"));
		host.Key(KeyCode.S);
		Step(host, "Før ballen treffer magen", KeyCode.W, KeyCode.S);
		Step(host, "Bra!\nFor å gi ballen et høyere sprett", KeyCode.S, KeyCode.W);
		Step(host, "For å få ballen til å gjøre et lavt sprett", KeyCode.A, KeyCode.D);
		Step(host, "Bra!\nPrøv å swipe den andre veien", KeyCode.D, KeyCode.A);
		Step(host, "For å få ballen til å gjøre et høyt sprett", KeyCode.Q, KeyCode.E);
		Step(host, "Bra!\nPrøv et høyt sprett den andre veien", KeyCode.E, KeyCode.Q);
		Step(host, "Hvis du er flink nok", KeyCode.S, KeyCode.K);
		Step(host, "Fargen på siden", KeyCode.W, KeyCode.S, KeyCode.K);
		Step(host, "La oss prøve et triks!", KeyCode.A, KeyCode.D, KeyCode.J);
		host.Wait(3);
		Assert.Equal("Triks", World.Text(host, "Game_GUI/TutorialOver/Back/BTN_Retry/TXT"));

		host.TapObject("Game_GUI/TutorialOver/Back/BTN_Retry");
		host.Wait(2);
		Assert.Equal("10p", World.Text(host, "ComboOverview_GUI/ComboList/BTN_Taking No Chances/NUM"));
	}

	/// <summary>How often the combo's message comes up in __seconds.</summary>
	static int Shown(Example.Host __host, string __message, float __seconds)
	{
		int count = 0;
		bool shown = false;
		for (float t = 0; t < __seconds; t += Engine.frameStep)
		{
			Engine.Frame();
			bool now = __host.Texts().Exists(line => line.StartsWith("combooverview/ComboMessage") && line.EndsWith("TXT: " + __message));
			if (now && !shown)
				count++;
			shown = now;
		}
		return count;
	}

	[Fact]
	public void ComboOverview_ListsCombosDemosTheChosenArrowsMoveQuitReturns()
	{
		Example.Host host = World.MainMenu();
		host.TapObject("MainMenu/BTN_Combos");
		host.Wait(3);
		List<string> points = host.Texts().FindAll(line => line.StartsWith("ComboOverview_GUI/ComboList/") && line.Contains("/NUM: "));
		Assert.Equal(21, points.Count);
		Assert.Equal("Taking No Chances", World.Text(host, "ComboOverview_GUI/ComboList/BTN_Taking No Chances/TXT"));
		Assert.Equal("10p", World.Text(host, "ComboOverview_GUI/ComboList/BTN_Taking No Chances/NUM"));
		Assert.Equal("1500p", World.Text(host, "ComboOverview_GUI/ComboList/BTN_The Memory Check/NUM"));

		host.TapObject("ComboOverview_GUI/ComboList/BTN_Taking No Chances");
		Assert.Equal(2, Shown(host, "Taking\nNo\nChances", 20));

		host.Key(KeyCode.DownArrow);
		Assert.Equal(1, Shown(host, "The\nHalf'n'half", 8));

		// A swipe up that starts on a button of the list, where the screen shows it, scrolls the list.
		Transform list = GameObject.Find("ComboOverview_GUI/ComboList").transform;
		Renderer button = list.Find("BTN_The Half'n'half").renderer;
		Vector3 start = list.root.GetComponent<Camera>().WorldToScreenPoint(button.bounds.center);
		float top = list.position.y;
		host.Swipe(start.x, start.y, start.x, start.y + 200, 0.2f);
		Assert.True(list.position.y > top + 100);

		host.Key(KeyCode.Escape);
		host.Wait(2);
		Assert.Equal("Spill", World.Text(host, "MainMenu/BTN_Start/TXT"));
	}

	[Fact]
	public void MainMenu_ServerIdAskedForUntilGivenThenKept()
	{
		// Offline at first: no id, so the next visit of the menu asks again; once given, never again.
		Example.Host host = World.MainMenu();
		GameServer server = World.StartServer();
		try
		{
			for (int i = 0; i < 2; i++)
			{
				host.TapObject("MainMenu/BTN_Info");
				host.Wait(2);
				host.TapObject("Credit/BTN_Back");
				host.Wait(2);
			}
			Assert.Equal(1, Count(server, "newuser", null));
		}
		finally { server.Stop(); }
	}

	[Fact]
	public void Share_TweetSignedOutOfFacebookFailsAndTheButtonsComeBack()
	{
		GameServer server;
		Example.Host host = MainMenuOnline(out server);
		try
		{
			StartGame(host);
			Move(host, Green, KeyCode.S);
			host.Wait(3);
			host.TapObject("Game_GUI/GameOver/Back/BTN_OpenTweet");
			// Enter presses the shown tweet screen's first button, Tweet.
			host.Key(KeyCode.Return);
			Assert.Null(GameObject.Find("Game_GUI/GameOver/Back/BTN_OpenTweet"));
			host.Wait(1.5f);
			Assert.Empty(server.Tweets);
			Assert.NotNull(GameObject.Find("Game_GUI/GameOver/Back/BTN_OpenTweet"));
			Assert.NotNull(GameObject.Find("Game_GUI/Tweet/Back/BTN_Tweet"));
		}
		finally { server.Stop(); }
	}
}
