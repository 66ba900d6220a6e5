/*
 * Drives keyboard navigation for menus. The visible menu group is the first one in menuGroups
 * whose Hideable is absent or not hidden. Arrow keys move selectedButton to the KeyboardButton
 * neighbour in that direction, falling back to the secondary neighbour. Enter launches the
 * selected InputButton, and Escape launches the group's quit button. This object's transform acts
 * as a marker that eases toward the selected button's markerPosition while a child ball bounces.
 * Hideable's show event resets the selection to the group's startButton, which is where
 * selectedButton is first assigned before any input is handled.
 */
using UnityEngine;

public class KeyboardInput : MonoBehaviour
{
	
	[System.Serializable]
	public class MenuGroup
	{

		public string name;		// arbitrary name for bookkeeping
		public Hideable hidable;

		public GameObject startButton;
		public GameObject quitButton;
	}
	
	public MenuGroup[] menuGroups;	// a scene may have more than one menu that the player can access

	public Transform ballSprite;

	/// <summary>
	/// Set by ShowEvent and by successful arrow moves; HandleInput dereferences it for every key.
	/// </summary>
	private GameObject selectedButton;
	/// <summary>
	/// x and y come from the button's markerPosition, and z comes from startPosition.
	/// </summary>
	private Vector3 markerTargetPosition;
	/// <summary>
	/// Captured in Awake; the marker snaps back here whenever no visible group with a start button
	/// exists.
	/// </summary>
	private Vector3 startPosition;
	private MenuGroup currentMenuGroup;

	/// <summary>
	/// The ball height is |sin(t * 4)| * 40. It repeats every pi/4 seconds, about 0.79 s, and
	/// ranges from 0 to 40.
	/// </summary>
	private	float	ballBounceSpeed	= 4f;
	private	float	ballBounceMagnitude	= 40f;
	/// <summary>
	/// Used as the Lerp factor 8 * deltaTime. At 60 fps the marker covers about 13% of the
	/// remaining distance each frame.
	/// </summary>
	private	float	markerSpeed	= 8f;

	/// <summary>
	/// Gets the current menu group.
	/// </summary>
	private MenuGroup getCurrentMenuGroup
	{
		// Array order decides: the first visible group is returned. If the array is empty or every
		// group is hidden, it logs a warning and returns null.
		get
		{
			foreach (MenuGroup menu in menuGroups)
			{
				if (menu.hidable == null || !menu.hidable.isHidden)
					return menu;
			}
			
			Debug.LogWarning("Menu group not found");
			return null;
		}
	}
	
	void OnEnable()
	{
		Hideable.showEvent += ShowEvent;
	}
	
	void OnDisable()
	{
		Hideable.showEvent -= ShowEvent;
	}
	
	void Awake ()
	{
		startPosition = transform.position;
		currentMenuGroup = getCurrentMenuGroup;
	}
	
	void Start ()       // unity start method
	{
		// Hides the renderers of the children named BallSprite and SpriteImage if they exist.
		Transform _ball = this.transform.Find("BallSprite");
		if (_ball != null)
		{
			_ball.GetComponent<Renderer>().enabled = false;
		}
		
		Transform _sprite = this.transform.Find("SpriteImage");
		if (_sprite != null)
		{
			_sprite.GetComponent<Renderer>().enabled = false;
		}
	}

	private enum InputType
	{
		UpArrow,
		DownArrow,
		LeftArrow,
		RigthArrow,
		Enter,
		Quit
	}

	void Update ()      // unity update method
	{
		// Each key is tested on its own, so several keys pressed in one frame are all handled in
		// this order.
		if (InputProxy.GetKeyDown(KeyCode.UpArrow))
		{
			HandleInput(InputType.UpArrow);
		}
		if (InputProxy.GetKeyDown(KeyCode.DownArrow))
		{
			HandleInput(InputType.DownArrow);
		}
		if (InputProxy.GetKeyDown(KeyCode.LeftArrow))
		{
			HandleInput(InputType.LeftArrow);
		}
		if (InputProxy.GetKeyDown(KeyCode.RightArrow))
		{
			HandleInput(InputType.RigthArrow);
		}
		if (InputProxy.GetKeyDown(KeyCode.Return))
		{
			HandleInput(InputType.Enter);
		}
		if (InputProxy.GetKeyDown(KeyCode.Escape))
		{
			HandleInput(InputType.Quit);
		}
		
		// Smoothly move the marker ball to the target position; with every menu group hidden it
		// rests at the start position.
		MenuGroup currentGroup = getCurrentMenuGroup;
		if (currentGroup != null && currentGroup.startButton != null)
		{
			// Easing uses frame time, so it slows as the marker nears the target and never lands
			// exactly on it.
			this.transform.position = Vector3.Lerp(this.transform.position, markerTargetPosition, markerSpeed * Time.deltaTime);
			
			//	SPRITE BALL AT BOTTOM OF BUTTON
			float realPositionY     =   Mathf.Abs(Mathf.Sin(Time.timeSinceLevelLoad * ballBounceSpeed)) * ballBounceMagnitude;
			
			// Only local y changes; for example, at t = 0.2 s, |sin(0.8)| * 40 is about 28.7.
			ballSprite.localPosition    =   new Vector3(ballSprite.localPosition.x, realPositionY, ballSprite.localPosition.z);		
			
			
		}
		else
		{
			this.transform.position = startPosition;
		}
	}

