/*
 * Simulates one bouncing ball by hand rather than through the physics engine. FixedUpdate
 * integrates gravity into a private position and velocity. Update only interpolates the drawn
 * transform between the last two fixed steps and places a screen-space graphic, trail and ground
 * shadow. During each descent a bounce is queued by a swipe (OnSwipe), by keys
 * (HandleKeyboardInput) or by a scripted queue from SetAutoSwipes. The bounce is used when the
 * ball reaches BallManager.Instance.bounceHeight inside the grid; landing with nothing queued, or
 * outside the grid, kills the ball. Each bounce is reported to BallManager, recorded in
 * ComboHistory and announced through EventDispatcher string events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Ball : MonoBehaviour 
{
	#region  //
	
	/// <summary>
	/// When true, Update subtracts half the virtual width from the screen-space x of the graphic
	/// and the shadow.
	/// </summary>
	public bool offsetHorizontally = false;
	
	public TrailRenderer trail = null;
	/// <summary>
	/// This ball's own copy of trail, created lazily in Update and parented to graphic; Reset and
	/// OnDisable destroy it so the next Update instantiates a fresh one.
	/// </summary>
	private TrailRenderer _trailInstance = null;
	
	/// <summary>
	/// Invoked after every accepted swipe, and on every frame while a keyboard move is pending.
	/// </summary>
	public System.Action<Ball> swipeHandler;
	
	/// <summary>
	/// Blocks new swipes and key moves; FixedUpdate clears it whenever the ball is not falling.
	/// </summary>
	public bool lockCurrentSwipe = false;
	public bool pause = false;
	
	/// <summary>
	/// History strip; Reset leaves one entry in it, while Kill and OnDisable clear it.
	/// </summary>
	public ComboHistory history;
	
	public Hideable leftActiveIndicator;
	public Hideable rightActiveIndicator;
	
	public Material swipeIndicator;
	
	public Transform graphic;
	public Transform shadow;
	
	/// <summary>
	/// Screen half that drives this ball: negative is left, positive is right; used for swipe
	/// filtering, the active indicators and as the first argument to RegisterBounce.
	/// </summary>
	public int swipeOrigin;
	
	
	public KeyCode kcUp 	= KeyCode.W;
	public KeyCode kcLeft 	= KeyCode.A;
	public KeyCode kcDown 	= KeyCode.S;
	public KeyCode kcRight 	= KeyCode.D;
	public KeyCode kcUpRight = KeyCode.E;
	public KeyCode kcUpLeft = KeyCode.Q;
	
	public Color color = Color.red;
	
	/// <summary>
	/// Maximum shake given to the top history entry, scaled by danger (0..1).
	/// </summary>
	public float dangerShake = 20.0f;
	
	/// <summary>
	/// Pending bounce: x holds -1, 0 or +1 until the bounce turns it into a speed; y is set only at
	/// bounce time.
	/// </summary>
	private Vector2 bounceVel = Vector2.zero; 
	
	private Vector2 position;
	/// <summary>
	/// Simulated state in world units; transform.position only follows it through interpolation in
	/// Update.
	/// </summary>
	private Vector2 velocity;
	
	/// <summary>
	/// Position before the last fixed step, the start point of that interpolation.
	/// </summary>
	private Vector2 prevPos;
	
	/// <summary>
	/// True once a move is queued for the coming ground contact; cleared when the bounce is
	/// performed.
	/// </summary>
	private bool bounce = false;
	/// <summary>
	/// Whether the queued bounce is high (full launch speed) or low (half speed).
	/// </summary>
	private bool bounceHigh = false;
	/// <summary>
	/// When false, UpdateComboHistory leaves the history overlay untouched.
	/// </summary>
	private bool updateHistory = true;
	private bool _dead = false;
	
	/// <summary>
	/// 0 when the ball has just started falling, 1 when it falls at its last launch speed; drives
	/// the shake and the indicator fade.
	/// </summary>
	private float danger = 0.0f;
	
	public Ball sync = null;
	
	private float _nextGroundTime = 0;
	
	/// <summary>
	/// Remaining history pushes: -1 means unlimited, 0 means none, and a positive count drops by
	/// one per push.
	/// </summary>
	private int _historyLimit = -1;
	
	/// <summary>
	/// Set by a high bounce so one extra history entry is pushed at the apex; while set,
	/// FixedUpdate does not refresh the overlay.
	/// </summary>
	private bool pushEmptyHistoryOnTop = false;
	
	/// <summary>
	/// Set when scripted swipes start on a syncing frame: the next bounce uses it up instead of
	/// pushing history, and until then the top entry stays hidden.
	/// </summary>
	private bool skipNextHistoryPush = false;
	
	/// <summary>
	/// Scripted swipes, each with x as direction and y &gt; 0 for a high bounce; while non-null,
	/// player input is ignored and danger stays 0.
	/// </summary>
	private Queue<Vector2> autoSwipes = null;
	
	/// <summary>
	/// Negative of the last launch speed, the falling speed at which danger reaches 1.
	/// </summary>
	private float shakeVelocity = 0;
	
	#endregion
	
	#region  static 
	
	/// <summary>
	/// Freezes simulation, interpolation and input for every ball.
	/// </summary>
	public static bool pauseAll = false;
	
	private static Texture2D _white = null;
	/// <summary>
	/// 1x1 white texture created on first access and shared by all balls.
	/// </summary>
	private static Texture2D white
	{
		get
		{
			if(_white == null)
			{
				_white = new Texture2D(1, 1);
				_white.SetPixel(0, 0, Color.white);
				_white.Apply();
			}
			return _white;
		}
	}
	
	#endregion
	
	#region  Monobehaviour

	/// <summary>
	/// Heights below which BallDown fires during a descent, chosen by the type of the last bounce.
	/// </summary>
	const float DOWN_EVENT_HIGHBOUNCE_HEIGHT = 3;
	const float DOWN_EVENT_LOWBOUNCE_HEIGHT = 0.5f;
	bool eventGoingDownSent = false;
	float eventGoingDownHeight = DOWN_EVENT_HIGHBOUNCE_HEIGHT;
	bool eventAllowSwipeSent = false;

	/// <summary>
	/// Hides graphic and shadow until Update positions them, and scales the graphic to 1 at a 4:3
	/// virtual aspect; at 16:9 (1.778) the scale is 1.3333 / 1.778 = 0.75.
	/// </summary>
	protected void OnEnable()
	{
		Reset();
		if(graphic != null) 
		{
			graphic.renderer.enabled = false;
			
			int width = Screen.width, height = Screen.height;
			PlayerInfo.screenToVirtual(ref width, ref height);
			
			graphic.localScale = 
				Vector3.one * 
				1.3333f / 
				((float)width / height);
		}
		if(shadow != null) 
		{
			shadow.renderer.enabled = false;
		}
		
	}
	
	/// <summary>
	/// Restarts the simulation from the current transform, clears history down to one fresh entry,
	/// and drops all queued-move, event and history-limit state; velocity and autoSwipes are left
	/// as they are.
	/// </summary>
	public void Reset()
	{
		position = transform.position;
		prevPos = position;
		if(history != null)
		{
			history.Clear();
			history.Push();	
		}
		
		lockCurrentSwipe = false;
		pause = false;
		_dead = false;

		bounceVel = Vector2.zero;
		bounce = false;
		bounceHigh = false;
		_nextGroundTime = 0;
		pushEmptyHistoryOnTop = false;
		
		updateHistory = true;

		eventGoingDownSent = false;
		eventGoingDownHeight = DOWN_EVENT_HIGHBOUNCE_HEIGHT;
		eventAllowSwipeSent = false;
		_historyLimit = -1;
		skipNextHistoryPush = false;
		
		if(trail != null && _trailInstance != null)
		{
			Destroy(_trailInstance.gameObject);
			_trailInstance = null;
		}
	}
	
	protected void OnDisable()
	{
		if(_trailInstance != null)
		{
			Destroy(_trailInstance.gameObject);
			_trailInstance = null;
		}
		
		if(history != null) history.Clear();
		if(graphic != null) graphic.renderer.enabled = false;
		if(shadow != null) shadow.renderer.enabled = false;
	}
	
	/// <summary>
	/// Subscribes to the scene's InputSwipe and sets shakeVelocity to minus the high-bounce launch
	/// speed, v = sqrt(-2 g h).
	/// </summary>
	protected void Start()
	{
		useGUILayout = false;
		
		InputSwipe inputSwipe = Support.FindObjectOfType<InputSwipe>();
		inputSwipe.onSwipe += OnSwipe;
		
		renderer.material.color = color;
		
		float bounceDistanceHigh = BallManager.Instance.bounceDistanceHigh;
		shakeVelocity = -Mathf.Sqrt (-2 * Physics.gravity.y * bounceDistanceHigh);
	}

	protected void FixedUpdate()
	{
		if(pauseAll) return;
		
		// Keeps the top history overlay in step with the queued move; this runs even while this
		// ball is paused.
		if(velocity.y < 0 && !pushEmptyHistoryOnTop)
			UpdateComboHistory();
		
		if(pause) return;
		
		// Falling: each event fires once per descent, then danger follows speed. With launch speed
		// 6.26, danger is 0 at -1.88, 0.5 at about -4.07 and 1 at -6.26.
		if(velocity.y < 0)
		{
			if(!eventGoingDownSent && position.y < eventGoingDownHeight)
			{
				EventDispatcher.Instance.SendEvent("BallDown", this);
				eventGoingDownSent = true;
			}
			
			if(!eventAllowSwipeSent && !_dead)
			{
				EventDispatcher.Instance.SendEvent("BallSwipeAllowed", this);
				eventAllowSwipeSent = true;
			}
			
			if(_dead || autoSwipes != null)
				danger = 0.0f;
			else
				danger = Mathf.InverseLerp(shakeVelocity * 0.3f, shakeVelocity, velocity.y);
			history.shakeTop = danger * dangerShake;
			// The top entry is hidden when no more pushes are allowed or the next push will be
			// skipped.
			if(_historyLimit == 0 || skipNextHistoryPush) history.hideTop = true;
			else history.hideTop = false;
		}
		else 
		{
			// Rising: rearm the per-descent events and unlock swipes.
			eventAllowSwipeSent = false;
			eventGoingDownSent = false;
			lockCurrentSwipe = false;
		}
		
		// bounce
		if(position.y < BallManager.Instance.bounceHeight)
		{
			// Ground contact only counts strictly inside (-grid, grid); outside it, the ball dies
			// and keeps falling past the ground.
			if(position.x > -BallManager.Instance.grid && position.x < BallManager.Instance.grid)
			{
				// Clamp to the ground so the launch starts from exactly bounceHeight.
				position.y = BallManager.Instance.bounceHeight;
			
				if(autoSwipes != null)
				{
					// Each contact takes the next scripted swipe; once the queue is empty, the
					// ball keeps making low straight bounces without updating the overlay.
					if(autoSwipes.Count > 0)
					{
						Vector2 swipe = autoSwipes.Dequeue();
						if(swipe.y > 0) bounceHigh = true;
						else			bounceHigh = false;
						bounce = true;
						bounceVel.x = swipe.x;
					}
					else
					{
						bounce = true;
						bounceHigh = false;
						bounceVel.x = 0;
						updateHistory = false;
					}
				}
				else
				{
					updateHistory = true;
				}
				

				if(bounce)
				{
					// Overlay the current top entry with this bounce's move before any push.
					UpdateComboHistory();
					// A pending skip uses up this push without touching the limit.
					if(skipNextHistoryPush)
					{
						skipNextHistoryPush = false;
					}
					else if(_historyLimit > 0)
					{
						history.Push();
						_historyLimit--;
					}
					else if(_historyLimit < 0)
					{
						history.Push();
					}
					
					// Launch speed v = sqrt(-2 g h) reaches height h; a low bounce halves v, so it
					// reaches a quarter of h.
					float bounceDistanceHigh = BallManager.Instance.bounceDistanceHigh;
					bounceVel.y = Mathf.Sqrt (-2 * Physics.gravity.y * bounceDistanceHigh);
					
					if(!bounceHigh)
					{
						bounceVel.y *= 0.5f;
						
						pushEmptyHistoryOnTop = false;
						eventGoingDownHeight = DOWN_EVENT_LOWBOUNCE_HEIGHT;
					}
					else
					{
						pushEmptyHistoryOnTop = true;
						eventGoingDownHeight = DOWN_EVENT_HIGHBOUNCE_HEIGHT;
					}
					
					// With g = -9.81 and h = 2: high v = 6.26, bounceTime 1.28 s, groundTime 0.64
					// s (the time to the apex); low v = 3.13, bounceTime 0.64 s, groundTime 0.64
					// s. Both kinds report the same ground interval.
					float timeToApex = -bounceVel.y/Physics.gravity.y;
					float bounceTime = timeToApex * 2;
					
					float groundTime = bounceHigh ? bounceTime * 0.5f : bounceTime;
					_nextGroundTime = Time.time + groundTime;
					BallManager.Instance.UpdateComboCheckTime(Time.time + (groundTime * 0.25f), groundTime);
					
					float grid = BallManager.Instance.grid;
					// The ball covers grid units horizontally over one full arc whatever its
					// height, so x of -1, 0 or +1 moves it that far left, not at all, or right.
					float horizSpeed = grid / bounceTime;
					bounceVel.x *= horizSpeed;
					
					int ballSide = position.x < 0 ? -1 : 1;
					
					// bounce is still true here, so bounceDir reports the move being performed.
					BallManager.Instance.RegisterBounce(swipeOrigin, ballSide, bounceDir);
					EventDispatcher.Instance.SendEvent("BallBounce", this);
					
					bounce = false;
					velocity = bounceVel;
					// Danger for the next descent is measured against this launch speed.
					shakeVelocity = -bounceVel.y;
					updateHistory = true;
				}
				else
				{
					// Ground reached with nothing queued: report the miss once, kill the ball, and
					// rebound at 30% of the falling speed.
					if(!dead)
						EventDispatcher.Instance.SendEvent("BallBounceMissed", this);
					Kill();
					velocity.y = -velocity.y*0.3f;
				}
			}
			else
			{
				Kill();
			}
		}
		
		float prevVelY = velocity.y;
		// gravity
		velocity.y += Physics.gravity.y * Time.deltaTime;
		
		// Apex of a high bounce, found as vertical velocity going from positive to non-positive:
		// push the extra history entry under the same limit.
		if(!_dead && pushEmptyHistoryOnTop && prevVelY > 0 && velocity.y <= 0)
		{
			pushEmptyHistoryOnTop = false;
			if(_historyLimit > 0)
			{
				history.Push();
				_historyLimit--;
			}
			else if(_historyLimit < 0)
			{
				history.Push();
			}
		}
		
		// Velocity is updated before position (semi-implicit Euler); prevPos keeps the previous
		// step for Update's interpolation.
		prevPos = position;
		position += velocity * Time.deltaTime;
	}

	/// <summary>
	/// Marks the ball dead, sending BallDied only on the first call; hides the shadow, moves the
	/// ball sideways at 1 unit/s away from the centre and clears history.
	/// </summary>
	private void Kill()
	{
		if(!_dead)
		{
			EventDispatcher.Instance.SendEvent("BallDied", this);
		}
		_dead = true;
		if(shadow != null) 
		{
			shadow.renderer.enabled = false;
		}
		if(position.x < 0) velocity.x = -1;
		else 			   velocity.x = +1;
		
		history.Clear();
	}
	
	/// <summary>
	/// Shows the queued move on the top history entry: high or low, with the Right art mirrored for
	/// leftward moves; does nothing when no move is queued or updates are off.
	/// </summary>
	private void UpdateComboHistory()
	{
		if(!bounce) return;
		if(!updateHistory) return;
		
		if(bounceHigh)
		{
			if(bounceVel.x > 0)
			{
				history.SetOverlay("HighRight");	
			}
			else if(bounceVel.x < 0)
			{
				history.SetOverlayMirrored("HighRight");
			}
			else
			{
				history.SetOverlay("High");
			}
		}
		else
		{
			if(bounceVel.x > 0)
			{
				history.SetOverlay("Right");
			}
			else if(bounceVel.x < 0)
			{
				history.SetOverlayMirrored("Right");
			}
			else
			{
				history.SetOverlay("Low");
			}
		}
	}
	
	
	/// <summary>
	/// Reports held direction keys to GUILogic; each diagonal key counts as up plus one side.
	/// </summary>
	void ShowKeyboardIcon()
	{
		bool keyDown = false;
		bool keyUp = false;
		bool keyRight = false;
		bool keyLeft = false;
		if(InputProxy.GetKey(kcDown)) keyDown = true;
		if(InputProxy.GetKey(kcUp)) keyUp = true;
		if(InputProxy.GetKey(kcRight)) keyRight = true;
		if(InputProxy.GetKey(kcLeft)) keyLeft = true;
		if(InputProxy.GetKey(kcUpRight)) {keyRight = true; keyUp = true;}
		if(InputProxy.GetKey(kcUpLeft)) {keyLeft = true; keyUp = true;}
		GUILogic.ShowKeyboardIcon(this, keyDown, keyUp, keyRight, keyLeft);
		
	}

	protected void Update()
	{
		// Input is polled before the pause checks, though both input handlers also return early
		// under pauseAll.
		ShowKeyboardIcon();
		HandleKeyboardInput();
		
		if(pauseAll) return;
		if(pause) return;
		
		// Interpolates between the last two fixed positions for smooth rendering.
		Vector3 myPos = Vector3.Lerp(prevPos, position, Support.FixedTimeLerp());
		transform.position = myPos;
		
		int virtualWidth = Screen.width, virtualHeight = Screen.height;
		PlayerInfo.screenToVirtual(ref virtualWidth, ref virtualHeight);
		
		if(graphic != null)
		{
			if(!dead && !graphic.renderer.enabled)
			{
				graphic.renderer.enabled = true;
			}
			
			Vector3 _pos = graphic.localPosition;
			// World position to pixels, then rescaled from real to virtual screen size so the
			// graphic is placed in virtual units.
			Vector3 screenPos = Camera.main.WorldToScreenPoint(myPos);
			screenPos.x /= Screen.width;
			screenPos.y /= Screen.height;
			screenPos.x *= virtualWidth;
			screenPos.y *= virtualHeight;
			_pos.x = screenPos.x;
			_pos.y = screenPos.y;
			
			if(offsetHorizontally) _pos.x -= virtualWidth / 2.0f;
			
			graphic.localPosition = _pos;
			
			if(trail != null && _trailInstance == null)
			{
				_trailInstance = Instantiate(trail, transform.position, trail.transform.rotation) as TrailRenderer;
				_trailInstance.transform.parent = graphic;
				_trailInstance.transform.localPosition = new Vector3(0, 0, 600);
				
				float rscale = 1.0f;
				// Trail widths follow the graphic scale and are halved in low-res sprite mode,
				// e.g. scale 0.75 in low-res multiplies the widths by 0.375.
				if (graphic.GetComponent<SpriteImage>().spriteSet.isLowResMode)
				{
					rscale = 0.5f;
				}
				
				_trailInstance.startWidth *= graphic.localScale.x * rscale;
				_trailInstance.endWidth *= graphic.localScale.x * rscale;
			}
		}
		
		if(shadow != null)
		{
			float bounceHeight = BallManager.Instance.bounceHeight;
			if(!dead && !shadow.renderer.enabled)
			{
				shadow.renderer.enabled = true;
			}
			
			Vector3 _pos = shadow.localPosition;
			// The shadow is projected onto the ground line below the ball.
			Vector3 pos = myPos;
			pos.y = bounceHeight;
			Vector3 screenPos = Camera.main.WorldToScreenPoint(pos);
			screenPos.x /= Screen.width;
			screenPos.y /= Screen.height;
			screenPos.x *= virtualWidth;
			screenPos.y *= virtualHeight;
			_pos.x = screenPos.x;
			_pos.y = screenPos.y;
			
			if(offsetHorizontally) _pos.x -= virtualWidth / 2.0f;
			
			Support.Snap(ref _pos, 1, 1, 0);
			
			shadow.localPosition = _pos;
			
			// Alpha rises from 0 at 3 units above the ground to 1 at ground level, then fades out
			// over 0.5 units past either edge (gridOffset and gridOffset + grid). A ball 1.5 up
			// and 0.25 past the right edge gives 0.5 * 0.5 = 0.25, written as tint alpha 0.125.
			float shadowAlpha = Mathf.InverseLerp(bounceHeight + 3.0f, bounceHeight, myPos.y);
			
			float pastRightEdge = pos.x - (BallManager.Instance.grid + BallManager.Instance.gridOffset);
			float pastLeftEdge = pos.x - (BallManager.Instance.gridOffset);
			
			if(pastRightEdge > 0)
			{	
				shadowAlpha *= Mathf.InverseLerp(0.5f, 0, pastRightEdge);
			}
			
			if(pastLeftEdge < 0)
			{
				shadowAlpha *= Mathf.InverseLerp(-0.5f, 0, pastLeftEdge);
			}
			
			shadow.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, shadowAlpha * 0.5f));
		}
	}
	
	/// <summary>
	/// Shows the side markers for the screen half that controls this ball. A live ball lights its
	/// swipeOrigin side, or both sides when it is the only ball. With no balls counted, only the
	/// left-origin ball lights both. The swipe indicator fades to 0.5 * (1 - danger) while falling
	/// and is invisible while rising.
	/// </summary>
	public void UpdateActiveIndicators()
	{		
		bool left = false;
		bool right = false;
		
		if(isActive)
		{	
			if(swipeOrigin < 0 || BallManager.Instance.ballCount == 1) left = true;
			if(swipeOrigin > 0 || BallManager.Instance.ballCount == 1) right = true;
		}
		else if(BallManager.Instance.ballCount == 0 && swipeOrigin < 0)
		{
			left = true;
			right = true;
		}
		
		if(swipeIndicator != null)
		{
			Color indColor = swipeIndicator.GetColor("_TintColor");
			
			if(velocity.y < 0)
			{
				indColor.a = (1.0f - danger);
				indColor.a *= 0.5f;
			}
			else
			{
				indColor.a = 0;
			}
			swipeIndicator.SetColor("_TintColor", indColor);
		}
		
		if(leftActiveIndicator != null && leftActiveIndicator.gameObject.active != left)
		{
			leftActiveIndicator.gameObject.SetActiveRecursively(left);
		}
		
		if(rightActiveIndicator != null && rightActiveIndicator.gameObject.active != right)
		{
			rightActiveIndicator.gameObject.SetActiveRecursively(right);
		}
	}
	
	/// <summary>
	/// Turns a quick swipe into the next bounce; later swipes in the same descent overwrite earlier
	/// ones, but BallSwipeRegistered fires only for the first.
	/// </summary>
	private void OnSwipe(InputSwipe.Swipe swipe)
	{
		if(pauseAll) return;
		if(autoSwipes != null) return;

		if(lockCurrentSwipe) return;
		if(velocity.y >= 0) return;
		if(_dead) return;
		
		// if two balls are visible and swipe is performed on the wrong side, we want to ignore it
		if(BallManager.Instance.ballCount > 1 && !InputProxy.GetKey(KeyCode.LeftShift))
		{
			if(swipeOrigin < 0 && swipe.startPos.x >= Screen.width * 0.5f) return;
			if(swipeOrigin > 0 && swipe.startPos.x <= Screen.width * 0.5f) return;
		}
		
		if(swipe.duration >= 0.5f) return; // must be quick swipe
		
		// Delta is measured in screen heights; beyond 0.1 it is a directional swipe, otherwise a
		// tap. Delta (0.05, 0.2) is 14 degrees from up, giving a high straight bounce; 45 degrees
		// gives a high diagonal one, and 70 degrees a low sideways one.
		Vector2 nswipe = swipe.delta / Screen.height;
		float sqr = nswipe.sqrMagnitude;
		if(sqr > 0.1f * 0.1f)
		{
			float angle = Vector2.Angle(nswipe, Vector2.up);
			if(angle < 30)
			{
				bounceHigh = true;
				bounceVel.x = 0;
			}
			else if(angle < 60)
			{
				bounceHigh = true;
				bounceVel.x = Mathf.Sign(swipe.delta.x);	
			}
			else
			{
				bounceHigh = false;
				bounceVel.x = Mathf.Sign(swipe.delta.x);	
			}
		}
		else 
		{
			bounceHigh = false;
			bounceVel.x = 0;
		}
			
		if(!bounce)
		{
			EventDispatcher.Instance.SendEvent("BallSwipeRegistered", this);
		}
		bounce = true;
			
		if(swipeHandler != null) swipeHandler(this);
		
		
	}

	/// <summary>
	/// Keyboard version of OnSwipe, polled every frame. Before a move is queued, up and down need a
	/// fresh press; once a move is queued, held keys keep changing it. Left and right together
	/// cancel to 0, and up wins over down.
	/// </summary>
	private void HandleKeyboardInput()
	{
		if(pauseAll) return;
		if(autoSwipes != null) return;
		if(lockCurrentSwipe) return;
		if(velocity.y >= 0) return;
		if(_dead) return;

		int keyHorizLeft = InputProxy.GetKey(kcLeft) ? -1 : 0;
		int keyHorizRight = InputProxy.GetKey(kcRight) ? 1 : 0;
		bool keyVertUp = false;
		bool keyVertDown = false;
		
		if(bounce)
		{
			keyVertUp = InputProxy.GetKey(kcUp);
			keyVertDown = InputProxy.GetKey(kcDown);
		}
		else
		{
			keyVertUp = InputProxy.GetKeyDown(kcUp);
			keyVertDown = InputProxy.GetKeyDown(kcDown);
		}
		
		if(InputProxy.GetKey(kcUpRight))
		{
			keyHorizRight = 1;
			keyVertUp = true;
		}
		if(InputProxy.GetKey(kcUpLeft))
		{
			keyHorizLeft = -1;
			keyVertUp = true;
		}
		
		bool moveRegistered = false;
		
		ShowKeyboardIcon();
		
		if(keyVertUp)
		{
			bounceHigh = true;
			bounceVel.x = keyHorizLeft + keyHorizRight;
			moveRegistered = true;
		}
		else if(keyVertDown || keyHorizLeft != 0 || keyHorizRight != 0)
		{
			bounceHigh = false;
			bounceVel.x = keyHorizLeft + keyHorizRight;
			moveRegistered = true;
		}

		// Same as moveRegistered && !bounce: the event fires once, and bounce is never cleared
		// here.
		if(moveRegistered != bounce && !bounce)
		{
			EventDispatcher.Instance.SendEvent("BallSwipeRegistered", this);
			bounce = moveRegistered;
		}
		
		if(bounce && swipeHandler != null)
		{
			swipeHandler(this);
		}
	}
		
	#endregion
	
	/// <summary>
	/// Queues scripted swipes for the coming ground contacts; ignored while an earlier queue still
	/// has entries. With __hasSyncingFirstFrame, the first bounce neither updates the overlay nor
	/// pushes history.
	/// </summary>
	public void SetAutoSwipes(Vector2[] __swipes, bool __hasSyncingFirstFrame)
	{
		if(autoSwipes != null && autoSwipes.Count > 0)
		{
			return;
		}
		updateHistory = !__hasSyncingFirstFrame;
		skipNextHistoryPush = __hasSyncingFirstFrame;
		autoSwipes = new Queue<Vector2>();
		for(int i = 0; i < __swipes.Length; i++)
		{
			autoSwipes.Enqueue(__swipes[i]);
		}
	}
	
	/// <summary>
	/// Hands control back to player input; the next ground contact then needs a real move.
	/// </summary>
	public void ClearAutoSwipes()
	{
		autoSwipes = null;
	}
	
	/// <summary>
	/// Moves the simulation at once; setting prevPos too keeps Update from interpolating across the
	/// jump.
	/// </summary>
	public void SetSimPosition(Vector2 pos)
	{
		velocity = Vector2.zero;
		transform.position = position = prevPos = pos;
	}
	
	#region Properties
	public Vector2 simPos 	{ get { return position; } }
	
	
	public bool dead 
	{
		get { return _dead; }
		set { _dead = value; }
	}
	
	public float nextGroundTime	{ get { return _nextGroundTime; } }
	
	public bool isActive
	{
		get { return !dead && this.gameObject.active; }
	}
	
	public bool willBounce { get { return bounce; } }
	
	public void SetHistoryLimit(int __limit)
	{
		_historyLimit = __limit;
	}
	
	/// <summary>
	/// Queued move as integers: y is 1 for high and 0 otherwise, x is the sign of bounceVel.x;
	/// (0,0) when nothing is queued.
	/// </summary>
	public Vector2I bounceDir
	{
		get 
		{ 
			if(!bounce) return new Vector2I(0, 0);
			
			Vector2I res = new Vector2I(0, 0);
			if(bounceHigh)			res.y = 1;
			if(bounceVel.x < 0) 	res.x = -1;
			else if(bounceVel.x > 0)res.x = 1;
			
			return res;
		}
	}
	#endregion
}
