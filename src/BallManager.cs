/*
 * Runs a two-ball session as a scene-wide singleton. Ball requests from spawn buttons or keys are
 * held until the start window ends or until the next bounce. Each bounce feeds every registered
 * combo tracker, and combos are judged on a fixed schedule set through UpdateComboCheckTime. In
 * Game mode it scores 5 points per bounce plus the best combo's score, reports duration and combo
 * achievements, and ends the run once no live, active ball is left; it then posts the score and
 * shows the game-over screen a second later. Start calls Reset once, and DemoCombo calls it before
 * each demo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BallManager : MonoBehaviour {
	public enum Mode { Game, Tutorial, Demo, }

	/// <summary>
	/// Thresholds are in seconds of running time; Update reports each achievement on the frame the
	/// duration first crosses it.
	/// </summary>
	const float ACHIEVEMENT_HALF_MINUTE = 30;
	const float ACHIEVEMENT_TEN_MINUTES = 10 * 60;
	const float ACHIEVEMENT_THIRTY_MINUTES = 30 * 60;

	public InputButton[] spawnButtons;
	/// <summary>
	/// Set in Awake; if a second BallManager wakes, it logs an error and still takes over this
	/// reference.
	/// </summary>
	private static BallManager _instance;
	public float bounceHeight;
	public float bounceDistanceHigh = 7;
	public float grid = 2;
	public float gridOffset = -2;
	public bool allowTwoBalls = true;
	public Mode mode;
	private int _score;
	/// <summary>
	/// Holds -1 until DisableBalls sets it to 0; while running, Update recounts it every frame and
	/// RegisterBounce and FixedUpdate read it.
	/// </summary>
	private int _ballCount = -1;
	private List<BallCombo> _combos = new List<BallCombo>();
	public Ball[] balls;
	public TextMesh scoreText;
	/// <summary>
	/// Empty arrays let the loops in Reset do nothing before SetComboMessages or SetFailMessages
	/// supplies real slots.
	/// </summary>
	private ComboMessage[] messages = new ComboMessage[0];
	private FailMessage[] failMessages = new FailMessage[0];
	private Transform prevMessage;
	private bool running;
	private bool gameOver;
	/// <summary>
	/// Index of a ball waiting to spawn on the next bounce, or -1 for none; it has a single slot,
	/// so a newer request replaces one still waiting.
	/// </summary>
	private int spawnBall = -1;
	/// <summary>
	/// Seconds between the first ball request and the start of play, so a second request made
	/// inside the window spawns together with the first.
	/// </summary>
	private float initialSpawnBallsWindow;
	private bool startWithLeftBall;
	private bool startWithRightBall;
	/// <summary>
	/// Infinity means FixedUpdate never checks combos until UpdateComboCheckTime supplies a real
	/// time and interval.
	/// </summary>
	private float _comboCheckTime = float.PositiveInfinity;
	private float _comboCheckInterval = float.PositiveInfinity;
	/// <summary>
	/// Active-ball count at the previous combo check; a drop from 2 to 1 shows a fail message.
	/// </summary>
	private int prevAlive;
	private float _duration;
	/// <summary>
	/// Index into _combos of the last awarded combo, or -1; it blocks repeats of combos that
	/// disallow them and tells DelayDemoCombo whether the demo is still live.
	/// </summary>
	private int _lastCombo = -1;
	/// <summary>
	/// Each side can be requested only once between Resets.
	/// </summary>
	private bool _usedLeftBall;
	private bool _usedRightBall;

	public static bool IsGameOver { get { return _instance.gameOver; } }

	public static BallManager Instance { get { return _instance; } }
	
	public int ballCount { get { return _ballCount; } }
	
	/// <summary>
	/// The setter touches scoreText only when the value actually changes.
	/// </summary>
	public int score {
		get { return _score; }
		protected set {
			if (_score != value) {
				_score = value;
				if (scoreText != null)
					scoreText.text = _score.ToString();
			}
		}
	}
	
	protected void Awake() {
		if (_instance != null)
			Debug.LogError("Multiple BallManagers in scene!");
		_instance = this;
	}
	
	/// <summary>
	/// Returns everything to the pre-start state: balls disabled, messages hidden, combo progress
	/// cleared, and spawn requests and once-per-side flags cleared.
	/// </summary>
	public void Reset() {
		DisableBalls();
		for (int i = 0; i < messages.Length; i++)
			messages[i].Hide();
		for (int i = 0; i < failMessages.Length; i++)
			failMessages[i].Hide();
		for (int i = 0; i < _combos.Count; i++)
			_combos[i].Reset();
		_lastCombo = -1;
		running = false;
		gameOver = false;
		spawnBall = -1;
		score = 0;
		// Reopens the start window, so the first ball request again waits half a second before
		// play begins.
		initialSpawnBallsWindow = .5f;
		_duration = 0;
		startWithLeftBall = false;
		startWithRightBall = false;
		_usedLeftBall = false;
		_usedRightBall = false;
		// Buttons are re-shown only when exactly a left and right pair is assigned.
		if (spawnButtons != null && spawnButtons.Length == 2) {
			spawnButtons[0].gameObject.SetActiveRecursively(true);
			spawnButtons[1].gameObject.SetActiveRecursively(true);
		}
		prevAlive = 0;
		EventDispatcher.Instance.SendEvent("GameStart", null);

		// The key includes the version, so each client version is reported once; the flag is
		// written only in the success callback, so a failed report is retried on the next Reset.
		int hasReportedVersion = PlayerPrefs.GetInt("RegisteredClientVersion" + Settings.Version, 0);
		if (hasReportedVersion == 0) // this is the first run with a new client version. Report it to the server.
			GameService.ReportEvent("version", Settings.Version, string.Empty, string.Empty, OnRegisteredClientVersion, Settings.Version);
	}
	
	/// <summary>
	/// The pass-through value is the version given in the report call, so the flag is stored under
	/// the version that was actually reported.
	/// </summary>
	private void OnRegisteredClientVersion(bool __success, string __passThrough) {
		if (__success)  // on a successful report, save this to playerprefs so that we dont resport it next time we run this client version
			PlayerPrefs.SetInt("RegisteredClientVersion" + __passThrough, 1);
	}

	protected void Start() {
		useGUILayout = false;
		
		if (balls.Length != 2)
			Debug.LogError("Exactly two balls must be assigned!");
		
		Reset();
		
		if (scoreText != null)
			scoreText.renderer.material.color = Color.red;
	}
	
	/// <summary>
	/// Called for each bounce; with more than one ball counted, single-ball combos are reset rather
	/// than fed, so they cannot complete while two balls are in play.
	/// </summary>
	public void RegisterBounce(int __ballIndex, int __side, Vector2I __swipe) {
		// update combos
		for (int i = 0; i < _combos.Count; i++) {
			if (_ballCount > 1 && _combos[i].singleBall) {
				_combos[i].Reset();
				continue;
			}
			_combos[i].RegisterBall(__ballIndex, __side, __swipe);
		}

		if (mode == Mode.Game)
			score += 5;
		
		// enqueue any pending spawns within at least 1 frame (the ball needs to bounce before spawning)
		if (spawnBall >= 0) {
			SpawnBall(spawnBall);
			spawnBall = -1;
		}
	}
	
	protected void FixedUpdate() {
		// check for combo completions
		if (Time.time > _comboCheckTime) {
			BallCombo bestCombo = null;
			for (int i = 0; i < _combos.Count; i++) {
				BallCombo combo = _combos[i];
				
				if (_ballCount > 1 && combo.singleBall) {
					combo.Reset();
					continue;
				}
				
				// A combo that may not repeat is reset while it is the last one awarded, so its
				// progress restarts.
				if (!combo.allowMultipleInRow && i == _lastCombo) {
					combo.Reset();
					continue;
				}
				
				if (combo.CheckCombo()) {
					// The strictly highest score wins, and on a tie the combo earlier in the list
					// is kept; only one combo is awarded per check.
					if (bestCombo == null || bestCombo.score < combo.score) {
						bestCombo = combo;
						_lastCombo = i;
					}
				}
			}
			
			if (bestCombo != null) {
				ShowMessage(bestCombo.wrapName);
				// ComboScore is set in every mode, but points and achievements are given only in
				// Game mode.
				ComboScore.SetScore = bestCombo.score;
				if (mode == Mode.Game) {
					score += bestCombo.score;
					AchievementManager.ReportAchievement(bestCombo.identifier);
					AchievementManager.ResendCachedAchievements();
				}
				if (bestCombo.completeHandler != null)
					bestCombo.completeHandler(bestCombo);
				EventDispatcher.Instance.SendEvent("ComboCompleted", bestCombo);
			}
			
			_comboCheckTime += _comboCheckInterval;
			
			if (mode == Mode.Game) {
				// Alive is sampled only at combo checks and counts isActive, so losing one of two
				// balls shows a fail message once.
				int alive = 0;
				for (int i = 0; i < balls.Length; i++) {
					if (balls[i].isActive)
						alive++;
				}
				
				if (prevAlive == 2 && alive == 1)
					ShowFailMessage("Mistet\nball!");
				
				prevAlive = alive;
			}
		}
		
		// check for initial spawns
		if (!running && startWithLeftBall || startWithRightBall) {
			if (initialSpawnBallsWindow > 0) {
				initialSpawnBallsWindow -= Time.deltaTime;
				if (initialSpawnBallsWindow <= 0) {
					running = true;
					if (startWithLeftBall)
						SpawnBall(0);
					if (startWithRightBall)
						SpawnBall(1);
					startWithLeftBall = false;
					startWithRightBall = false;
					spawnBall = -1; // discard pending spawns requested after the balls
				}
			}
		}
	}

	/// <summary>
	/// Duration grows only while running, so achievements and the game-over report measure time in
	/// play.
	/// </summary>
	protected void Update() {
		// check for game end
		if (running) {
			float prevDuration = _duration;
			_duration += Time.deltaTime;
			if (mode == Mode.Game) {
				// Comparing the previous and current durations fires each threshold once; for
				// example, 29.98 becomes 30.01 and only this frame reports.
				if (prevDuration < ACHIEVEMENT_HALF_MINUTE && _duration >= ACHIEVEMENT_HALF_MINUTE)
					AchievementManager.ReportAchievement("duration_halfminute");
				if (prevDuration < ACHIEVEMENT_TEN_MINUTES && _duration >= ACHIEVEMENT_TEN_MINUTES)
					AchievementManager.ReportAchievement("duration_tenminutes");
				if (prevDuration < ACHIEVEMENT_THIRTY_MINUTES && _duration >= ACHIEVEMENT_THIRTY_MINUTES)
					AchievementManager.ReportAchievement("duration_thirtyminutes");
			}

			// A ball counts if it is not dead and its object is active; zero live balls in Game
			// mode ends the run.
			_ballCount = 0;
			for (int i = 0; i < balls.Length; i++) {
				if (balls[i].dead || !balls[i].gameObject.active)
					continue;
				_ballCount++;
			}
			if (mode == Mode.Game && _ballCount == 0) {
				running = false;
				gameOver = true;
				EventDispatcher.Instance.SendEvent("GameOver", _score);
				
				StartCoroutine(GameOver());

				// The record is compared before ReportScore is called, so the flag reflects the
				// record held before this score.
				bool doPostHighScoreOnWebsite = false;
				if (_score > ScoreManager.Instance.record)
					doPostHighScoreOnWebsite = true;
				ScoreManager.Instance.ReportScore(_score);

				GUILogic.Instance.SetScore(_score, doPostHighScoreOnWebsite);

				GameService.ReportEvent("gameover", _duration.ToString(), _score.ToString(), string.Empty);
			}
		}
		
		// update spawn buttons
		if (spawnButtons != null) {
			for (int i = 0; i < spawnButtons.Length; i++) {
				bool showButton = false;

				// With allowTwoBalls off, the second button is never shown.
				if (i > 0 && !allowTwoBalls) {
					// only allow one ball in the game
				} else {
					// A button shows only before game over, with no spawn pending, for an inactive
					// ball whose side is not already queued to start.
					if (!gameOver && spawnBall < 0 && !balls[i].isActive) {
						if (i == 0 && !startWithLeftBall)
							showButton = true;
						if (i == 1 && !startWithRightBall)
							showButton = true;
					}
				}
				
				// Buttons are toggled here only in Tutorial mode; in other modes they keep the
				// state set by Reset and the Add calls.
				if (mode == Mode.Tutorial && spawnButtons[i].gameObject.active != showButton)
					spawnButtons[i].gameObject.SetActiveRecursively(showButton);
			}
		}

		// update active indicators
		if (!gameOver) {
			for (int i = 0; i < balls.Length; i++)
				balls[i].UpdateActiveIndicators();
		}
		
		// check input
		for (int i = 0; i < balls.Length; i++) {
			if (balls[i].isActive)
				continue;
			
			if (InputProxy.GetKeyDown(balls[i].kcDown)) {
				if (i == 0)
					AddLeftBall();
				else
					AddRightBall();
			}
		}
	}
	
	/// <summary>
	/// Replays a combo automatically: both balls get scripted swipes built from the combo, and
	/// completion schedules the next replay. After Reset every ball is disabled, so the first
	/// SpawnBall() takes ball 0 and the second takes ball 1.
	/// </summary>
	public void DemoCombo(BallCombo __combo) {
		Reset();
		Vector2[] leftAutoSwipes, rightAutoSwipes;
		bool mustHitBorder = __combo.BuildComboSwipes(out leftAutoSwipes, out rightAutoSwipes);
		__combo.completeHandler = OnDemoComboComplete;
		// History shows one step fewer than the combo length.
		int historyLimit = __combo.Length - 1;
		
		SpawnBall();
		balls[0].SetAutoSwipes(leftAutoSwipes, mustHitBorder);
		balls[0].SetHistoryLimit(historyLimit);
		if (!__combo.singleBall) {
			SpawnBall();
			balls[1].SetAutoSwipes(rightAutoSwipes, mustHitBorder);
			balls[1].SetHistoryLimit(historyLimit);
		}
		
		// Clears any repeat block so the demo combo can be awarded again.
		_lastCombo = -1;
	}
	
	/// <summary>
	/// The handler is removed so completions do not stack replays; DemoCombo assigns it again when
	/// it restarts.
	/// </summary>
	private void OnDemoComboComplete(BallCombo __combo) {
		__combo.completeHandler = null;
		StartCoroutine(DelayDemoCombo(__combo));
	}
	
	/// <summary>
	/// Waits 1.5 s, then restarts the demo; it stops early if _lastCombo drops to -1, as Reset and
	/// ClearCombos do.
	/// </summary>
	private IEnumerator DelayDemoCombo(BallCombo __combo) {
		float delay = 1.5f;
		while (delay > 0) {
			if (_lastCombo < 0)
				yield break;
			
			delay -= Time.deltaTime;
			yield return null;
		}
		
		DemoCombo(__combo);
	}
	
	/// <summary>
	/// Uses the first idle message slot; if every slot is busy, the message is dropped.
	/// </summary>
	private void ShowMessage(string __msg) {
		for (int i = 0; i < messages.Length; i++) {
			if (!messages[i].isActive) {
				messages[i].Show(__msg);
				break;
			}
		}
	}
	
	/// <summary>
	/// Same slot rule as ShowMessage, applied to the fail messages.
	/// </summary>
	private void ShowFailMessage(string __msg) {
		for (int i = 0; i < failMessages.Length; i++) {
			if (!failMessages[i].isActive) {
				failMessages[i].Show(__msg);
				break;
			}
		}
	}
	
	/// <summary>
	/// __time is an absolute Time.time for the next check, and __interval is the gap between later
	/// checks.
	/// </summary>
	public void UpdateComboCheckTime(float __time, float __interval) {
		_comboCheckTime = __time;
		_comboCheckInterval = __interval;
	}

	public IEnumerator GameOver() {
		yield return new WaitForSeconds(1);
		
		GUILogic.Instance.ShowGameOver();
	}
	
	/// <summary>
	/// The button is hidden before the once-only check, so repeat presses still hide it. Before
	/// play the side is flagged for the start window; during play it waits in the single
	/// pending-spawn slot.
	/// </summary>
	public void AddLeftBall() {
		if (spawnButtons != null && spawnButtons.Length == 2)
			spawnButtons[0].gameObject.SetActiveRecursively(false);
			
		if (_usedLeftBall)
			return;
		
		_usedLeftBall = true;
		
		EventDispatcher.Instance.SendEvent("AddLeftBall", null);
		EventDispatcher.Instance.SendEvent("LeftBallRequested", null);
		
		if (!running)
			startWithLeftBall = true;
		else
			spawnBall = 0;
	}
	
	public void AddRightBall() {
		if (spawnButtons != null && spawnButtons.Length == 2)
			spawnButtons[1].gameObject.SetActiveRecursively(false);
			
		if (_usedRightBall)
			return;
		
		_usedRightBall = true;
		
		EventDispatcher.Instance.SendEvent("AddRightBall", null);
		EventDispatcher.Instance.SendEvent("RightBallRequested", null);
		
		if (!running)
			startWithRightBall = true;
		else
			spawnBall = 1;
	}
	
	/// <summary>
	/// An index of 0 or more limits the scan to that ball, and -1 scans all. At most one ball
	/// spawns per call, and a ball already active and alive is skipped. X is gridOffset when
	/// swipeOrigin is 0 or less and grid + gridOffset otherwise (-2 or 0 with the defaults); Y is
	/// bounceDistanceHigh.
	/// </summary>
	private void SpawnBall(int __index) {
		int start = 0;
		int end = balls.Length;
		if (__index >= 0) {
			start = __index;
			end = start + 1;
		}
		
		for (int i = start; i < end; i++) {
			if (!balls[i].gameObject.active || balls[i].dead) {
				// reset ball
				balls[i].Reset();
				// activate ball
				balls[i].gameObject.SetActiveRecursively(true);
				// warp ball
				Vector2 pos = balls[i].simPos;
				pos.x = balls[i].swipeOrigin <= 0 ? gridOffset : grid + gridOffset;
				pos.y = bounceDistanceHigh;
				balls[i].SetSimPosition(pos);
				balls[i].ClearAutoSwipes();
				EventDispatcher.Instance.SendEvent("BallSpawned", balls[i]);
				break;
			}
		}
	}
	
	private void SpawnBall() {
		SpawnBall(-1);
	}
	
	/// <summary>
	/// Spawns straight away and drops any pending request, so the next bounce spawns nothing extra.
	/// </summary>
	public void ForceSpawnBall() {
		SpawnBall(-1);
		spawnBall = -1;
	}

	/// <summary>
	/// Also stops the run, so Update neither counts time nor checks for game end until the balls
	/// start again.
	/// </summary>
	private void DisableBalls() {
		running = false;
		for (int i = 0; i < balls.Length; i++)
			balls[i].gameObject.SetActiveRecursively(false);
		_ballCount = 0;
	}

	/// <summary>
	/// Order matters: the left button drives ball 0 and the right drives ball 1.
	/// </summary>
	public void SetSpawnButtons(InputButton __left, InputButton __right) {
		spawnButtons = new InputButton[2];
		spawnButtons[0] = __left;
		spawnButtons[1] = __right;
		__left.SetHandler(AddLeftBall);
		__right.SetHandler(AddRightBall);
	}
	
	/// <summary>
	/// The new slots are hidden at once, so none shows stale text.
	/// </summary>
	public void SetComboMessages(ComboMessage[] __messages) {
		messages = __messages;
		
		for (int i = 0; i < messages.Length; i++)
			messages[i].Hide();
	}

	public void SetFailMessages(FailMessage[] __messages) {
		failMessages = __messages;
		
		for (int i = 0; i < failMessages.Length; i++)
			failMessages[i].Hide();
	}

	/// <summary>
	/// _lastCombo is cleared because its index would point into the emptied list.
	/// </summary>
	public void ClearCombos() {
		_lastCombo = -1;
		_combos.Clear();
	}
	
	public void AddCombo(BallCombo __combo) {
		_combos.Add(__combo);
	}
	
	public List<BallCombo> combos { get { return _combos; } }
	
	/// <summary>
	/// Applies the same pause flag to every ball.
	/// </summary>
	public void SetBallsPauseStatus(bool __paused) {
		for (int i = 0; i < balls.Length; i++)
			balls[i].pause = __paused;
	}
}
