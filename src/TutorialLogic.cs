/*
 * Runs the tutorial as a step counter advanced by game events. Start shows the first prompt and
 * subscribes to ball events. OnBallDown pauses the ball and shows the current step's prompt and
 * demo animation, and OnBallSwipe unpauses it and advances only when the swipe gives that step's
 * required bounce direction. Steps 0–5 teach single-ball taps and swipes, 6–7 bring in the red
 * ball through the right-ball request and spawn events, 8–9 need both balls to bounce correctly at
 * once, and 10 ends the tutorial.
 */
using UnityEngine;

/// <summary>
/// Takes care of all the tutorial logic and phases.
/// </summary>
public static class TutorialLogic
{
	/// <summary>
	/// Runs from 0 to 11; at 11 no handler branch matches, so later events do nothing.
	/// </summary>
	private static int step = 0;
	
	public static void Start()
	{
		GUILogic.ShowRedSpawnKey(false);
		TutorialText.Instance.Show("Nå skal du lære å holde ballene i gang lengst mulig. Trykk på den grønne knappen for å droppe en ball.");
		EventDispatcher.Instance.SendEvent("DropFirstBall", null);
		step = 0;
		BallManager.Instance.allowTwoBalls = false;
		EventDispatcher.Instance.AddHandler("BallDown", OnBallDown);
		EventDispatcher.Instance.AddHandler("RightBallRequested", OnRightBallRequested);
		EventDispatcher.Instance.AddHandler("BallSpawned", OnBallSpawned);
		EventDispatcher.Instance.AddHandler("BallBounce", OnBallBounce);
	}
	
	public static void OnRightBallRequested(string __event, object __param)
	{
		// Only at step 6 does the request advance the tutorial: step becomes 7 and a second ball
		// is spawned.
		if (step == 6) // 2 balls introduced
		{
			TutorialText.Instance.Hide();
			step++;
			BallManager.Instance.ForceSpawnBall();
		}
	}
	
	public static void OnBallSpawned(string __event, object __param)
	{
		GUILogic.HideTutorialKeys();
		TutorialText.Instance.Hide();
		
		// A spawn at step 7 moves to step 8, so the next ball down shows the two-ball prompt.
		if (step == 7)
		{
			step++;
		}
	}
	
	public static void OnBallBounce(string __event, object __param)
	{
	}
	
	public static void OnBallDown(string __event, object __param)
	{
		Ball __ball = __param as Ball;
		
		if (step == 0)
		{
			TutorialText.Instance.ShowAnim("Før ballen treffer magen, trykker du på skjermen for å gi ballen et lite sprett. Prøv dette nå!", "TUTORIAL_Green");
			// The ball stays paused until OnBallSwipe accepts the right swipe and clears pause.
			__ball.pause = true;
			__ball.swipeHandler = OnBallSwipe;
		} else if (step == 1) {
			TutorialText.Instance.ShowAnim("Bra!\nFor å gi ballen et høyere sprett, swiper du fingeren oppover skjermen. Prøv dette nå.", "TUTORIAL_01");
			__ball.pause = true;
			__ball.swipeHandler = OnBallSwipe;
		} else if (step == 2) {
			TutorialText.Instance.ShowAnim("For å få ballen til å gjøre et lavt sprett over til den andre siden av magen, swiper du fingeren horisontalt over skjermen. Prøv dette nå.", "TUTORIAL_02");
			__ball.pause = true;
			__ball.swipeHandler = OnBallSwipe;
		} else if (step == 3) {
			TutorialText.Instance.ShowAnim("Bra!\nPrøv å swipe den andre veien.", "TUTORIAL_03");
			__ball.pause = true;
			__ball.swipeHandler = OnBallSwipe;
		} else if (step == 4) {
			TutorialText.Instance.ShowAnim("For å få ballen til å gjøre et høyt sprett fra den ene til den andre siden av magen, swiper du fingeren på skrå oppover den veien du vil ballen skal sprette.", "TUTORIAL_04");
			__ball.pause = true;
			__ball.swipeHandler = OnBallSwipe;
		} else if (step == 5) {
			TutorialText.Instance.ShowAnim("Bra!\nPrøv et høyt sprett den andre veien", "TUTORIAL_05");
			__ball.pause = true;
			__ball.swipeHandler = OnBallSwipe;
		} else if (step == 6) {
			TutorialText.Instance.Show("Hvis du er flink nok kan du bruke 2 baller. Trykk på den røde knappen for å droppe en rød ball.");
			
			// Step 6 has no swipe branch; it advances only through OnRightBallRequested once two
			// balls are allowed.
			EventDispatcher.Instance.SendEvent("TutorialDrop2RedBall", null);
			__ball.pause = true;
			BallManager.Instance.allowTwoBalls = true;
		} else if (step == 7) {
			
		} else if (step == 8) {
			TutorialText.Instance.ShowAnim("Fargen på siden av skjermen indikerer hvilket område som styrer hvilken ball. Trykk på høyre og venstre side av skjermen for å sprette begge ballene.", "TUTORIAL_GreenAndRed");
			// Both balls are paused and given the handler, because step 8 needs both to bounce
			// together.
			BallManager.Instance.SetBallsPauseStatus(true);
			for (int i = 0; i < BallManager.Instance.balls.Length; i++)
			{
				BallManager.Instance.balls[i].swipeHandler = OnBallSwipe;
			}
		} else if (step == 9) {
			TutorialText.Instance.ShowAnim("La oss prøve et triks!\nSwipe til venstre på høyre side og til høyre på venstre side.", "TUTORIAL_06");
			__ball.pause = true;
			__ball.swipeHandler = OnBallSwipe;
		} else if (step == 10) {
			GUILogic.Instance.ShowTutorialOver();
			EventDispatcher.Instance.SendEvent("TutorialComplete", null);
			AchievementManager.ReportAchievement("tutorialcomplete");
			// Moving to 11 ends the tutorial, so further BallDown events are ignored.
			step++;
		}
	}
	
