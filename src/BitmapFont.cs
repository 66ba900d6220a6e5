using System;
using System.Text;
using UnityEngine;
using System.Collections.Generic;

public class BitmapFont : ScriptableObject
{
    /// <summary>
    /// Glyph codes are single bytes, so these compare directly against UTF-8 bytes and index the
    /// 256-entry glyph table.
    /// </summary>
    private const int TAB = 9;
    private const int SPACE = 32;
    private const int NEWLINE = 10;
    private const int DOT = 46;
	
	private Material _material;
    public string sheetPath = string.Empty;
    public int lineHeight = 30;

    [System.Serializable]
	public class Character
	{
        public int x;
        public int y;
		public int width;
		public int height;
		public int offsetX;
		public int offsetY;
		public int advanceX;
		
		public float u;
		public float v;
		public float uvWidth;
		public float uvHeight;
	}
	
	[SerializeField]
	private Character[] characters = new Character[256];
	
	
	public Material material
	{
		get 
		{
			if (_material == null)
			{
                // The material is built lazily and cached, so every text that uses this font
                // shares one material and one sheet texture.
                _material = new Material(Shader.Find("Particles/Alpha Blended"));
                // In edit mode the material is hidden and not saved, which keeps it out of the
                // scene asset.
                if(Application.isEditor && !Application.isPlaying)
                {
				    _material.hideFlags = HideFlags.HideAndDontSave;
				}
                _material.mainTexture = Resources.Load(sheetPath, typeof(Texture2D)) as Texture2D;
				_material.name = "FONTMAT";
			}
			return _material;
		}
	}
	
	/// <summary>
	/// Every glyph slot is replaced before parsing, so ids that the definition never names end up
	/// as zero-sized glyphs with zero advance rather than null.
	/// </summary>
	public void BuildCharacters(string __definition, Texture2D __sheet)
	{
		for (int i = 0; i < characters.Length; i++)
		{
			characters[i] = new Character();
		}		
	
		// Both CR and LF split, and empty entries are dropped, so CRLF and LF definitions parse
		// the same way.
		string[] lines = __definition.Split(new char[]{'\n', '\r'}, System.StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < lines.Length; i++)
		{
			// An empty separator array splits on whitespace. Each part is then read as a key=value
			// pair.
			string[] lineParts = lines[i].Trim().Split(new char[0]);
			if (lineParts.Length > 0)
            {
				string code = lineParts[0].Trim();
				if (code == "char")
				{
					BuildCharacter(lineParts);
				}
				else
				{
					ParseGeneralInfo(lineParts);
				}
			}			
		}
		
		// UVs are derived only after every line is parsed, because x, y, width and height can come
		// from any order of keys.
		float width = __sheet.width;
		float height = __sheet.height;
		for (int i = 0; i < characters.Length; i++)
		{
			Character c = characters[i];
            c.u = c.x / width;
			// Sheet y counts down from the top row, while texture v counts up from the bottom. On
			// a 256-high sheet, a glyph at y=10 with height 20 has topY 245 and bottomY 226, so v
			// = 226/256.
			int topY = __sheet.height - 1 - c.y;
			int bottomY = topY - c.height + 1;
			c.v = bottomY / height;
			c.uvWidth = c.width / width;
			c.uvHeight = c.height / height;
		}
	}
	
	private void ParseGeneralInfo(string[] __lineParts)
	{
        for (int i = 0; i < __lineParts.Length; i++)
        {
            string[] definition = __lineParts[i].Split(new char[] { '=' });
            if (definition.Length == 2)
            {
                string key = definition[0].Trim();
                string value = definition[1].Trim();
                switch (key)
                {
                    case "lineHeight": 
                        // If the value does not parse, TryParse writes 0 into lineHeight.
                        int.TryParse(value, out lineHeight);
                        break;
                }
            }
        }
	}
	
