/*
 * Builds every level and the loadable resources in code. RegisterResources runs each resource
 * builder at once through Engine.BuildAsset. Load, which Engine.levelLoader calls with a level's
 * name, passes control to one builder per level. Each builder creates GameObjects, adds the game's
 * behaviours and fills their fields with the children it created beside them. The game and
 * combooverview levels share BallsAndCamera for the camera, both balls and their BallManager. Most
 * GUI levels end by handing their root and chosen buttons to Art.Keyboard.
 */
using UnityEngine;

namespace Example
{
	/// <summary>
	/// The levels (scenes) the code loads, built when the engine stand-in asks for them: each holds the
	/// scripts that belong to it and the objects those scripts look up or are given, named as the
	/// scripts name them. Also the resources the code loads.
	/// </summary>
	public static class Levels
	{
		/// <summary>Keys of the right (red) ball; the left one keeps Ball's W A S D E Q.</summary>
		static readonly KeyCode[] RED_KEYS = { KeyCode.I, KeyCode.J, KeyCode.K, KeyCode.L, KeyCode.O, KeyCode.U };
		
		/// <summary>The resources the code loads: GameService, MessageBox, Prefabs/TrailGreen and Prefabs/TrailRed.</summary>
		public static void RegisterResources()
		{
			// Art.Build runs before the builders below, which run immediately inside
			// Engine.BuildAsset and use Art's helpers (MessageBoxPrefab does), so their objects
			// are made now and kept out of the scene.
			Art.Build();
			Resources.Register("GameService", Engine.BuildAsset(() => {
				GameObject service = new GameObject("GameService");
				// GameServer.Salt is read once, when this resource is built, so assigning a new
				// value to GameServer.Salt afterwards does not change the str already stored in
				// the asset.
				service.AddComponent<StringContainer>().str = GameServer.Salt;
				return service;
			}));
			Resources.Register("MessageBox", Engine.BuildAsset(MessageBoxPrefab));
			// Each trail prefab is a bare GameObject holding only a TrailRenderer; here the two
			// differ in name alone.
			Resources.Register("Prefabs/TrailGreen", Engine.BuildAsset(() => new GameObject("TrailGreen").AddComponent<TrailRenderer>().gameObject));
			Resources.Register("Prefabs/TrailRed", Engine.BuildAsset(() => new GameObject("TrailRed").AddComponent<TrailRenderer>().gameObject));
		}
		
		/// <summary>Engine.levelLoader: creates the named level's objects.</summary>
		public static void Load(string __level)
		{
			// A case must match the level name exactly, case included. An unknown name only logs
			// an error, so the level comes up empty, and a non-additive load has already destroyed
			// the previous level's root objects.
			switch (__level)
			{
			case "Init": new GameObject("Init").AddComponent<Init>(); break;
			case "Splash_v2b": Splash(); break;
			case "MainMenu": MainMenu(); break;
			case "game": Game(); break;
			case "Game_GUI": GameGUI(); break;
			case "combooverview": ComboOverviewLevel(); break;
			case "ComboOverview_GUI": ComboOverviewGUI(); break;
			case "highscore_facebook": Highscore(); break;
			// Both credit levels share one builder; the name is passed on so the sprite root is
			// named after the level, and the flag is true only for LowRes_Credit.
			case "Credit": Credit(__level, false); break;
			case "LowRes_Credit": Credit(__level, true); break;
			default: Debug.LogError("Example: no level " + __level); break;
			}
		}
		
		static GameObject MessageBoxPrefab()
		{
			GameObject root = Art.SpriteRoot("MessageBox");
			// The OK and Cancel labels are found as each button's child TXT, which Art.Button is
			// relied on to create; without it Find gives null and the GetComponent call throws.
			MessageBox box = root.AddComponent<MessageBox>();
			box.txtMessage = Art.Text("TXT_Message", root, 0, 60, "");
			// Both buttons get an empty label and a null action here, 120 left and right of centre
			// and 60 below it.
			box.btnOk = Art.Button("BTN_Ok", root, -120, -60, "", null).gameObject;
			box.txtOk = box.btnOk.transform.Find("TXT").GetComponent<BitmapText>();
			box.btnCancel = Art.Button("BTN_Cancel", root, 120, -60, "", null).gameObject;
			box.txtCancel = box.btnCancel.transform.Find("TXT").GetComponent<BitmapText>();
			return root;
		}
		
