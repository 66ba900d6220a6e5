using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// Plays the engine's player: starts the game from its first level and drives it with keys,
	/// touches and waits. The tests use it as the program does.
	/// </summary>
	public class Host
	{
		/// <summary>How long a swipe takes when the command gives no time.</summary>
		public const float SWIPE_SECONDS = 0.1f;
		
		/// <summary>
		/// A fresh run: the screen size, the player (editor, or the Android player), the resources and
		/// levels, then the first level, "Init".
		/// </summary>
		public void Start(bool __android, int __width, int __height)
		{
			Engine.Reset();
			Application.isEditor = !__android;
			Application.platform = __android ? RuntimePlatform.Android : RuntimePlatform.WindowsEditor;
			Screen.SetResolution(__width, __height, false);
			Levels.RegisterResources();
			Engine.levelLoader = Levels.Load;
			Engine.Boot("Init");
		}
		
		/// <summary>Down for one frame, then up for one.</summary>
		public void Key(KeyCode __key)
		{
			Input.SetKey(__key, true);
			Engine.Frame();
			Input.SetKey(__key, false);
			Engine.Frame();
		}
		
		public void Hold(KeyCode __key, float __seconds)
		{
			Input.SetKey(__key, true);
			Engine.Run(__seconds);
			Input.SetKey(__key, false);
			Engine.Frame();
		}
		
		/// <summary>A touch down for one frame at a screen point (pixels, origin bottom left), then up.</summary>
		public void Tap(float __x, float __y)
		{
			Input.SetTouch(0, new Vector2(__x, __y));
			Engine.Frame();
			Input.ReleaseTouch(0);
			Engine.Frame();
		}
		
		/// <summary>Taps the centre of the object's renderer, as its camera shows it on screen.</summary>
		public void TapObject(string __path)
		{
			GameObject target = GameObject.Find(__path);
			if (target == null)
				throw new ArgumentException("no active object " + __path);
			
			SpriteCamera spriteCamera = Support.GetComponentInParents<SpriteCamera>(target);
			Camera camera = spriteCamera != null ? spriteCamera.GetComponent<Camera>() : Camera.main;
			Vector3 point = camera.WorldToScreenPoint(target.renderer.bounds.center);
			Tap(point.x, point.y);
		}
		
		/// <summary>A touch that moves from one screen point to another in __seconds, then lifts.</summary>
		public void Swipe(float __x1, float __y1, float __x2, float __y2, float __seconds)
		{
			Vector2 from = new Vector2(__x1, __y1);
			Vector2 to = new Vector2(__x2, __y2);
			int frames = Mathf.Max(1, Mathf.RoundToInt(__seconds / Engine.frameStep));
			for (int i = 0; i <= frames; i++)
			{
				Input.SetTouch(0, Vector2.Lerp(from, to, (float)i / frames));
				Engine.Frame();
			}
			Input.ReleaseTouch(0);
			Engine.Frame();
		}
		
		/// <summary>Runs frames for __seconds of game time.</summary>
		public void Wait(float __seconds)
		{
			Engine.Run(__seconds);
		}
		
		/// <summary>The path and text of every active BitmapText and TextMesh, one per line.</summary>
		public List<string> Texts()
		{
			List<string> lines = new List<string>();
			foreach (BitmapText text in UnityEngine.Object.FindObjectsOfType(typeof(BitmapText)))
				lines.Add(Support.BuildFullName(text.transform, "/") + ": " + text.text);
			foreach (TextMesh text in UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)))
				lines.Add(Support.BuildFullName(text.transform, "/") + ": " + text.text);
			return lines;
		}
		
		/// <summary>
		/// Runs one typed command: key NAME, hold NAME SECONDS, tap X Y, swipe X1 Y1 X2 Y2 [SECONDS],
		/// wait SECONDS, print, quit. Empty lines and lines starting with # do nothing. Returns false
		/// at quit or once the game has quit.
		/// </summary>
		public bool Run(string __commandLine)
		{
			string[] parts = __commandLine.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0 || parts[0].StartsWith("#"))
				return true;
			
			switch (parts[0])
			{
			case "key":
				Key(ParseKey(parts[1]));
				break;
			case "hold":
				Hold(ParseKey(parts[1]), Number(parts[2]));
				break;
			case "tap":
				Tap(Number(parts[1]), Number(parts[2]));
				break;
			case "swipe":
				Swipe(Number(parts[1]), Number(parts[2]), Number(parts[3]), Number(parts[4]),
					parts.Length > 5 ? Number(parts[5]) : SWIPE_SECONDS);
				break;
			case "wait":
				Wait(Number(parts[1]));
				break;
			case "print":
				foreach (string line in Texts())
					Console.WriteLine(line);
				break;
			case "quit":
				return false;
			default:
				throw new ArgumentException("unknown command: " + __commandLine);
			}
			return !Application.hasQuit;
		}
		
		static KeyCode ParseKey(string __name)
		{
			return (KeyCode)Enum.Parse(typeof(KeyCode), __name, true);
		}
		
		static float Number(string __text)
		{
			return float.Parse(__text, CultureInfo.InvariantCulture);
		}
	}
}