	private void BuildCharacter(string[] __characterInfo)
	{
		Character character = null;
		for (int i = 0; i < __characterInfo.Length; i++)
		{
            string[] definition = __characterInfo[i].Split(new char[] {'='});
			if (definition.Length == 2)
			{
                string key = definition[0].Trim();
				string value = definition[1].Trim();
				switch(key)
				{
					// Every later key writes into the glyph chosen here, so id must come before
					// the other keys on the line. A key seen before it hits a null glyph, and an
					// id outside 0..255 throws.
					case "id":
						int id;
						if (int.TryParse(value, out id))
						{
							character = characters[id];
						}
						break;
                    case "x":
                        int.TryParse(value, out character.x);
                        break;
                    case "y":
                        int.TryParse(value, out character.y);
                        break;
					case "width":
						int.TryParse(value, out character.width);
						break;
					case "height":
						int.TryParse(value, out character.height);
						break;
					case "xoffset":
						int.TryParse(value, out character.offsetX);
						break;
					case "yoffset":
						int.TryParse(value, out character.offsetY);
						break;
					case "xadvance":
						int.TryParse(value, out character.advanceX);
						break;
				}
			}
		}
	}
	
	/// <summary>
	/// Only the two-byte forms C3 86/A6/98/B8/85/A5 map to Latin-1 glyphs. Any other sequence, or a
	/// lead byte at the very end, renders as a space. The offset is left on the second byte, so the
	/// caller's loop skips it.
	/// </summary>
	private static byte ConvertUTF8toLatin(byte[] __bytes, ref int __offset)
	{
		//Convert a two-byte UTF-8 encoded latin character to a single-byte latin character
		if (__offset + 1 >= __bytes.Length)
		{
			return SPACE;
		}
		if (__bytes[__offset++] == 195)
		{
			switch (__bytes[__offset])
			{
				case 134: //Æ
					return 198;
				case 166: //æ
					return 230;
				case 152: //Ø
					return 216;
				case 184: //ø
					return 248;
				case 133: //Å
					return 197;
				case 165: //å
					return 229;
			}
		}
		return SPACE;
	}
	
	/// <summary>
	/// A colour code is '#' followed by eight characters, two per channel in RGBA order. It is
	/// honoured only when at least ten bytes remain from the '#', so a code that ends the text is
	/// drawn literally.
	/// </summary>
	private static byte UpdateColorCode(byte[] __bytes, ref int __offset, ref Color __color)
	{
		//update the current color if a color code is found,
		//and return the next character
		if(__offset + 9 >= __bytes.Length)
		{
			return __bytes[__offset];
		}
		
		if (__bytes[__offset] == '#')
		{
			// Each character is mapped by its distance from 'A'. Letters become 10 and up, and
			// bytes below 'A' are shifted by 17, which turns '0'..'9' into 0..9. So "FF" gives
			// 15*16+15 = 255, or 1.0. Lowercase letters are not treated as hex.
			int r0 = __bytes[__offset + 1] - 'A';
			int g0 = __bytes[__offset + 3] - 'A';
			int b0 = __bytes[__offset + 5] - 'A';
			int a0 = __bytes[__offset + 7] - 'A';
			int r1 = __bytes[__offset + 2] - 'A';
			int g1 = __bytes[__offset + 4] - 'A';
			int b1 = __bytes[__offset + 6] - 'A';
			int a1 = __bytes[__offset + 8] - 'A';
			
			if (r0 < 0) r0 += 17; else r0 += 10;
			if (g0 < 0) g0 += 17; else g0 += 10;
			if (b0 < 0) b0 += 17; else b0 += 10;
			if (a0 < 0) a0 += 17; else a0 += 10;
			if (r1 < 0) r1 += 17; else r1 += 10;
			if (g1 < 0) g1 += 17; else g1 += 10;
			if (b1 < 0) b1 += 17; else b1 += 10;
			if (a1 < 0) a1 += 17; else a1 += 10;
			
			__color.r = (r0 * 16 + r1) / 255f;
			__color.g = (g0 * 16 + g1) / 255f;
			__color.b = (b0 * 16 + b1) / 255f;
			__color.a = (a0 * 16 + a1) / 255f;
			// The offset is moved onto the first character after the code, and that byte is
			// returned. Two codes in a row are not both consumed, so the second one is drawn as
			// glyphs.
			__offset += 9;
		}
		
		return __bytes[__offset];		
	}