		static void Splash()
		{
			GameObject root = Art.SpriteRoot("Splash_v2b");
			Splash_v2 splash = root.AddComponent<Splash_v2>();
			// The camera is read from the root made by Art.SpriteRoot, so this relies on that root
			// carrying a Camera; the two text images sit 40 above and 40 below its centre.
			splash.cam = root.GetComponent<Camera>();
			splash._txt1 = Art.Image("TXT_1", root, 0, 40, "Main");
			splash._txt2 = Art.Image("TXT_2", root, 0, -40, "Main");
		}
		
		static void MainMenu()
		{
			new GameObject("ScoreManager").AddComponent<ScoreManager>();
			GameObject root = Art.SpriteRoot("MainMenu");
			
			// The five main buttons form one column at x -280, 80 apart, from y 160 down to -160,
			// and are handed to Art.Column top to bottom.
			InputButton start = Art.Button("BTN_Start", root, -280, 160, "Spill", MainMenuLogic.StartGame);
			InputButton tutorial = Art.Button("BTN_Tutorial", root, -280, 80, "Lær å spille", MainMenuLogic.StartTutorial);
			InputButton combos = Art.Button("BTN_Combos", root, -280, 0, "Triks", MainMenuLogic.StartComboOverview);
			InputButton highscore = Art.Button("BTN_Highscore", root, -280, -80, "Venner", MainMenuLogic.ShowFacebookHighscore);
			InputButton info = Art.Button("BTN_Info", root, -280, -160, "Info", MainMenuLogic.StartInfoScreen);
			Art.Column(start, tutorial, combos, highscore, info);
			
			// The toggle has no label of its own (null) and takes TXT_Sosial as a child text; each
			// press flips MainMenuLogic.ShowSosial, so two presses restore it.
			InputButton sosial = Art.Button("BTN_SosialToggle", root, 280, 200, null, () => MainMenuLogic.ShowSosial = !MainMenuLogic.ShowSosial);
			Art.Text("TXT_Sosial", sosial.gameObject, 0, 0, "Lukk");
			// The Facebook and Twitter buttons live inside the hideable pod BTN_Sosial at (280,
			// 120), at y 0 and -80 within it, and get no actions here.
			GameObject sosialPod = Art.Hideable("BTN_Sosial", root, 280, 120);
			InputButton facebook = Art.Button("BTN_Facebook", sosialPod, 0, 0, null, null);
			Art.Text("TXT_Facebook", facebook.gameObject, 0, 0, "");
			InputButton twitter = Art.Button("BTN_Twitter", sosialPod, 0, -80, null, null);
			Art.Text("TXT_Twitter", twitter.gameObject, 0, 0, "");
			
			GameObject gameCenterPod = Art.Hideable("POD_GameCenter", root, 280, -200);
			Hideable gameCenter = gameCenterPod.GetComponent<Hideable>();
			// Pressing sets OpenGameCenterPod to whether the pod is hidden at that moment: a
			// hidden pod gives true and a shown pod gives false, so each press asks for the
			// opposite state. The lambda uses the Hideable fetched just above.
			InputButton openGameCenter = Art.Button("BTN_GameCenter", root, 280, -120, "Game Center", () => MainMenuLogic.OpenGameCenterPod = gameCenter.isHidden);
			InputButton scoreBoard = Art.Button("BTN_ScoreBoard", gameCenterPod, -110, 0, "Poeng", MainMenuLogic.GameCenterScoreBoard);
			InputButton achievements = Art.Button("BTN_Achievements", gameCenterPod, 110, 0, "Trofeer", MainMenuLogic.GameCenterAchievements);
			// The right column runs toggle, Facebook, Twitter, Game Center, ScoreBoard; the next
			// two lines also give the toggle and the Game Center button each other as secondary
			// down and up targets.
			Art.Column(sosial, facebook, twitter, openGameCenter, scoreBoard);
			sosial.GetComponent<KeyboardButton>().downButtonSecondary = openGameCenter.gameObject;
			openGameCenter.GetComponent<KeyboardButton>().upButtonSecondary = sosial.gameObject;
			// Each row pairs a left-column button with the right-column button in the same place
			// of its column, and ScoreBoard with Achievements inside the pod; Info has no row
			// partner.
			Art.Row(scoreBoard, achievements);
			Art.Row(start, sosial);
			Art.Row(tutorial, facebook);
			Art.Row(combos, twitter);
			Art.Row(highscore, openGameCenter);
			
			Art.Text("TXT_Version", root, 400, -300, "");
			Art.Node("POD_SCORE", root, 0, 0);
			// POD_Record at (0, 260) holds a ScorePod, score and name texts 30 apart, and an
			// IMG_Type image with three named states: N/A, Facebook and Local.
			GameObject record = Art.Node("POD_Record", root, 0, 260);
			record.AddComponent<ScorePod>();
			Art.Text("TXT_Score", record, 0, 0, "");
			Art.Text("TXT_Name", record, 0, -30, "");
			Art.Image("IMG_Type", record, -120, 0, "N/A", "Facebook", "Local");
			
			GameObject fenlaTor = Art.Node("FenlaTor", root, 0, -40);
			fenlaTor.AddComponent<Animation>();
			// The mascot's head, drink and flex parts are wired by hand; drink and flex are stored
			// as the images' renderers, and the same drink renderer is also handed to
			// MainMenuLogic below.
			FenlaTor_MainMenu_Animation mascot = fenlaTor.AddComponent<FenlaTor_MainMenu_Animation>();
			mascot.head = Art.Image("Head", fenlaTor, 0, 120, "Main*4", "SpeakIntro*2", "Speak*2");
			mascot.drink = Art.Image("Drink", fenlaTor, 40, 60, "Main").renderer;
			mascot.flex = Art.Image("Flex", fenlaTor, 0, 0, "Main").renderer;
			
			MainMenuLogic logic = new GameObject("MainMenuLogic").AddComponent<MainMenuLogic>();
			logic.fenlaTorDrink = mascot.drink;
			// The menu gives Art.Keyboard no panel (null), the start button, and null for the
			// second button.
			Art.Keyboard(root, null, start, null);
		}
		
