using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// Blank placeholder art (one sprite set with an entry for each sprite id asked for, a bitmap font
	/// made in code, no texture) and the small builders the levels are made of. Positions are design
	/// pixels of a 960x640 screen, scaled to the screen's height.
	/// </summary>
	public static class Art
	{
		const int GLYPH_WIDTH = 12;
		const int LINE_HEIGHT = 24;
		
		public static SpriteSet sprites;
		public static BitmapFont font;
		static Material _blank;
		
		/// <summary>
		/// The sprite layer's pixels per screen pixel under __parent: 2 under a low-res sprite camera,
		/// whose view is doubled, else 1.
		/// </summary>
		static float LayerScale(GameObject __parent)
		{
			SpriteCamera spriteCamera = __parent != null ? Support.GetComponentInParents<SpriteCamera>(__parent) : null;
			return spriteCamera != null && spriteCamera.isLowRes ? 2f : 1f;
		}
		
		/// <summary>Design pixels to the sprite layer's pixels under __parent.</summary>
		static float DesignScale(GameObject __parent)
		{
			return Screen.height * LayerScale(__parent) / 640f;
		}
		
		/// <summary>New art for a new run (Engine.Reset destroys the old).</summary>
		public static void Build()
		{
			sprites = ScriptableObject.CreateInstance<SpriteSet>();
			_blank = new Material((Shader)null);
			
			// Glyphs for printable ASCII and the Norwegian letters the font supports (Latin-1 codes).
			StringBuilder definition = new StringBuilder("common lineHeight=" + LINE_HEIGHT + "\n");
			List<int> codes = new List<int> { 197, 198, 216, 229, 230, 248 };
			for (int c = 32; c < 127; c++)
				codes.Add(c);
			foreach (int c in codes)
				definition.Append("char id=" + c + " x=0 y=0 width=" + GLYPH_WIDTH + " height=" + LINE_HEIGHT +
					" xoffset=0 yoffset=0 xadvance=" + GLYPH_WIDTH + "\n");
			font = ScriptableObject.CreateInstance<BitmapFont>();
			font.BuildCharacters(definition.ToString(), new Texture2D(256, 256));
		}
		
		/// <summary>An entry in the sprite set for the id, 64x64 pixels, unless there is one.</summary>
		public static void Sprite(string __id)
		{
			if (sprites.FindByID(__id) != null)
				return;
			SpriteSet.Sprite sprite = new SpriteSet.Sprite();
			sprite.id = __id;
			sprite.guid = __id;
			sprite.sourcePixelSize = new Vector2(64, 64);
			sprite.pixelSize = new Vector2(64, 64);
			sprites.sprites.Add(sprite);
		}
		
		/// <summary>
		/// The root of a GUI hierarchy: a Camera and SpriteCamera, whose view is the screen with the
		/// origin at its bottom left corner.
		/// </summary>
		public static GameObject SpriteRoot(string __name)
		{
			GameObject root = new GameObject(__name);
			root.AddComponent<SpriteCamera>();
			root.GetComponent<Camera>().orthographic = true;
			return root;
		}
		
		/// <summary>An object under __parent at a design offset from it (from the screen's centre for a root's child).</summary>
		public static GameObject Node(string __name, GameObject __parent, float __x, float __y)
		{
			GameObject node = new GameObject(__name);
			float scale = DesignScale(__parent);
			Vector3 position = new Vector3(__x * scale, __y * scale, 0);
			if (__parent != null)
			{
				node.transform.parent = __parent.transform;
				if (__parent.GetComponent<SpriteCamera>() != null)
					position += new Vector3(Screen.width, Screen.height, 0) * (LayerScale(__parent) / 2);
			}
			node.transform.localPosition = position;
			return node;
		}
		
		/// <summary>A Node that is a Hideable.</summary>
		public static GameObject Hideable(string __name, GameObject __parent, float __x, float __y)
		{
			GameObject node = Node(__name, __parent, __x, __y);
			node.AddComponent<Hideable>();
			return node;
		}
		
		/// <summary>
		/// A SpriteImage with the named animations; "Main*9" is an animation of nine frames. Each frame
		/// is a sprite id of its own.
		/// </summary>
		public static SpriteImage Image(string __name, GameObject __parent, float __x, float __y, params string[] __animations)
		{
			SpriteImage image = Node(__name, __parent, __x, __y).AddComponent<SpriteImage>();
			image.GetComponent<SpriteSetMaterial>().spriteSet = sprites;
			image.animations = new SpriteImage.SpriteAnimation[__animations.Length];
			for (int i = 0; i < __animations.Length; i++)
			{
				string[] spec = __animations[i].Split('*');
				SpriteImage.SpriteAnimation animation = new SpriteImage.SpriteAnimation();
				animation.name = spec[0];
				animation.frames = new string[spec.Length > 1 ? int.Parse(spec[1]) : 1];
				for (int f = 0; f < animation.frames.Length; f++)
				{
					animation.frames[f] = __name + "/" + spec[0] + f;
					Sprite(animation.frames[f]);
				}
				image.animations[i] = animation;
			}
			return image;
		}
		
		public static BitmapText Text(string __name, GameObject __parent, float __x, float __y, string __text)
		{
			BitmapText text = Node(__name, __parent, __x, __y).AddComponent<BitmapText>();
			text.text = __text;
			text.lineWidth = 600;
			text.autoLineBreak = true;
			text.horizontalAlignment = HorizontalAlignment.Center;
			text.font = font;
			text.lowresFont = font;
			return text;
		}
		
		public static TextMesh TextMesh(string __name, GameObject __parent, float __x, float __y, string __text)
		{
			GameObject node = Node(__name, __parent, __x, __y);
			Blank(node);
			TextMesh text = node.AddComponent<TextMesh>();
			text.text = __text;
			return text;
		}
		
		/// <summary>An object drawn with a blank material: a quad of the design size, centred.</summary>
		public static GameObject Quad(string __name, GameObject __parent, float __x, float __y, float __width, float __height)
		{
			GameObject node = Node(__name, __parent, __x, __y);
			float w = __width * DesignScale(__parent) / 2, h = __height * DesignScale(__parent) / 2;
			Mesh mesh = new Mesh();
			mesh.vertices = new Vector3[] { new Vector3(-w, -h, 0), new Vector3(-w, h, 0), new Vector3(w, h, 0), new Vector3(w, -h, 0) };
			mesh.triangles = new int[] { 0, 1, 2, 2, 3, 0 };
			node.AddComponent<MeshFilter>().sharedMesh = mesh;
			Blank(node);
			return node;
		}
		
		/// <summary>A 200x60 button with a label (child TXT, unless __label is null) and a handler (unless null).</summary>
		public static InputButton Button(string __name, GameObject __parent, float __x, float __y, string __label, InputButton.ButtonHandler __handler)
		{
			InputButton button = Quad(__name, __parent, __x, __y, 200, 60).AddComponent<InputButton>();
			if (__handler != null)
				button.SetHandler(__handler);
			if (__label != null)
				Text("TXT", button.gameObject, 0, 0, __label);
			return button;
		}
		
		/// <summary>A renderer with the blank material on the node: a quad, a text mesh or a particle burst.</summary>
		public static Renderer Blank(GameObject __node)
		{
			MeshRenderer renderer = __node.AddComponent<MeshRenderer>();
			renderer.sharedMaterial = _blank;
			return renderer;
		}
		
		/// <summary>
		/// The desktop keyboard: a KeyboardInput with a marker and these menu groups, each (Hideable
		/// or null, start button, quit button or null); the first shown group is the current one.
		/// </summary>
		public static KeyboardInput Keyboard(GameObject __parent, params object[] __groups)
		{
			GameObject node = Node("KeyboardInput", __parent, 0, 0);
			KeyboardInput keyboard = node.AddComponent<KeyboardInput>();
			keyboard.ballSprite = Node("Marker", node, 0, 0).transform;
			keyboard.menuGroups = new KeyboardInput.MenuGroup[__groups.Length / 3];
			for (int i = 0; i < keyboard.menuGroups.Length; i++)
			{
				KeyboardInput.MenuGroup group = new KeyboardInput.MenuGroup();
				GameObject hidable = __groups[i * 3] as GameObject;
				group.hidable = hidable != null ? hidable.GetComponent<Hideable>() : null;
				group.name = hidable != null ? hidable.transform.parent.name : "Main";
				// The marker goes to the start button's KeyboardButton.
				group.startButton = Key((Component)__groups[i * 3 + 1]).gameObject;
				Component quit = __groups[i * 3 + 2] as Component;
				group.quitButton = quit != null ? quit.gameObject : null;
				keyboard.menuGroups[i] = group;
			}
			return keyboard;
		}
		
		/// <summary>
		/// Keyboard neighbours down a column: Down and Up step to the next and previous button, or to
		/// the one beyond when that one is hidden.
		/// </summary>
		public static void Column(params Component[] __buttons)
		{
			for (int i = 0; i < __buttons.Length; i++)
			{
				KeyboardButton key = Key(__buttons[i]);
				if (i + 1 < __buttons.Length) key.downButton = __buttons[i + 1].gameObject;
				if (i + 2 < __buttons.Length) key.downButtonSecondary = __buttons[i + 2].gameObject;
				if (i - 1 >= 0) key.upButton = __buttons[i - 1].gameObject;
				if (i - 2 >= 0) key.upButtonSecondary = __buttons[i - 2].gameObject;
			}
		}
		
		/// <summary>Left and Right step between the two buttons.</summary>
		public static void Row(Component __left, Component __right)
		{
			Key(__left).rigthButton = __right.gameObject;
			Key(__right).leftButton = __left.gameObject;
		}
		
		static KeyboardButton Key(Component __button)
		{
			KeyboardButton key = __button.GetComponent<KeyboardButton>();
			return key != null ? key : __button.gameObject.AddComponent<KeyboardButton>();
		}
	}
}