    /// <summary>
    /// Clips the string to a given width. It is not guarantreed that the text fits, as a lower limit of three dots is present
    /// </summary>
    /// <param name="__text"></param>
    /// <param name="__maxWidth"></param>
    /// <returns></returns>
    public string ClipString(string __text, float __maxWidth)
    {
        byte[] utf8 = System.Text.Encoding.UTF8.GetBytes(__text);
        int length = utf8.Length;
        int currentWidth = 0;
        Color color = Color.white;
        // Room for three dots is kept, so the cut point is the last byte that still leaves space
        // for the "..." suffix.
        var dotWidth = characters[DOT].advanceX;
        int lastFitIndex = 0;

        for (int i = 0; i < length; i++)
        {
            byte code = BitmapFont.UpdateColorCode(utf8, ref i, ref color);

            if (code == 195)
            {
                code = BitmapFont.ConvertUTF8toLatin(utf8, ref i);
            }

            Character character = characters[code];
            currentWidth += character.advanceX;
            if (currentWidth + dotWidth * 3 <= __maxWidth)
            {
                // A cut at this byte index could split a multi-byte character, because the slice
                // is decoded as UTF-8.
                lastFitIndex = i;
            }

            if (currentWidth > __maxWidth)
            {
                return System.Text.Encoding.UTF8.GetString(utf8, 0, lastFitIndex + 1) + "...";
            }
        }

        // Text that fits is returned unchanged. Colour codes count nothing toward the width,
        // because they are skipped before the advance is added.
        return __text;
    }
	
