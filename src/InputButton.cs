using UnityEngine;

/// <summary>
/// A button pressed by touch: a touch that begins and ends on the button's area on screen runs its
/// handler on release. A Check button keeps its down state and flips it on each press.
/// </summary>
public class InputButton : MonoBehaviour
{
	public delegate void ButtonHandler();

	public enum ButtonType
	{
		/// <summary>
		/// Down while pressed.
		/// </summary>
		Normal,

		/// <summary>
		/// Down flips on each press, before the handler runs.
		/// </summary>
		Check
	}

	/// <summary>
	/// The button whose handler is running; null outside LaunchHandler.
	/// </summary>
	public static InputButton current;

	public ButtonType type = ButtonType.Normal;

	/// <summary>
	/// Pressed (Normal), or the check state (Check).
	/// </summary>
	public bool down;

	/// <summary>
	/// Anything the owner keeps with the button.
	/// </summary>
	public object data;

	private ButtonHandler _handler;

	/// <summary>
	/// Finger of the press under way, -1 when none.
	/// </summary>
	private int _fingerId = -1;

	public void SetHandler(ButtonHandler __handler)
	{
		_handler = __handler;
	}

	/// <summary>
	/// Runs the handler with current set to this button.
	/// </summary>
	public void LaunchHandler()
	{
		InputButton previous = current;
		current = this;
		if (_handler != null)
			_handler();
		current = previous;
	}

	/// <summary>
	/// Drops the press under way, so its release runs nothing.
	/// </summary>
	public void Cancel()
	{
		if (_fingerId < 0)
			return;

		_fingerId = -1;
		if (type != ButtonType.Check)
			down = false;
	}

	protected void Update()
	{
		// While a message box is open, only its own buttons take touches.
		if (!InputProxy.enabled && Support.GetComponentInParents<MessageBox>(gameObject) == null)
			return;

		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			if (touch.phase == TouchPhase.Began)
			{
				// The finger's earlier touch ended while this button did not look (disabled, or a
				// message box open).
				if (touch.fingerId == _fingerId)
					Cancel();

				if (_fingerId < 0 && Contains(touch.position))
				{
					_fingerId = touch.fingerId;
					if (type != ButtonType.Check)
						down = true;
				}
			}
			else if (touch.fingerId == _fingerId)
			{
				if (touch.phase == TouchPhase.Ended)
				{
					bool over = Contains(touch.position);
					Cancel();
					if (over)
					{
						if (type == ButtonType.Check)
							down = !down;
						LaunchHandler();
					}
				}
				else if (touch.phase == TouchPhase.Canceled)
				{
					Cancel();
				}
			}
		}
	}

	/// <summary>
	/// Whether a screen point is on the button: its renderer's bounds (without one, those of the
	/// active renderers below it) projected through the camera that draws it.
	/// </summary>
	private bool Contains(Vector2 __screenPos)
	{
		Bounds bounds;
		if (renderer != null)
		{
			bounds = renderer.bounds;
		}
		else
		{
			Renderer[] renderers = Support.GetComponentsInChildren<Renderer>(gameObject);
			bool found = false;
			bounds = new Bounds();
			for (int i = 0; i < renderers.Length; i++)
			{
				if (!renderers[i].gameObject.active)
					continue;

				if (found)
				{
					bounds.Encapsulate(renderers[i].bounds.min);
					bounds.Encapsulate(renderers[i].bounds.max);
				}
				else
				{
					bounds = renderers[i].bounds;
					found = true;
				}
			}
			if (!found)
				return false;
		}

		Camera cam = Support.GetComponentInParents<Camera>(gameObject);
		if (cam == null)
			cam = Camera.main;

		Vector3 a = cam.WorldToScreenPoint(bounds.min);
		Vector3 b = cam.WorldToScreenPoint(bounds.max);
		return __screenPos.x >= Mathf.Min(a.x, b.x) && __screenPos.x <= Mathf.Max(a.x, b.x)
			&& __screenPos.y >= Mathf.Min(a.y, b.y) && __screenPos.y <= Mathf.Max(a.y, b.y);
	}
}