		/// <summary>
		/// The world camera the balls fly in front of, the two balls and their sprites, combo
		/// histories, combo messages and the input: what game and combooverview share.
		/// </summary>
		static GameObject BallsAndCamera(string __level, BaseSetup __setup, out BallManager __manager)
		{
			// The camera sits at (0, 3.5, -10), facing the z 0 plane where the balls start at y 7,
			// and is orthographic; the MainCamera tag lets scripts find it by tag.
			GameObject world = new GameObject("Main Camera");
			world.tag = "MainCamera";
			world.transform.position = new Vector3(0, 3.5f, -10);
			world.AddComponent<Camera>().orthographic = true;
			new GameObject("InputSwipe").AddComponent<InputSwipe>();
			
			GameObject root = Art.SpriteRoot(__level);
			// The balls' sprites are placed in screen pixels from the bottom left corner, the view's origin.
			GameObject sprites = new GameObject("Balls");
			sprites.transform.parent = root.transform;
			// Four ball images (Green, GreenShadow, Red, RedShadow) are created at 0,0 under the
			// Balls node.
			foreach (string name in new string[] { "Green", "GreenShadow", "Red", "RedShadow" })
				Art.Image(name, sprites, 0, 0, "Main");
			
			// __setup is the GameSetup or ComboSetup made by the caller. Its two ball fields are
			// filled here, and the manager gets the same two balls, left first.
			__setup.leftBall = Ball("BallLeft", -1, null);
			__setup.rightBall = Ball("BallRight", 1, RED_KEYS);
			__manager = new GameObject("BallManager").AddComponent<BallManager>();
			__manager.balls = new Ball[] { __setup.leftBall, __setup.rightBall };
			// Balls drop at x -1 and 1, inside the catch range (-grid, grid).
			__manager.gridOffset = -1;
			
			// Ten sprites are declared, each id plus its Small variant, before the two combo
			// histories are given Art.sprites as their sprite set.
			foreach (string id in new string[] { "BlueBackground", "High", "HighRight", "Right", "Low" })
			{
				Art.Sprite(id);
				Art.Sprite(id + "Small");
			}
			Art.Node("ComboHistoryLeft", root, -400, 100).AddComponent<ComboHistory>().spriteSet = Art.sprites;
			Art.Node("ComboHistoryRight", root, 400, 100).AddComponent<ComboHistory>().spriteSet = Art.sprites;
			
			// Three combo messages, ComboMessage1 to ComboMessage3, all at (0, 100), each with two
			// particle emitters and a TXT text.
			for (int i = 1; i <= 3; i++)
			{
				GameObject message = Art.Node("ComboMessage" + i, root, 0, 100);
				message.AddComponent<ComboMessage>();
				Art.Node("Dirst_Burst", message, 0, 0).AddComponent<ParticleEmitter>();
				Art.Node("Flower_Burst_1", message, 0, 0).AddComponent<ParticleEmitter>();
				Art.Text("TXT", message, 0, 0, "");
			}
			return root;
		}
		
