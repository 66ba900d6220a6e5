using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Rules of the combos and the balls: BallCombo's four matchers, exit swipes and replay swipes,
/// BallManager's choice among combos and its start window, and Ball's reading of swipes.
/// </summary>
public class ComboRuleTests
{
	/// <summary>The game's combos as GameSetup makes them, by identifier.</summary>
	static BallCombo Combo(string __identifier)
	{
		World.Fresh();
		new GameObject("BallManager").AddComponent<BallManager>();
		GameSetup.SetupGameCombos();
		return BallManager.Instance.combos.Find(c => c.identifier == __identifier);
	}

	/// <summary>One bounce step: each ball's side (0: no bounce) and exit swipe, then the check.</summary>
	static bool Step(BallCombo __combo, int __left, int __right, int __leftSwipeX, int __leftSwipeY)
	{
		__combo.RegisterBall(0, __left, new Vector2I(__leftSwipeX, __leftSwipeY));
		__combo.RegisterBall(1, __right, new Vector2I(0, 0));
		return __combo.CheckCombo();
	}

	/// <summary>Steps of (left, right) sides with no exit swipes: "." for a step, "!" for a completion.</summary>
	static string Play(BallCombo __combo, params int[] __sides)
	{
		string result = "";
		for (int i = 0; i < __sides.Length; i += 2)
			result += Step(__combo, __sides[i], __sides[i + 1], 0, 0) ? "!" : ".";
		return result;
	}

	[Fact]
	public void Combo_MatchesPlainSwappedMirroredAndBoth()
	{
		BallCombo combo = Combo("colorconfusion");
		Assert.Equal("....!", Play(combo, -1, 1, 1, 0, -1, -1, 0, 1, -1, 1));
		Assert.Equal("....!", Play(combo, 1, -1, 0, 1, -1, -1, 1, 0, 1, -1));
		Assert.Equal("....!", Play(combo, 1, -1, -1, 0, 1, 1, 0, -1, 1, -1));
		Assert.Equal("....!", Play(combo, -1, 1, 0, -1, 1, 1, -1, 0, -1, 1));

		// Without swapping and mirroring, only the plain order counts.
		combo.Reset();
		combo.allowSwappedAndMirrored = false;
		Assert.Equal(".....", Play(combo, 1, -1, 0, 1, -1, -1, 1, 0, 1, -1));
		Assert.Equal("....!", Play(combo, -1, 1, 1, 0, -1, -1, 0, 1, -1, 1));
	}

	[Fact]
	public void Combo_MismatchRestartsOnTheFirstEntry()
	{
		// (-1,0),(1,0): a second (-1,0) fits the first entry again, so the next (1,0) completes.
		BallCombo combo = Combo("skimmedmilk");
		Assert.Equal("..!", Play(combo, -1, 0, -1, 0, 1, 0));
		// A step that fits neither restarts at 0.
		Assert.Equal("...", Play(combo, -1, 0, 0, 0, 1, 0));
	}

	[Fact]
	public void Combo_ExitSwipesMustFitANegativeYIsFree()
	{
		// The left ball must leave low and straight (0,0); the right ball has no exit swipe.
		BallCombo milk = Combo("skimmedmilk");
		Play(milk, -1, 0);
		Assert.False(Step(milk, 1, 0, 1, 0));
		// The failed exit started the matcher over.
		Assert.False(Step(milk, 1, 0, 0, 0));
		milk.Reset();
		Play(milk, -1, 0);
		Assert.True(Step(milk, 1, 0, 0, 0));
		// Mirrored, the exit's x is flipped: (0,0) still fits.
		Play(milk, 1, 0);
		Assert.True(Step(milk, -1, 0, 0, 0));

		// (0,-1): straight, high or low.
		BallCombo twin = Combo("twinmixedmess");
		Play(twin, -1, 1, 1, -1);
		Assert.True(Step(twin, -1, 1, 0, 1));
		Play(twin, -1, 1, 1, -1);
		Assert.True(Step(twin, -1, 1, 0, 0));
		Play(twin, -1, 1, 1, -1);
		Assert.False(Step(twin, -1, 1, 1, 1));
	}

	static string Swipes(Vector2[] __swipes)
	{
		List<string> parts = new List<string>();
		foreach (Vector2 swipe in __swipes)
			parts.Add(swipe.x + "," + swipe.y);
		return string.Join(" ", parts);
	}

	[Fact]
	public void Combo_BuildsReplaySwipes()
	{
		BallCombo combo = Combo("skimmedmilk");
		// A 0 makes the swipe high; the next side ends it: straight on the same side, else toward it.
		Assert.Equal("1,1", Swipes(combo.BuildSingleBallSwipes(new List<int> { -1, 0, 1 })));
		Assert.Equal("0,0 -1,0", Swipes(combo.BuildSingleBallSwipes(new List<int> { 1, 1, -1 })));
		Assert.Equal("0,1", Swipes(combo.BuildSingleBallSwipes(new List<int> { -1, 0, -1 })));
		// Ending on 0 still gives the pending high swipe.
		Assert.Equal("0,1", Swipes(combo.BuildSingleBallSwipes(new List<int> { 1, 0 })));

		Vector2[] left, right;
		// A single-ball combo whose right side starts at 0 gets no start added.
		Assert.False(combo.BuildComboSwipes(out left, out right));
		Assert.Equal("1,0", Swipes(left));

		// (0,1),(-1,0),(0,1),(-1,0): starting at centre adds (-1,1) in front.
		BallCombo coaster = Combo("rollercoaster");
		Assert.True(coaster.BuildComboSwipes(out left, out right));
		Assert.Equal("0,1 0,1", Swipes(left));
		Assert.Equal("0,0 0,1 0,1", Swipes(right));
	}

