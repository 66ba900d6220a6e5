/*
 * Sets up the game scene when it starts. It loads the GUI scene additively, waits one frame, then
 * wires both balls to their on-screen frame indicators and gives each ball its own swipe material.
 * It then links the spawn buttons and sets up the message displays. The static tutorial flag
 * decides between tutorial mode and game mode. Game mode clears and re-registers the whole combo
 * list in SetupGameCombos: single-ball combos first, then two-ball ones, with the third
 * constructor argument rising from 10 to 1500.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameSetup : BaseSetup {

    /// <summary>
    /// Appended to the title in GetAboutText, which yields the title followed by "v1.0".
    /// </summary>
    public const string version = "1.0";

	/// <summary>
	/// Read once, near the end of Start; set it before the scene loads to get the tutorial instead
	/// of the game.
	/// </summary>
	public static bool tutorial = false;

    public static string GetAboutText()
    {
        return "Mr. Melk SIX PACK v" + version;
    }
		
	/// <summary>
	/// Unity runs Start as a coroutine because it returns IEnumerator, which is what allows the
	/// one-frame wait below.
	/// </summary>
	IEnumerator Start () {
		
        // Enable balls
        Ball.pauseAll = false;
		
        // Load the GUI scene
        Application.LoadLevelAdditive("Game_GUI");
	
        // Wait a frame before using Support functions
        yield return null;

        // Runs after the wait, by which point objects from the additively loaded scene are
        // present.
        AudioController.Init();

        // Game frames
        SetupBalls();

        // Setup ball-to-button links
        leftBall.leftActiveIndicator = Support.FindObjectOfType<Hideable>("Left_Frame_Green");
        // The green frames go to leftBall here, and the red frames below go to rightBall.
        leftBall.rightActiveIndicator = Support.FindObjectOfType<Hideable>("Right_Frame_Green");

        // Center indicator, green
        SpriteImage faderLeft = leftBall.leftActiveIndicator.transform.Find("Fader").GetComponent<SpriteImage>();
        SpriteImage faderRight = leftBall.rightActiveIndicator.transform.Find("Fader").GetComponent<SpriteImage>();
        // Copying the sprite set's translucent material keeps the shader and tint changes below
        // off the shared original. One copy serves both faders, so any change made through
        // swipeIndicator shows on both sides at once.
        Material swipeMaterial = new Material(faderLeft.spriteSet.translucentMaterial);
        swipeMaterial.shader = Shader.Find("Particles/Alpha Blended");
        swipeMaterial.name = "LeftBallSwipe";
        // The alpha is 0, so with the alpha-blended shader the swipe overlay starts fully
        // transparent.
        swipeMaterial.SetColor("_TintColor", new Color(0.07254902f, 0.26078433f, 0.03529412f, 0f));
        faderLeft.renderer.material = swipeMaterial;
        faderRight.renderer.material = swipeMaterial;
        leftBall.swipeIndicator = swipeMaterial;

        // Red
        rightBall.leftActiveIndicator = Support.FindObjectOfType<Hideable>("Left_Frame_Red");
        rightBall.rightActiveIndicator = Support.FindObjectOfType<Hideable>("Right_Frame_Red");
        faderLeft = rightBall.leftActiveIndicator.transform.Find("Fader").GetComponent<SpriteImage>();
        faderRight = rightBall.rightActiveIndicator.transform.Find("Fader").GetComponent<SpriteImage>();
        // Center indicator
        swipeMaterial = new Material(faderLeft.spriteSet.translucentMaterial);
        swipeMaterial.shader = Shader.Find("Particles/Alpha Blended");
        swipeMaterial.name = "RightBallSwipe";
        swipeMaterial.SetColor("_TintColor", new Color(0.42156863f, 0.056862745f, 0.037254903f, 0f));
        faderLeft.renderer.material = swipeMaterial;
        faderRight.renderer.material = swipeMaterial;
        rightBall.swipeIndicator = swipeMaterial;

        // Btton Spawn links
        BallManager.Instance.SetSpawnButtons(Support.FindObjectOfType<InputButton>("BTN_Green"), Support.FindObjectOfType<InputButton>("BTN_Red"));
    	
        // Setup messages
        SetupComboMessages();
        SetupFailMessages();

        // Tutorial mode never calls SetupGameCombos; combos are registered only in BeginGame.
        if (tutorial)
        {
            BeginTutorial();
        }
        else
        {
            BeginGame();
        }
	}

    public static void BeginTutorial()
    {
        // The mode is set before TutorialLogic starts.
        BallManager.Instance.mode = BallManager.Mode.Tutorial;

        TutorialLogic.Start();
    }

    public static void BeginGame()
    {
        // The mode is set before the combos are registered and before the gamestarted achievement
        // is reported.
        BallManager.Instance.mode = BallManager.Mode.Game;

        // Setup the combos
        SetupGameCombos();

        AchievementManager.ReportAchievement("gamestarted");
    }

    /// <summary>
    /// Public so it can be called again; ClearCombos runs before any AddCombo.
    /// </summary>
    public static void SetupGameCombos()
    {
        BallManager.Instance.ClearCombos();

        // Ball 0 generators

        // Combo 0: Simple
        BallCombo bc = new BallCombo("The Skimmed Milk", "skimmedmilk", 10);
        // Every single-ball combo below sets singleBall and passes 0 as the second AddCombo
        // argument in every step; wrapName is the display name with line breaks inserted.
        bc.wrapName = "The\nSkimmed\nMilk";
        bc.AddCombo(-1, 0);
        bc.AddCombo(1, 0);
        bc.AddExitSwipe(-1, new Vector2I(0, 0));
        bc.singleBall = true;
        BallManager.Instance.AddCombo(bc);

        // Combo 1: Just 6 buttons
        bc = new BallCombo("Taking No Chances", "nochances", 10);
        bc.wrapName = "Taking\nNo\nChances";
        // Six identical (-1, 0) steps with no exit swipe.
        bc.AddCombo(-1, 0);
        bc.AddCombo(-1, 0);
        bc.AddCombo(-1, 0);
        bc.AddCombo(-1, 0);
        bc.AddCombo(-1, 0);
        bc.AddCombo(-1, 0);
        bc.singleBall = true;
        BallManager.Instance.AddCombo(bc);

        // Combo 2: Simple two colors
        bc = new BallCombo("The Half'n'half", "halfnhalf", 20);
        bc.wrapName = "The\nHalf'n'half";
        bc.AddCombo(-1, 0);
        bc.AddCombo(1, 0);
        bc.AddCombo(-1, 0);
        // Three alternating steps end with an exit swipe at offset (0, -1), where the first combo
        // used (0, 0).
        bc.AddExitSwipe(-1, new Vector2I(0, -1));
        bc.singleBall = true;
        BallManager.Instance.AddCombo(bc);

        // Combo 3: Repeat
        bc = new BallCombo("Catapult", "catapult", 20);
        bc.wrapName = "Catapult";
        // The first argument runs -1, 0, 1 in order.
        bc.AddCombo(-1, 0);
        bc.AddCombo(0, 0);
        bc.AddCombo(1, 0);
        bc.AddExitSwipe(-1, new Vector2I(0, 0));
        bc.singleBall = true;
        BallManager.Instance.AddCombo(bc);

        // Combo 4: WAC
        bc = new BallCombo("The Reversed M", "reversedm", 30);
        bc.wrapName = "The\nReversed\nM";
        // Six steps: -1, 0, -1, then the mirror 1, 0, 1.
        bc.AddCombo(-1, 0);
        bc.AddCombo(0, 0);
        bc.AddCombo(-1, 0);
        bc.AddCombo(1, 0);
        bc.AddCombo(0, 0);
        bc.AddCombo(1, 0);
        bc.singleBall = true;
        BallManager.Instance.AddCombo(bc);

        // Combo 5: Circular
        bc = new BallCombo("The Grinder", "grinder", 50);
        bc.wrapName = "The\nGrinder";
        // Twelve steps alternating between -1 and 1, the longest sequence in the list.
        bc.AddCombo(-1, 0);
        bc.AddCombo(1, 0);
        bc.AddCombo(-1, 0);
        bc.AddCombo(1, 0);
        bc.AddCombo(-1, 0);
        bc.AddCombo(1, 0);
        bc.AddCombo(-1, 0);
        bc.AddCombo(1, 0);
        bc.AddCombo(-1, 0);
        bc.AddCombo(1, 0);
        bc.AddCombo(-1, 0);
        bc.AddCombo(1, 0);
        bc.singleBall = true;
        BallManager.Instance.AddCombo(bc);

        // Combo 6: Zig-zag
        bc = new BallCombo("Master Flexer", "masterflexer", 50);
        bc.wrapName = "Master\nFlexer";
        // Eleven steps, the longest of the single-ball zig-zags.
        bc.AddCombo(-1, 0);
        bc.AddCombo(0, 0);
        bc.AddCombo(-1, 0);
        bc.AddCombo(-1, 0);
        bc.AddCombo(1, 0);
        bc.AddCombo(0, 0);
        bc.AddCombo(1, 0);
        bc.AddCombo(0, 0);
        bc.AddCombo(-1, 0);
        bc.AddCombo(0, 0);
        bc.AddCombo(1, 0);
        bc.singleBall = true;
        BallManager.Instance.AddCombo(bc);

        // Combo 1: Double one button
        bc = new BallCombo("Double Trouble", "doubletrouble", 50);
        bc.wrapName = "Double\nTrouble";
        // Two-ball combos start here: singleBall is false and at least one step has a non-zero
        // second argument.
        bc.AddCombo(-1, 1);
        bc.AddCombo(0, 0);
        bc.AddCombo(-1, 1);
        bc.AddCombo(0, 0);
        bc.singleBall = false;
        BallManager.Instance.AddCombo(bc);

        // Combo 2: Simple one two colored sequence (double score)
        bc = new BallCombo("The Roller Coaster", "rollercoaster", 50);
        // Like Double Trouble, this leaves allowMultipleInRow unset; every two-ball combo after
        // Twin Mixed Mess sets it to true.
        bc.wrapName = "The\nRoller\nCoaster";
        bc.AddCombo(0, 1);
        bc.AddCombo(-1, 0);
        bc.AddCombo(0, 1);
        bc.AddCombo(-1, 0);
        bc.singleBall = false;
        BallManager.Instance.AddCombo(bc);

        // Combo 3: Arrow
        bc = new BallCombo("Twin Mixed Mess", "twinmixedmess", 100);
        bc.wrapName = "Twin\nMixed\nMess";
        bc.AddCombo(-1, 1);
        bc.AddCombo(1, -1);
        bc.AddCombo(-1, 1);
        // Two exit swipes, one with -1 and one with 1 as the first argument, both at offset (0,
        // -1).
        bc.AddExitSwipe(-1, new Vector2I(0, -1));
        bc.AddExitSwipe(1, new Vector2I(0, -1));
        bc.singleBall = false;
        BallManager.Instance.AddCombo(bc);

        // Combo 4: Crosses last two, repeated three
        bc = new BallCombo("Laurel and Hardy", "laurelandhardy", 200);
        bc.wrapName = "Laurel\nand\nHardy";
        // Five steps alternating between (-1, 1) and (-1, 0).
        bc.AddCombo(-1, 1);
        bc.AddCombo(-1, 0);
        bc.AddCombo(-1, 1);
        bc.AddCombo(-1, 0);
        bc.AddCombo(-1, 1);
        bc.singleBall = false;
        bc.allowMultipleInRow = true;
        BallManager.Instance.AddCombo(bc);

        // Combo 5: Coming back around
        bc = new BallCombo("The Seesaw", "seesaw", 200);
        bc.wrapName = "The\nSeesaw";
        bc.AddCombo(-1, 1);
        bc.AddCombo(0, 1);
        bc.AddCombo(-1, 1);
        bc.AddCombo(-1, 0);
        bc.AddCombo(-1, 1);
        bc.AddCombo(0, 1);
        bc.AddCombo(-1, 1);
        bc.singleBall = false;
        bc.allowMultipleInRow = true;
        BallManager.Instance.AddCombo(bc);

        // Combo 4: Goes in and out
        bc = new BallCombo("Under the Bridge", "underthebridge", 250);
        bc.wrapName = "Under\nthe Bridge";
        // Three steps, with (0, -1) in the middle.
        bc.AddCombo(-1, 1);
        bc.AddCombo(0, -1);
        bc.AddCombo(-1, 1);
        bc.allowMultipleInRow = true;
        bc.singleBall = false;
        BallManager.Instance.AddCombo(bc);

        // Combo 3: Zig-zag thing
        bc = new BallCombo("The California Fling", "californiafling", 300);
        bc.wrapName = "The\nCalifornia\nFling";
        // Seven steps that return to (-1, 1) after every other step.
        bc.AddCombo(-1, 1);
        bc.AddCombo(1, 1);
        bc.AddCombo(-1, 1);
        bc.AddCombo(-1, -1);
        bc.AddCombo(-1, 1);
        bc.AddCombo(1, 1);
        bc.AddCombo(-1, 1);
        bc.singleBall = false;
        bc.allowMultipleInRow = true;
        BallManager.Instance.AddCombo(bc);

        // Combo 2: Zag
        bc = new BallCombo("Perfect Harmony", "perfectharmony", 300);
        bc.wrapName = "Perfect\nHarmony";
        // Eight steps with (0, 0) pauses between the crossing steps.
        bc.AddCombo(-1, 1);
        bc.AddCombo(0, 0);
        bc.AddCombo(1, -1);
        bc.AddCombo(0, 0);
        bc.AddCombo(1, -1);
        bc.AddCombo(-1, 1);
        bc.AddCombo(0, 0);
        bc.AddCombo(-1, 1);
        bc.singleBall = false;
        bc.allowMultipleInRow = true;
        BallManager.Instance.AddCombo(bc);

        // Combo 1: Triangle pulse
        bc = new BallCombo("The Protein Cruncher", "proteincruncher", 400);
        bc.wrapName = "The\nProtein\nCruncher";
        bc.AddCombo(-1, 1);
        bc.AddCombo(0, -1);
        bc.AddCombo(1, 0);
        bc.AddCombo(-1, 1);
        bc.allowMultipleInRow = true;
        bc.singleBall = false;
        BallManager.Instance.AddCombo(bc);

        // Combo 0: Repeat and odd (max duration)
        bc = new BallCombo("The Happy Couple", "happycouple", 450);
        // Six steps whose third argument, 450, sits between Protein Cruncher's 400 and Chasing
        // Tail's 500.
        bc.wrapName = "The\nHappy\nCouple";
        bc.AddCombo(-1, 1);
        bc.AddCombo(-1, -1);
        bc.AddCombo(0, -1);
        bc.AddCombo(-1, -1);
        bc.AddCombo(-1, 0);
        bc.AddCombo(-1, -1);
        bc.singleBall = false;
        bc.allowMultipleInRow = true;
        BallManager.Instance.AddCombo(bc);

        // Combo 1: Crossover pulse
        bc = new BallCombo("Chasing Tail", "chasingtail", 500);
        bc.wrapName = "Chasing\nTail";
        bc.AddCombo(-1, 1);
        bc.AddCombo(0, -1);
        bc.AddCombo(1, -1);
        bc.AddCombo(-1, 0);
        bc.AddCombo(-1, 1);
        bc.singleBall = false;
        bc.allowMultipleInRow = true;
        BallManager.Instance.AddCombo(bc);

        // Combo 2: Double-double
        bc = new BallCombo("Color Confusion", "colorconfusion", 700);
        bc.wrapName = "Color\nConfusion";
        bc.AddCombo(-1, 1);
        bc.AddCombo(1, 0);
        bc.AddCombo(-1, -1);
        bc.AddCombo(0, 1);
        bc.AddCombo(-1, 1);
        bc.singleBall = false;
        bc.allowMultipleInRow = true;
        BallManager.Instance.AddCombo(bc);

        // Combo 3: Crossover thing
        bc = new BallCombo("Catch me if you can", "catchme", 900);
        bc.wrapName = "Catch me\nif you can";
        bc.AddCombo(-1, 1);
        bc.AddCombo(0, -1);
        bc.AddCombo(-1, 0);
        bc.AddCombo(-1, 1);
        bc.AddCombo(1, 0);
        bc.AddCombo(1, -1);
        bc.AddCombo(-1, 0);
        bc.AddCombo(-1, 1);
        bc.singleBall = false;
        bc.allowMultipleInRow = true;
        BallManager.Instance.AddCombo(bc);

        // Combo 4: Tricky zig-zag thing
        bc = new BallCombo("The Memory Check", "memorycheck", 1500);
        // Carries the highest third argument, 1500, and the longest two-ball sequence, at eleven
        // steps.
        bc.wrapName = "The\nMemory\nCheck";
        bc.AddCombo(-1, 1);
        bc.AddCombo(1, -1);
        bc.AddCombo(-1, 1);
        bc.AddCombo(1, 0);
        bc.AddCombo(-1, -1);
        bc.AddCombo(0, 1);
        bc.AddCombo(-1, 0);
        bc.AddCombo(0, 1);
        bc.AddCombo(1, -1);
        bc.AddCombo(-1, 0);
        bc.AddCombo(-1, 1);
        bc.singleBall = false;
        bc.allowMultipleInRow = true;
        BallManager.Instance.AddCombo(bc);
    }
}