		static Ball Ball(string __name, int __swipeOrigin, KeyCode[] __keys)
		{
			GameObject node = new GameObject(__name);
			node.transform.position = new Vector3(__swipeOrigin, 7, 0);
			Art.Blank(node);
			Ball ball = node.AddComponent<Ball>();
			ball.swipeOrigin = __swipeOrigin;
			if (__keys != null)
			{
				ball.kcUp = __keys[0];
				ball.kcLeft = __keys[1];
				ball.kcDown = __keys[2];
				ball.kcRight = __keys[3];
				ball.kcUpRight = __keys[4];
				ball.kcUpLeft = __keys[5];
			}
			else
			{
				ball.color = Color.green;
			}
			return ball;
		}
		
		static void Game()
		{
			// The game level makes its own ScoreManager and GameSetup before the shared camera and
			// balls. Only here does the manager get a score text: TXT_GameScore at y 280, starting
			// at "0".
			new GameObject("ScoreManager").AddComponent<ScoreManager>();
			GameSetup setup = new GameObject("GameSetup").AddComponent<GameSetup>();
			BallManager manager;
			GameObject root = BallsAndCamera("game", setup, out manager);
			manager.scoreText = Art.TextMesh("TXT_GameScore", root, 0, 280, "0");
			
			foreach (string name in new string[] { "Left_Frame_Green", "Right_Frame_Green", "Left_Frame_Red", "Right_Frame_Red" })
			{
				// Names starting with Left go to x -440 and the rest to 440; Right_Frame_Red, for
				// example, lands at 440. Each frame is a hideable holding a Fader image.
				GameObject frame = Art.Hideable(name, root, name.StartsWith("Left") ? -440 : 440, 0);
				Art.Image("Fader", frame, 0, 0, "Main");
			}
			// Two fail messages, FailMessage1 and FailMessage2, at (0, 60), each with one particle
			// emitter and a TXT text.
			for (int i = 1; i <= 2; i++)
			{
				GameObject message = Art.Node("FailMessage" + i, root, 0, 60);
				message.AddComponent<FailMessage>();
				Art.Node("Dirst_Burst", message, 0, 0).AddComponent<ParticleEmitter>();
				Art.Text("TXT", message, 0, 0, "");
			}
			Art.Text("ComboScore", root, 0, 200, "").gameObject.AddComponent<ComboScore>();
			
			GameObject tutorial = Art.Node("TutorialText", root, 0, 220);
			TutorialText tutorialText = tutorial.AddComponent<TutorialText>();
			// The tutorial text gets its own Hideable. Both the text and the demo animation 80
			// below it start switched off.
			tutorialText.text = Art.Text("TXT", tutorial, 0, 0, "");
			tutorialText.text.gameObject.AddComponent<Hideable>();
			tutorialText.text.gameObject.active = false;
			tutorialText.demoAnimation = Art.Node("Demo", tutorial, 0, -80).AddComponent<Animation>();
			tutorialText.demoAnimation.gameObject.active = false;
			
			GameObject fenlaTor = Art.Node("FenlaTor", root, 0, -200);
			fenlaTor.AddComponent<Animation>();
			FenlaTor_AnimationController mascot = fenlaTor.AddComponent<FenlaTor_AnimationController>();
			mascot.flex = Art.Image("Flex", fenlaTor, 0, 0, "Main").renderer;
			mascot.head = Art.Image("Head", fenlaTor, 0, 120, "Main*8", "Speak*2", "Bounce*2");
			mascot.hand = Art.Image("Hand", fenlaTor, 80, 40, "Main*9");
		}
		