	public static void OnBallSwipe(Ball __ball)
	{
		if (step == 0) {
			// Step 0 accepts only a pending bounce with direction (0,0), a plain tap. Other swipes
			// return, and the ball stays paused.
			if (__ball.willBounce == false)
				return;
			if (__ball.bounceDir.x != 0 || __ball.bounceDir.y != 0)
				return;
			
			// Player did this right
			__ball.lockCurrentSwipe = true;
			__ball.pause = false;
			__ball.swipeHandler = null;
			step++;
			GUILogic.HideTutorialKeys();
			TutorialText.Instance.Hide();
		} else if (step == 1) {
			if (__ball.willBounce == false)
				return;
			// Steps 1 to 5 need (0,1), (1,0), (-1,0), (1,1) and (-1,1) in turn: up, the two
			// sideways bounces, then the two high diagonal bounces.
			if (__ball.bounceDir.x != 0 || __ball.bounceDir.y != 1)
				return;
			
			// Player did this right
			__ball.lockCurrentSwipe = true;
			__ball.pause = false;
			__ball.swipeHandler = null;
			step++;
			GUILogic.HideTutorialKeys();
			TutorialText.Instance.Hide();
		} else if (step == 2) {
			if (__ball.willBounce == false)
				return;
			if (__ball.bounceDir.x != 1 || __ball.bounceDir.y != 0)
				return;
			
			// Player did this right
			__ball.lockCurrentSwipe = true;
			__ball.pause = false;
			__ball.swipeHandler = null;
			step++;
			GUILogic.HideTutorialKeys();
			TutorialText.Instance.Hide();
		} else if (step == 3) {
			if (__ball.willBounce == false)
				return;
			if (__ball.bounceDir.x != -1 || __ball.bounceDir.y != 0)
				return;
			
			// Player did this right
			__ball.lockCurrentSwipe = true;
			__ball.pause = false;
			__ball.swipeHandler = null;
			step++;
			GUILogic.HideTutorialKeys();
			TutorialText.Instance.Hide();
		} else if (step == 4) {
			if (__ball.willBounce == false)
				return;
			if (__ball.bounceDir.x != 1 || __ball.bounceDir.y != 1)
				return;
			
			// Player did this right
			__ball.lockCurrentSwipe = true;
			__ball.pause = false;
			__ball.swipeHandler = null;
			step++;
			GUILogic.HideTutorialKeys();
			TutorialText.Instance.Hide();
		} else if (step == 5) {
			if (__ball.willBounce == false)
				return;
			if (__ball.bounceDir.x != -1 || __ball.bounceDir.y != 1)
				return;
			
			// Player did this right
			__ball.lockCurrentSwipe = true;
			__ball.pause = false;
			__ball.swipeHandler = null;
			step++;
			GUILogic.HideTutorialKeys();
			TutorialText.Instance.Hide();
		} else if (step == 8) {
			// Counts balls with a pending tap bounce. One tapped ball gives 1 and nothing happens;
			// once the second is tapped the count is 2 and both are released.
			int __count = 0;
			for (int i = 0; i < BallManager.Instance.balls.Length; i++)
			{
				Ball __b = BallManager.Instance.balls[i];
				
				if (__b.willBounce == false)
					continue;
				
				if (__b.bounceDir.x == 0 && __b.bounceDir.y == 0) {
					__count++;
				}
			}
			if (__count == 2) // Both balls bouncing on green
			{
				for (int i = 0; i < BallManager.Instance.balls.Length; i++)
				{
					Ball __b = BallManager.Instance.balls[i];
					__b.swipeHandler = null;
					__b.pause = false;
					__b.lockCurrentSwipe = true;
				}
				step++;
				GUILogic.HideTutorialKeys();
				TutorialText.Instance.Hide();
			}
		} else if (step == 9) {
			// Magical trick~
			int __count = 0;
			for (int i = 0; i < BallManager.Instance.balls.Length; i++)
			{
				Ball __b = BallManager.Instance.balls[i];
				// A ball right of centre must go left: simPos.x of 2 wants -1, and -2 wants 1.
				int __wantedDirX = __b.simPos.x > 0f ? -1 : 1;
				
				// Only balls still paused count, so the trick needs both swipes made while they
				// are frozen.
				if (__b.pause == false)
					continue;
				
				if (__b.willBounce == false)
					continue;
					
				// True if bouncing in the "right" direction
				if (__b.bounceDir.x == __wantedDirX && 
					(__b.bounceDir.y == 0 || __b.bounceDir.y == 1)) 
				{
					__count++;
				}
			}
			if (__count == 2) // Both balls jumping in the "right" directions while paused
			{
				for (int i = 0; i < BallManager.Instance.balls.Length; i++)
				{
					Ball __b = BallManager.Instance.balls[i];
					__b.swipeHandler = null;
					__b.pause = false;
					__b.lockCurrentSwipe = true;
				}
				step++;
				GUILogic.HideTutorialKeys();
				TutorialText.Instance.Hide();
			}
		}
	}
}
