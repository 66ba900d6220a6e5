using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Turns touches into swipes, in screen pixels. One per level that takes touch input.
/// </summary>
public class InputSwipe : MonoBehaviour
{
	/// <summary>
	/// One touch, from where it began to where it is now.
	/// </summary>
	public class Swipe
	{
		/// <summary>
		/// The touch's finger id.
		/// </summary>
		public int id;
		public Vector2 startPos;
		public Vector2 endPos;
		/// <summary>
		/// endPos - startPos.
		/// </summary>
		public Vector2 delta;
		/// <summary>
		/// Seconds since the touch began.
		/// </summary>
		public float duration;
		/// <summary>
		/// Whether the touch has left its start point at some time.
		/// </summary>
		internal bool moved;
	}

	public delegate void SwipeHandler(Swipe __swipe);

	/// <summary>
	/// Raised every frame for each touch that has moved since it began, and on the frame a touch
	/// ends, with the swipe so far.
	/// </summary>
	public event SwipeHandler onSwipe;

	/// <summary>
	/// Raised once when a touch ends or is canceled.
	/// </summary>
	public event SwipeHandler onSwipeComplete;

	private Dictionary<int, Swipe> _swipes = new Dictionary<int, Swipe>();

	/// <summary>
	/// Runs after every Update, so an InputButton has handled a release before a swipe reaches the
	/// listeners. A touch that has not moved yet is no swipe: a ScrollingContainer takes a swipe as a
	/// drag and cancels the button presses (ComboOverview), so a tap must reach it only when it ends.
	/// </summary>
	protected void LateUpdate()
	{
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			Swipe swipe;
			if (touch.phase == TouchPhase.Began || !_swipes.TryGetValue(touch.fingerId, out swipe))
			{
				swipe = new Swipe();
				swipe.id = touch.fingerId;
				swipe.startPos = touch.position;
				_swipes[touch.fingerId] = swipe;
			}
			else
			{
				swipe.duration += Time.deltaTime;
			}

			swipe.endPos = touch.position;
			swipe.delta = swipe.endPos - swipe.startPos;

			if (swipe.delta.sqrMagnitude > 0)
				swipe.moved = true;

			if (touch.phase == TouchPhase.Canceled)
			{
				// A canceled touch is no gesture: it only completes.
				_swipes.Remove(swipe.id);
				if (onSwipeComplete != null)
					onSwipeComplete(swipe);
				continue;
			}

			if (swipe.moved || touch.phase == TouchPhase.Ended)
			{
				if (onSwipe != null)
					onSwipe(swipe);
			}

			if (touch.phase == TouchPhase.Ended)
			{
				_swipes.Remove(swipe.id);
				if (onSwipeComplete != null)
					onSwipeComplete(swipe);
			}
		}
	}
}