	/// <summary>
	/// Subscribed to the static show event while this component is enabled. It recomputes the
	/// visible group on each call and ignores which Hideable fired.
	/// </summary>
	private void ShowEvent(Hideable script)
	{
		// When this menu shows (e.g. when returning from sub-menu) start player at the first entry.
			selectedButton = getCurrentMenuGroup.startButton;
			UpdateTargetPosition();
	}
	
	/// <summary>
	/// For a direction, the primary neighbour is used if it exists and is active. Otherwise the
	/// secondary neighbour is used. If neither qualifies, the selection stays put and the marker
	/// target is unchanged.
	/// </summary>
	private void HandleInput(InputType inputtype)
	{
		GameObject nextButton;
		GameObject secondNextButton;
		switch (inputtype)
		{
		case InputType.UpArrow:
			nextButton = selectedButton.GetComponent<KeyboardButton>().GetNextButton(KeyboardButton.buttonDirection.Up);
			GameObject secondUpNextButton = selectedButton.GetComponent<KeyboardButton>().GetNextButtonSecondary(KeyboardButton.buttonDirection.Up);
			if (null != nextButton && nextButton.active)
			{
				selectedButton = nextButton;
				UpdateTargetPosition();
			}
			else if (null != secondUpNextButton && secondUpNextButton.active)
			{
				selectedButton = secondUpNextButton;
				UpdateTargetPosition();
			}
			break;
		case InputType.DownArrow:
			nextButton = selectedButton.GetComponent<KeyboardButton>().GetNextButton(KeyboardButton.buttonDirection.Down);
			GameObject secondDownNextButton = selectedButton.GetComponent<KeyboardButton>().GetNextButtonSecondary(KeyboardButton.buttonDirection.Down);
			if (null != nextButton && nextButton.active)
			{
				selectedButton = nextButton;
				UpdateTargetPosition();
			}
			else if (null != secondDownNextButton && secondDownNextButton.active)
			{
				selectedButton = secondDownNextButton;
				UpdateTargetPosition();
			}
			break;
		case InputType.LeftArrow:
			nextButton = selectedButton.GetComponent<KeyboardButton>().GetNextButton(KeyboardButton.buttonDirection.Left);
			secondNextButton = selectedButton.GetComponent<KeyboardButton>().GetNextButtonSecondary(KeyboardButton.buttonDirection.Left);
			if (null != nextButton && nextButton.active)
			{
				selectedButton = nextButton;
				UpdateTargetPosition();
			}
			else if (null != secondNextButton && secondNextButton.active)
			{
				selectedButton = secondNextButton;
				UpdateTargetPosition();
			}
			break;
		case InputType.RigthArrow:
			nextButton = selectedButton.GetComponent<KeyboardButton>().GetNextButton(KeyboardButton.buttonDirection.Rigth);
			secondNextButton = selectedButton.GetComponent<KeyboardButton>().GetNextButtonSecondary(KeyboardButton.buttonDirection.Rigth);	
			if (null != nextButton && nextButton.active)
			{
				selectedButton = nextButton;
				UpdateTargetPosition();
			}
			else if (null != secondNextButton && secondNextButton.active)
			{
				selectedButton = secondNextButton;
				UpdateTargetPosition();
			}
			break;
		case InputType.Enter:
			// Check buttons flip their down state before the handler runs, so the handler sees the
			// new state.
			if (selectedButton.GetComponent<InputButton>().type == InputButton.ButtonType.Check)
			{
				selectedButton.GetComponent<InputButton>().down = !selectedButton.GetComponent<InputButton>().down;
			}

			selectedButton.GetComponent<InputButton>().LaunchHandler();
	
			break;
		case InputType.Quit:
			// Escape does nothing in a menu group without a quit button, or with every group hidden.
			MenuGroup quitGroup = getCurrentMenuGroup;
			if (quitGroup != null && quitGroup.quitButton != null)
			{
				quitGroup.quitButton.GetComponent<InputButton>().LaunchHandler();
			}
			break;
		default:
			break;
		}
		
		nextButton = null;
	}
	
	/// <summary>
	/// Only sets the target; Update performs the actual movement. A null selection leaves the
	/// previous target in place.
	/// </summary>
	private void UpdateTargetPosition()
	{
		// Update the target position to be at the selected button
		if (null != selectedButton)
		{		
			Vector2 markerPos = selectedButton.GetComponent<KeyboardButton>().markerPosition;
			markerTargetPosition = new Vector3(markerPos.x, markerPos.y, startPosition.z);
		}
	}
}
