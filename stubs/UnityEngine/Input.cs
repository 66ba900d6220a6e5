// Stand-in for the engine's Input (not the engine): keys and touches that the host sets between
// frames; each frame starts by working out what went down and the touches' phases.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		// Host side: keys held now, keys pressed since the last frame, touches by finger.
		static HashSet<KeyCode> _hostKeys = new HashSet<KeyCode>();
		static HashSet<KeyCode> _hostPressed = new HashSet<KeyCode>();
		static List<HostTouch> _hostTouches = new List<HostTouch>();

		// This frame's view.
		static HashSet<KeyCode> _keys = new HashSet<KeyCode>();
		static HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();
		static List<Touch> _touches = new List<Touch>();

		class HostTouch
		{
			public int fingerId;
			public Vector2 position;
			public bool released;
			public bool seen;
		}

		/// <summary>Host API: a key goes down or up. A key pressed and released between two frames still counts as down in the next.</summary>
		public static void SetKey(KeyCode __key, bool __down)
		{
			if (__down)
			{
				if (_hostKeys.Add(__key))
					_hostPressed.Add(__key);
			}
			else
				_hostKeys.Remove(__key);
		}

		/// <summary>Host API: a finger touches down, or moves, at a screen point.</summary>
		public static void SetTouch(int __fingerId, Vector2 __position)
		{
			HostTouch __t = _hostTouches.Find(t => t.fingerId == __fingerId && !t.released);
			if (__t == null)
			{
				__t = new HostTouch();
				__t.fingerId = __fingerId;
				_hostTouches.Add(__t);
			}
			__t.position = __position;
		}

		/// <summary>Host API: the finger is lifted; its touch ends in the next frame.</summary>
		public static void ReleaseTouch(int __fingerId)
		{
			HostTouch __t = _hostTouches.Find(t => t.fingerId == __fingerId && !t.released);
			if (__t != null)
				__t.released = true;
		}

		internal static void Clear()
		{
			_hostKeys.Clear();
			_hostPressed.Clear();
			_hostTouches.Clear();
			_keys.Clear();
			_keysDown.Clear();
			_touches.Clear();
		}

		/// <summary>
		/// Began in a touch's first frame, Moved when its position changed since the last frame,
		/// Stationary otherwise, Ended in the frame after it was released (then it is gone).
		/// </summary>
		internal static void BeginFrame()
		{
			_keysDown = new HashSet<KeyCode>(_hostPressed);
			_hostPressed.Clear();
			_keys = new HashSet<KeyCode>(_hostKeys);
			_keys.UnionWith(_keysDown);

			List<Touch> __last = _touches;
			_touches = new List<Touch>();
			foreach (HostTouch __h in _hostTouches.ToArray())
			{
				Touch __t = new Touch();
				__t.fingerId = __h.fingerId;
				__t.position = __h.position;
				__t.deltaTime = Engine.frameStep;
				if (!__h.seen)
				{
					__h.seen = true;
					__t.phase = TouchPhase.Began;
				}
				else
				{
					Vector2 __before = __last.Find(t => t.fingerId == __h.fingerId).position;
					__t.deltaPosition = __h.position - __before;
					if (__h.released)
					{
						__t.phase = TouchPhase.Ended;
						_hostTouches.Remove(__h);
					}
					else
						__t.phase = __t.deltaPosition == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
				}
				_touches.Add(__t);
			}
		}

		public static bool GetKey(KeyCode __key) { return _keys.Contains(__key); }

		/// <summary>True only in the frame the key went down.</summary>
		public static bool GetKeyDown(KeyCode __key) { return _keysDown.Contains(__key); }

		/// <summary>A key held, or a finger on the screen (a touch is the mouse button on a phone).</summary>
		public static bool anyKey { get { return _keys.Count > 0 || _touches.Count > 0; } }

		public static int touchCount { get { return _touches.Count; } }

		public static Touch GetTouch(int __index) { return _touches[__index]; }
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public TouchPhase phase;
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public enum KeyCode
	{
		None,
		Backspace,
		Delete,
		Tab,
		Clear,
		Return,
		Pause,
		Escape,
		Space,
		Keypad0,
		Keypad1,
		Keypad2,
		Keypad3,
		Keypad4,
		Keypad5,
		Keypad6,
		Keypad7,
		Keypad8,
		Keypad9,
		KeypadPeriod,
		KeypadDivide,
		KeypadMultiply,
		KeypadMinus,
		KeypadPlus,
		KeypadEnter,
		KeypadEquals,
		UpArrow,
		DownArrow,
		RightArrow,
		LeftArrow,
		Insert,
		Home,
		End,
		PageUp,
		PageDown,
		F1,
		F2,
		F3,
		F4,
		F5,
		F6,
		F7,
		F8,
		F9,
		F10,
		F11,
		F12,
		F13,
		F14,
		F15,
		Alpha0,
		Alpha1,
		Alpha2,
		Alpha3,
		Alpha4,
		Alpha5,
		Alpha6,
		Alpha7,
		Alpha8,
		Alpha9,
		Exclaim,
		DoubleQuote,
		Hash,
		Dollar,
		Ampersand,
		Quote,
		LeftParen,
		RightParen,
		Asterisk,
		Plus,
		Comma,
		Minus,
		Period,
		Slash,
		Colon,
		Semicolon,
		Less,
		Equals,
		Greater,
		Question,
		At,
		LeftBracket,
		Backslash,
		RightBracket,
		Caret,
		Underscore,
		BackQuote,
		A,
		B,
		C,
		D,
		E,
		F,
		G,
		H,
		I,
		J,
		K,
		L,
		M,
		N,
		O,
		P,
		Q,
		R,
		S,
		T,
		U,
		V,
		W,
		X,
		Y,
		Z,
		Numlock,
		CapsLock,
		ScrollLock,
		RightShift,
		LeftShift,
		RightControl,
		LeftControl,
		RightAlt,
		LeftAlt,
		LeftApple,
		LeftWindows,
		RightApple,
		RightWindows,
		AltGr,
		Help,
		Print,
		SysReq,
		Break,
		Menu,
		Mouse0,
		Mouse1,
		Mouse2,
		Mouse3,
		Mouse4,
		Mouse5,
		Mouse6
	}
}