		/// <summary>
		/// Builds four panels under the root (game HUD, pause, game over, tutorial over) plus the
		/// post and tweet dialogs, storing each on GUILogic. Every panel except the HUD keeps its
		/// buttons in a hideable Back child.
		/// </summary>
		static void GameGUI()
		{
			GameObject root = Art.SpriteRoot("Game_GUI");
			GUILogic logic = new GameObject("GUILogic").AddComponent<GUILogic>();
			
			logic.game = Art.Node("Game", root, 0, 0);
			InputButton pause = Art.Button("BTN_Pause", logic.game, 400, 280, "Pause", null);
			pause.gameObject.AddComponent<Hideable>();
			// The two corner groups each hold a ball label button and a key image 60 below it; the
			// red group sits at x 200 rather than mirroring the green one at -400.
			GameObject topLeft = Art.Node("Top_Left", logic.game, -400, 280);
			Art.Button("BTN_Green", topLeft, 0, 0, "Grønn ball", null);
			KeyImage("IMG_Key", topLeft, 0, -60);
			GameObject topRight = Art.Node("Top_Right", logic.game, 200, 280);
			Art.Button("BTN_Red", topRight, 0, 0, "Rød ball", null);
			KeyImage("IMG_Key", topRight, 0, -60);
			
			logic.pause = Art.Node("Pause", root, 0, 0);
			GameObject back = Art.Hideable("Back", logic.pause, 0, 0);
			InputButton pauseContinue = Art.Button("BTN_Continue", back, 0, 120, "Fortsett", null);
			InputButton pauseExit = Art.Button("BTN_Exit", back, 0, 40, "Avslutt", null);
			InputButton gameStudio = Art.Button("BTN_ValneZo", back, 0, -40, "Spillstudio", GUILogic.OpenValneZoWebsite);
			InputButton agency = Art.Button("BTN_Hyper", back, 0, -120, "Byrå", GUILogic.OpenHyperWebsite);
			Art.Column(pauseContinue, pauseExit, gameStudio, agency);
			// The variable back is reused for each panel, so every Back is kept in its own
			// variable for the Art.Keyboard call at the end.
			GameObject pauseBack = back;
			
			logic.gameOver = Art.Node("GameOver", root, 0, 0);
			back = Art.Hideable("Back", logic.gameOver, 0, 0);
			Art.Text("TXT_Score", back, 0, 200, "");
			InputButton retry = Art.Button("BTN_Continue", back, -110, 120, "Prøv igjen", null);
			InputButton gameOverExit = Art.Button("BTN_Exit", back, 110, 120, "Avslutt", null);
			InputButton openPost = Art.Button("BTN_OpenPost", back, 0, 40, "Del på Facebook", null);
			InputButton openTweet = Art.Button("BTN_OpenTweet", back, 0, -40, "Del på Twitter", null);
			InputButton friends = Art.Button("BTN_PoengTilVenneliste", back, 0, -120, "Poeng til venner", null);
			// The exit button is left out of the column and is reached from retry through the row
			// below.
			Art.Column(retry, openPost, openTweet, friends);
			Art.Row(retry, gameOverExit);
			GameObject gameOverBack = back;
			
			logic.tutorialOver = Art.Node("TutorialOver", root, 0, 0);
			back = Art.Hideable("Back", logic.tutorialOver, 0, 0);
			InputButton tutorialRetry = Art.Button("BTN_Retry", back, 0, 40, "Triks", null);
			InputButton tutorialExit = Art.Button("BTN_Exit", back, 0, -40, "Avslutt", null);
			Art.Column(tutorialRetry, tutorialExit);
			GameObject tutorialOverBack = back;
			
			logic.post = Art.Node("Post", root, 0, 0);
			GameObject postBack = Art.Hideable("Back", logic.post, 0, 0);
			// Only the post and tweet dialogs set startHidden on their Back. Cancel calls
			// GUILogic.OnCancelPost or OnCancelTweet, while the share buttons get no action here.
			postBack.GetComponent<Hideable>().startHidden = true;
			Art.Text("TXT_Post", postBack, 0, 120, "");
			InputButton post = Art.Button("BTN_Post", postBack, -110, -80, "Del", null);
			InputButton cancelPost = Art.Button("BTN_Cancel", postBack, 110, -80, "Avbryt", GUILogic.OnCancelPost);
			Art.Row(post, cancelPost);
			
			logic.tweet = Art.Node("Tweet", root, 0, 0);
			GameObject tweetBack = Art.Hideable("Back", logic.tweet, 0, 0);
			tweetBack.GetComponent<Hideable>().startHidden = true;
			Art.Text("TXT_Tweet", tweetBack, 0, 120, "");
			InputButton tweet = Art.Button("BTN_Tweet", tweetBack, -110, -160, "Tweet", null);
			// ICON_Load and ICON_Twitter share one spot, 70 left of the tweet button's centre.
			Art.Image("ICON_Load", tweet.gameObject, -70, 0, "Main");
			Art.Image("ICON_Twitter", tweet.gameObject, -70, 0, "Main");
			InputButton cancelTweet = Art.Button("BTN_Cancel", tweetBack, 110, -160, "Avbryt", GUILogic.OnCancelTweet);
			Art.Row(tweet, cancelTweet);
			
			// Left maps to Green and x -400 (demo -300); Right maps to Red and x 400 (demo 300).
			// Each side gets six keyboard icons under Bottom_<side> at y -280, two key images
			// under its demo, and a combo history image slot at y 180.
			foreach (string side in new string[] { "Left", "Right" })
			{
				string player = side == "Left" ? "Green" : "Red";
				GameObject icons = Art.Node(player + "_KeyboardIcons", Art.Node("Bottom_" + side, root, side == "Left" ? -400 : 400, -280), 0, 0);
				foreach (string icon in new string[] { "ICON_Touch", "ICON_Up", "ICON_Left", "ICON_Right", "ICON_Right_Up", "ICON_Left_Up" })
					Art.Image(icon, icons, 0, 0, "Main");
				GameObject demo = Art.Node(side + "_Demo", root, side == "Left" ? -300 : 300, 0);
				KeyImage("IMG_Key", demo, 0, 0);
				KeyImage("IMG_Key2", demo, 0, -60);
				Art.Image("ComboHistory" + side + "ImgSlot", root, side == "Left" ? -400 : 400, 180, "Main");
			}
			
			// The arguments are the root, then triples of a panel (null for none) and two buttons:
			// post, tweet, pause, game over, tutorial over, and last the bare pause button. The
			// pause panel passes its continue button twice, and the last triple passes the pause
			// button twice.
			Art.Keyboard(root,
				postBack, post, cancelPost,
				tweetBack, tweet, cancelTweet,
				pauseBack, pauseContinue, pauseContinue,
				gameOverBack, retry, gameOverExit,
				tutorialOverBack, tutorialRetry, tutorialExit,
				null, pause, pause);
		}
		