	/// <summary>
	/// Builds a textmesh.
	/// </summary>
	/// <param name="__sourceMesh">
	/// The mesh to build the text into. This mesh will be cleared of any data (colors, triangles, vertices, etc) but will keep Unity properties like lighting options. If null, a new mesh is created.
	/// </param>
	/// <param name="__text">
	/// The string which will be built into a mesh.
	/// </param>
	/// <param name="__lineSpacing">
	/// Additional space below each line, in pixels.
	/// </param>
	/// <param name="__lineWidth">
	/// Maximum line width, in pixels. 
	/// </param>
	/// <param name="__horizontalAlignment">
	/// Horizontal alignment.
	/// </param>
	/// <param name="__verticalAlignment">
	/// Vertical alignment.
	/// </param>
	/// <param name="__autoLineBreak">
	/// True to break lines on word boundaries
	/// </param>
	/// <param name="__clipLine">
	/// True to clip the text to the line width
	/// </param>
	/// <param name="__defaultColor">
	/// Color used until a color code is found
	/// </param>
	/// <param name="__meshScale">
	/// Scale applied to all vertices
	/// </param>
    /// <returns></returns>
	public Mesh BuildMesh(Mesh __sourceMesh, string __text, int __lineSpacing, int __lineWidth, HorizontalAlignment __horizontalAlignment, VerticalAlignment __verticalAlignment, bool __autoLineBreak, bool __clipLine, Color __defaultColor, float __meshScale)
	{
        if (__clipLine)
        {
            // Clipping runs before mesh building, so the appended dots are laid out like any other
            // glyphs.
            __text = ClipString(__text, __lineWidth);
        }
        if (__sourceMesh != null)
        {
            __sourceMesh.Clear();
        }
        else
        {
            __sourceMesh = new Mesh();
        }
		
		byte[] utf8 = System.Text.Encoding.UTF8.GetBytes(__text);
		int length = utf8.Length;
		
		List<Vector3> vertices = new List<Vector3>();
		List<Color> colors = new List<Color>(); //For per-vertex coloring
		List<int> triangles = new List<int>();
		List<Vector2> uvs = new List<Vector2>();
		
		int currentWidth = 0;
		int currentHeight = 0;
		// Lines grow downward from y=0, and each break moves currentHeight by the font's line
		// height plus the extra spacing.
		int lineHeight = this.lineHeight + __lineSpacing;
		Color color = __defaultColor;
		int lastLineBegin = 0;
		int lastLineWidth = 0;
		
		// Glyphs gather into a word and are only emitted at a tab, space, newline or the end of
		// the text. A wrap decision is therefore made per whole word, and one word wider than the
		// line is never split. A word wraps only off a line that already holds glyphs.
		Word word = new Word();
		
		for (int i = 0; i < length; i++)
		{
			byte code = BitmapFont.UpdateColorCode(utf8, ref i, ref color);
			
            if (code == 195)
			{
				code = BitmapFont.ConvertUTF8toLatin(utf8, ref i);
			}
			
			Character character = characters[code];
			
			if (code == TAB || code == SPACE)
			{
				if (word.width > 0) //We only insert words
				{
					if (__autoLineBreak && lastLineBegin < vertices.Count && word.width + currentWidth > __lineWidth)
					{
						// The previous line is aligned using the width up to its last word, so
						// trailing whitespace does not shift the alignment.
						AlignLine(__horizontalAlignment, lastLineWidth, __lineWidth, vertices, lastLineBegin);
						lastLineBegin = vertices.Count;
						currentWidth = 0;
						currentHeight -= lineHeight;
					}
					
					currentWidth += InsertWord(word, vertices, colors, uvs, triangles, currentWidth, currentHeight);
                    lastLineWidth = currentWidth;
				}
				// Whitespace produces no quad and only advances the pen. Leading or repeated
				// spaces still take up width.
				currentWidth += character.advanceX;
			}
			else if (code == NEWLINE)
			{
				//Newline detected. Force new line and move any remaining characters there
				if (word.width > 0)
				{
					if (__autoLineBreak && lastLineBegin < vertices.Count && word.width + currentWidth > __lineWidth)
					{
						AlignLine(__horizontalAlignment, lastLineWidth, __lineWidth, vertices, lastLineBegin);
						lastLineBegin = vertices.Count;
						currentWidth = 0;
						currentHeight -= lineHeight;
					}
                    lastLineWidth = currentWidth;
                    lastLineWidth += InsertWord(word, vertices, colors, uvs, triangles, currentWidth, currentHeight);
				}
				// The ended line is aligned even when whitespace before the newline already placed
				// its last word.
				AlignLine(__horizontalAlignment, lastLineWidth, __lineWidth, vertices, lastLineBegin);
				// A newline always starts a fresh line, even when no word is pending, so blank
				// lines still use their full height.
				lastLineBegin = vertices.Count;
                lastLineWidth = 0;
				currentWidth = 0;
				currentHeight -= lineHeight;
			}
			else
			{
				word.Add(character, color);
			}
		}
		
		if (word.width > 0)
		{
			if (__autoLineBreak && lastLineBegin < vertices.Count && word.width + currentWidth > __lineWidth)
			{
				AlignLine(__horizontalAlignment, lastLineWidth, __lineWidth, vertices, lastLineBegin);
				lastLineBegin = vertices.Count;
				currentWidth = 0;
				currentHeight -= lineHeight;
			}
			
            lastLineWidth = currentWidth;
            lastLineWidth += InsertWord(word, vertices, colors, uvs, triangles, currentWidth, currentHeight);
		}
		
		// The final line is aligned here, unless it holds no vertices because the text ended in a
		// newline.
		if (lastLineBegin < vertices.Count)
		{
			AlignLine(__horizontalAlignment, lastLineWidth, __lineWidth, vertices, lastLineBegin);
		}
		
		Vector3[] vrts = vertices.ToArray();

        // currentHeight is zero or negative, so the total equals the number of lines times
        // lineHeight, where the last line uses the height without spacing. For example, with 3
        // lines, lineHeight 30 and spacing 5, currentHeight is -70 and the total is 100.
        float totalHeight = -(currentHeight - this.lineHeight);
        float offsetY = 0;
        switch (__verticalAlignment)
        {
            case VerticalAlignment.Bottom: offsetY = totalHeight; break;
            case VerticalAlignment.Center: offsetY = totalHeight / 2f; break;
            case VerticalAlignment.Top: offsetY = 0f; break;
        }

        // The offset is snapped to whole units before scaling, which keeps glyphs on pixel
        // boundaries at scale 1.
        offsetY = Support.Snap(offsetY, 1f);

        for (int i = 0; i < vrts.Length; i++)
        {
            // The offset is applied first and then the scale, so the offset scales along with the
            // glyphs.
            vrts[i] = vrts[i] + Vector3.up * offsetY;
            vrts[i] = vrts[i] * __meshScale;
        }

		__sourceMesh.vertices = vrts;
		__sourceMesh.uv = uvs.ToArray();
		__sourceMesh.colors = colors.ToArray();
		__sourceMesh.triangles = triangles.ToArray();
		__sourceMesh.RecalculateBounds();
		return __sourceMesh;
	}
	