	/// <summary>The main menu, then the game started with Enter, before any ball is chosen.</summary>
	static Example.Host Game()
	{
		Example.Host host = World.MainMenu();
		host.Key(KeyCode.Return);
		host.Wait(2);
		return host;
	}

	/// <summary>
	/// Low bounces of the left ball: each key is pressed while the ball falls toward its next bounce;
	/// the combo check after that bounce has run when this returns.
	/// </summary>
	static void Bounces(Example.Host __host, params KeyCode[] __keys)
	{
		foreach (KeyCode key in __keys)
		{
			__host.Key(key);
			__host.Wait(1.2f);
		}
	}

	[Fact]
	public void Manager_TheHighestOfCombosCompletedTogetherWins()
	{
		Example.Host host = Game();
		// S drops the left ball. Sides -1, 1, -1 and a straight exit: the half'n'half (20) and the mirrored skimmed milk
		// (10) complete on the same check.
		Bounces(host, KeyCode.S, KeyCode.D, KeyCode.A, KeyCode.S);
		Assert.Contains("game/ComboMessage1/TXT: The\nHalf'n'half", host.Texts());
		Assert.Contains("game/TXT_GameScore: 35", host.Texts());
	}

	[Fact]
	public void Manager_AComboThatMayNotRepeatIsSkipped()
	{
		Example.Host host = Game();
		Bounces(host, KeyCode.S, KeyCode.D, KeyCode.S);
		Assert.Contains("game/ComboMessage1/TXT: The\nSkimmed\nMilk", host.Texts());
		Assert.Contains("game/TXT_GameScore: 20", host.Texts());
		// The mirrored skimmed milk right after is not scored.
		Bounces(host, KeyCode.A, KeyCode.S);
		Assert.Contains("game/TXT_GameScore: 30", host.Texts());
	}

	[Fact]
	public void Manager_SingleBallCombosResetWithTwoBalls()
	{
		// The skimmed milk's bounces, fed while the chosen balls fall: it completes with one ball only.
		foreach (int balls in new int[] { 1, 2 })
		{
			Example.Host host = Game();
			host.Key(KeyCode.S);
			if (balls == 2)
				host.Key(KeyCode.K);
			host.Wait(0.6f);
			BallManager manager = BallManager.Instance;
			Assert.Equal(balls, manager.ballCount);
			manager.RegisterBounce(0, -1, new Vector2I(1, 0));
			manager.UpdateComboCheckTime(Time.time, 0.1f);
			host.Wait(0.1f);
			manager.RegisterBounce(0, 1, new Vector2I(0, 0));
			host.Wait(0.1f);
			Assert.Contains("game/TXT_GameScore: " + (balls == 1 ? 20 : 10), host.Texts());
		}
	}

	[Fact]
	public void Manager_BallsChosenWithinHalfASecondStartTogether()
	{
		Example.Host host = Game();
		Ball left = BallManager.Instance.balls[0], right = BallManager.Instance.balls[1];
		host.Key(KeyCode.S);
		host.Wait(0.3f);
		host.Key(KeyCode.K);
		while (!left.gameObject.active)
			Engine.Frame();
		Assert.True(right.gameObject.active);
		Assert.Equal(left.simPos.y, right.simPos.y);

		// Chosen later, the right ball waits for the left ball's next bounce.
		host = Game();
		left = BallManager.Instance.balls[0];
		right = BallManager.Instance.balls[1];
		host.Key(KeyCode.S);
		host.Wait(0.7f);
		host.Key(KeyCode.K);
		host.Key(KeyCode.S);
		host.Wait(0.8f);
		Assert.False(right.gameObject.active);
		host.Wait(0.3f);
		Assert.True(right.gameObject.active);
	}

	static string Dir(Ball __ball)
	{
		return __ball.willBounce ? __ball.bounceDir.x + "," + __ball.bounceDir.y : "none";
	}

	[Fact]
	public void Ball_SwipeAngleAndLengthGiveTheBounce()
	{
		Example.Host host = Game();
		host.Key(KeyCode.S);
		host.Wait(0.6f);
		Ball ball = BallManager.Instance.balls[0];
		// While the ball falls, each swipe replaces the last. Lengths are in screen heights (640).
		host.Tap(480, 320);
		Assert.Equal("0,0", Dir(ball));
		host.Swipe(480, 200, 530, 400, 0.1f); // 14° from up: high and straight
		Assert.Equal("0,1", Dir(ball));
		host.Swipe(480, 200, 380, 300, 0.1f); // 45° to the left: high and sideways
		Assert.Equal("-1,1", Dir(ball));
		host.Swipe(480, 200, 680, 250, 0.1f); // 76°: low and sideways
		Assert.Equal("1,0", Dir(ball));
		host.Swipe(480, 200, 480, 250, 0.1f); // 50 pixels, under a tenth of the height: a tap
		Assert.Equal("0,0", Dir(ball));
	}

	[Fact]
	public void Ball_WithTwoBallsASwipeCountsOnItsOwnSideAndAMissedBounceKills()
	{
		Example.Host host = Game();
		host.Key(KeyCode.S);
		host.Key(KeyCode.K);
		host.Wait(0.6f);
		Ball left = BallManager.Instance.balls[0], right = BallManager.Instance.balls[1];
		host.Swipe(700, 200, 700, 400, 0.1f);
		Assert.Equal("none", Dir(left));
		Assert.Equal("0,1", Dir(right));
		// Starting on the middle line, a swipe belongs to neither.
		host.Swipe(480, 200, 680, 250, 0.1f);
		Assert.Equal("none", Dir(left));
		Assert.Equal("0,1", Dir(right));

		host.Wait(1);
		Assert.True(left.dead);
		Assert.False(right.dead);
	}
}