		/// <summary>A key's picture with its letter (child TXT), as the tutorial and spawn hints show.</summary>
		static void KeyImage(string __name, GameObject __parent, float __x, float __y)
		{
			// The key picture is a Main image at (__x, __y) under __parent, with a child TXT whose
			// text starts empty.
			Art.Text("TXT", Art.Image(__name, __parent, __x, __y, "Main").gameObject, 0, 0, "");
		}
		
		static void ComboOverviewLevel()
		{
			ComboSetup setup = new GameObject("ComboSetup").AddComponent<ComboSetup>();
			BallManager manager;
			// Uses the same camera, balls and manager as the game level, but with a ComboSetup and
			// without the score text, frames, fail messages or mascot.
			BallsAndCamera("combooverview", setup, out manager);
		}
		
		static void ComboOverviewGUI()
		{
			GameObject root = Art.SpriteRoot("ComboOverview_GUI");
			// On a 640 high screen the list's first button sits at y 378, where KeyboardComboOverview scrolls.
			GameObject list = Art.Node("ComboList", root, -440, 118);
			list.AddComponent<ScrollingContainer>();
			ComboOverview overview = list.AddComponent<ComboOverview>();
			// The template is a 300 by 50 quad at (150, -60) in the list. It is a Check-type
			// InputButton that starts disabled, with NUM text 100 right of its centre and TXT 50
			// left of it.
			InputButton template = Art.Quad("ButtonTemplate", list, 150, -60, 300, 50).AddComponent<InputButton>();
			template.type = InputButton.ButtonType.Check;
			template.enabled = false;
			Art.TextMesh("NUM", template.gameObject, 100, 0, "");
			Art.TextMesh("TXT", template.gameObject, -50, 0, "");
			
			Art.Text("DESC", Art.Node("TextAnchor", root, 200, 100), 0, 0, "Velg et triks");
			// Quit calls the overview's OnQuitButton and also becomes the keyboard script's
			// quickButton; that script gets the same ScrollingContainer added to the list above.
			InputButton quit = Art.Button("BTN_Quit", root, 340, -260, "Tilbake", overview.OnQuitButton);
			
			KeyboardComboOverview keyboard = new GameObject("KeyboardComboOverview").AddComponent<KeyboardComboOverview>();
			keyboard.comboOverview = overview;
			keyboard.scrollingContrainer = list.GetComponent<ScrollingContainer>();
			keyboard.quickButton = quit;
		}
		