	private static void AlignLine(HorizontalAlignment __alignment, int __lineWidth, int __maxLineWidth, List<Vector3> __vertices, int __vertexOffset)
	{
        int offset = 0;
        switch (__alignment)
        {
            case HorizontalAlignment.Left: break;
            // Alignment assumes the transform origin is the line's anchor. Center and Right shift
            // the line left by half or all of its width, whatever the maximum width is, so the
            // maximum width is unused here.
            case HorizontalAlignment.Center: offset = -__lineWidth / 2; break;
            case HorizontalAlignment.Right: offset = -__lineWidth; break;
        }

        for (int i = __vertexOffset; i < __vertices.Count; i++)
        {
            Vector3 vertex = __vertices[i];
            vertex.x += offset;
            __vertices[i] = vertex;
        }
	}
	
	private static int InsertWord(Word __word, List<Vector3> __vertices, List<Color> __colors, List<Vector2> __uvs, List<int> __triangles, int __currentX, int __currentY)
	{
		if (__word.width == 0)
		{
			return 0;
		}
		
		for (int i = 0; i < __word.characters.Count; i++)
		{
			Word.FormattedCharacter f = __word.characters[i];
			Character character = f.character;
			Color color = f.color;
			
            // offsetY is measured downward from the line top, so it is subtracted. The pen moves
            // by advanceX, not by the glyph width.
            float left = (float)character.offsetX + __currentX;
            float right = left + character.width;
            float top = __currentY - character.offsetY;
            float bottom = top - character.height;

			int index = __vertices.Count;
			__vertices.Add(new Vector3(left, bottom, 0.0f));
			__vertices.Add(new Vector3(left, top, 0.0f));
			__vertices.Add(new Vector3(right, top, 0.0f));
			__vertices.Add(new Vector3(right, bottom, 0.0f));
			
			float leftu = character.u;
			float rightu = character.u + character.uvWidth;
			float lowerV = character.v;
			float upperV = character.v + character.uvHeight;
			__uvs.Add(new Vector2(leftu, lowerV));
			__uvs.Add(new Vector2(leftu, upperV));
			__uvs.Add(new Vector2(rightu, upperV));
			__uvs.Add(new Vector2(rightu, lowerV));
			
			__colors.Add(color);
			__colors.Add(color);
			__colors.Add(color);
			__colors.Add(color);
			
			// Two triangles cover each four-vertex quad: (0,1,2) and (2,3,0), counted from the
			// first vertex of the glyph.
			__triangles.Add(index);
			__triangles.Add(index + 1);
			__triangles.Add(index + 2);
			__triangles.Add(index + 2);
			__triangles.Add(index + 3);
			__triangles.Add(index);
			
			__currentX += character.advanceX;
		}
		
		int width = __word.width;
		// Inserting a word resets it, so the same Word instance is reused for the next word.
		__word.Reset();
		return width;
	}
	
	private class Word
	{
		public class FormattedCharacter
		{
			public Character character;
			public Color color;
			
			public FormattedCharacter(Character __character, Color __color)
			{
				character = __character;
				color = __color;
			}
		}
		
		private int _currentWidth;
		private List<FormattedCharacter> _characters = new List<FormattedCharacter>();
		
		public void Add(Character __character, Color __color)
		{
			_characters.Add(new FormattedCharacter(__character, __color));
			_currentWidth += __character.advanceX;
		}
		
		public void Reset()
		{
			_characters.Clear();
			_currentWidth = 0;
		}
		
		public int width
		{
			get { return _currentWidth; }
		}
		
		public List<FormattedCharacter> characters
		{
			get { return _characters; }
		}
	}
}