		static void Highscore()
		{
			new GameObject("InputSwipe").AddComponent<InputSwipe>();
			GameObject root = Art.SpriteRoot("highscore_facebook");
			GameObject list = Art.Node("Highscore", root, -300, 260);
			list.AddComponent<ScrollingContainer>();
			list.AddComponent<FacebookHighscore>();
			
			// The row template has up and down states, a number pod and position text at x -260,
			// name and score texts 30 apart, and an IMG node at (200, -25) carrying a RemoteImage.
			SpriteImage template = Art.Image("Template", list, 300, -70, "up", "down");
			// This needs a SpriteSetMaterial on the node once SplitImage is added; if none is
			// there, GetComponent gives null and the assignment throws.
			Art.Node("POD_NUM", template.gameObject, -260, 0).AddComponent<SplitImage>().GetComponent<SpriteSetMaterial>().spriteSet = Art.sprites;
			Art.Text("TXT_POS", template.gameObject, -260, 0, "");
			Art.Text("TXT_Name", template.gameObject, -60, 10, "");
			Art.Text("TXT_Score", template.gameObject, -60, -20, "");
			Art.Blank(Art.Node("IMG", template.gameObject, 200, -25)).gameObject.AddComponent<RemoteImage>();
			// TXT_Loading sits where the template does, at (300, -70) in the list.
			Art.Text("TXT_Loading", list, 300, -70, "");
			
			InputButton close = Art.Button("BTN_Close", root, 340, -260, "Tilbake", null);
			close.gameObject.AddComponent<Hideable>();
			// Close gets no action here and is passed as both buttons to Art.Keyboard.
			Art.Keyboard(root, null, close, close);
		}
		
		static void Credit(string __level, bool __lowRes)
		{
			GameObject root = Art.SpriteRoot(__level);
			// Only LowRes_Credit sets lowResPlayers to -1 on the root's SpriteCamera; the other
			// credit level leaves it as Art.SpriteRoot set it.
			if (__lowRes)
				root.GetComponent<SpriteCamera>().lowResPlayers = -1;
			Art.TextMesh("VersionText", root, 0, 0, "").gameObject.AddComponent<VersionText>();
			// Back calls MainMenuLogic.StartMainMenu, gets its own Hideable, and is passed as both
			// buttons to Art.Keyboard.
			InputButton back = Art.Button("BTN_Back", root, 0, -200, "Tilbake", MainMenuLogic.StartMainMenu);
			back.gameObject.AddComponent<Hideable>();
			Art.Keyboard(root, null, back, back);
		}
	}
}
