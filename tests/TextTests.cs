using UnityEngine;
using Xunit;

/// <summary>
/// Rules of BitmapFont and BitmapText: the definition, the layout of words and lines, colour codes,
/// the six Latin letters, clipping with dots, and the low-res font.
/// </summary>
public class TextTests
{
	// Line height 20 on a 256 pixel sheet, CRLF endings, keys in any order after the id. "A" is an
	// 8x16 glyph drawn 1 right and 2 down of the pen, advancing 10; the space advances 5, the dot 3.
	// The six Latin letters (Latin-1 codes) sit at x 40..90 of the sheet.
	const string DEFINITION =
		"info face=test size=16\r\n" +
		"common lineHeight=20 base=16\r\n" +
		"char id=65 xadvance=10 width=8 x=20 height=16 y=10 yoffset=2 xoffset=1\r\n" +
		"char id=32  x=0 y=0 width=0 height=0 xoffset=0 yoffset=0 xadvance=5\r\n" +
		"char id=46 x=100 y=0 width=2 height=2 xoffset=0 yoffset=14 xadvance=3\r\n" +
		"char id=198 x=40 y=0 width=8 height=16 xoffset=1 yoffset=2 xadvance=10\r\n" +
		"char id=216 x=60 y=0 width=8 height=16 xoffset=1 yoffset=2 xadvance=10\r\n" +
		"char id=197 x=80 y=0 width=8 height=16 xoffset=1 yoffset=2 xadvance=10\r\n" +
		"char id=230 x=50 y=0 width=8 height=16 xoffset=1 yoffset=2 xadvance=10\r\n" +
		"char id=248 x=70 y=0 width=8 height=16 xoffset=1 yoffset=2 xadvance=10\r\n" +
		"char id=229 x=90 y=0 width=8 height=16 xoffset=1 yoffset=2 xadvance=10\r\n";

	static BitmapFont Font(string __definition)
	{
		BitmapFont font = ScriptableObject.CreateInstance<BitmapFont>();
		font.sheetPath = "Fonts/Test";
		font.BuildCharacters(__definition, new Texture2D(256, 256));
		return font;
	}

	/// <summary>A text object as the levels make one: the component, then its properties.</summary>
	static BitmapText Text(GameObject __parent, BitmapFont __font, string __text, int __lineWidth, bool __autoLineBreak)
	{
		GameObject node = new GameObject("TXT");
		if (__parent != null)
			node.transform.parent = __parent.transform;
		BitmapText text = node.AddComponent<BitmapText>();
		text.text = __text;
		text.lineWidth = __lineWidth;
		text.autoLineBreak = __autoLineBreak;
		text.font = __font;
		return text;
	}

	static Mesh MeshOf(Component __text)
	{
		return __text.GetComponent<MeshFilter>().sharedMesh;
	}

	/// <summary>The top left corner of the glyph quad with that index.</summary>
	static Vector3 TopLeft(Mesh __mesh, int __quad)
	{
		return __mesh.vertices[__quad * 4 + 1];
	}

	[Fact]
	public void Definition_GivesGlyphQuadsUVsAndSharedMaterial()
	{
		World.Fresh();
		Texture2D sheet = new Texture2D(256, 256);
		Resources.Register("Fonts/Test", sheet);
		BitmapFont font = Font(DEFINITION);

		// "q" is not in the definition: a zero-sized glyph with no advance.
		BitmapText text = Text(null, font, "A\nAqA", 200, false);
		Mesh mesh = MeshOf(text);

		Assert.Equal(16, mesh.vertices.Length);
		Assert.Equal(new Vector3[] { new Vector3(1, -18, 0), new Vector3(1, -2, 0), new Vector3(9, -2, 0), new Vector3(9, -18, 0) },
			new Vector3[] { mesh.vertices[0], mesh.vertices[1], mesh.vertices[2], mesh.vertices[3] });
		// Second line one lineHeight (20) down; the A after "q" stands one advance after the first.
		Assert.Equal(new Vector3(1, -22, 0), TopLeft(mesh, 1));
		Assert.Equal(new Vector3(11, -22, 0), TopLeft(mesh, 3));

		// x 20, y 10 (from the top), 8x16 on the 256 sheet: v = (255 - 10 - 16 + 1) / 256.
		float u = 20f / 256f, v = 230f / 256f, w = 8f / 256f, h = 16f / 256f;
		Vector2[] uv = mesh.uv;
		AssertNear(new Vector2(u, v), uv[0]);
		AssertNear(new Vector2(u, v + h), uv[1]);
		AssertNear(new Vector2(u + w, v + h), uv[2]);
		AssertNear(new Vector2(u + w, v), uv[3]);
		Assert.Equal(new int[] { 0, 1, 2, 2, 3, 0, 4, 5, 6, 6, 7, 4 }, SubArray(mesh.triangles, 12));

		// Every text of the font draws with the font's one material, textured with its sheet.
		BitmapText other = Text(null, font, "AA", 200, false);
		Assert.Same(text.renderer.sharedMaterial, other.renderer.sharedMaterial);
		Assert.Same(sheet, text.renderer.sharedMaterial.mainTexture);
	}

	[Fact]
	public void WordWrap_MovesWholeWordsAndKeepsBlankLines()
	{
		World.Fresh();
		BitmapText text = Text(null, Font(DEFINITION), "AA AA AA\n\nAA AAAAAAAA", 50, true);
		text.lineSpacing = 4;
		Mesh mesh = MeshOf(text);

		// Words of 20 with spaces of 5: two fit the 50 wide line (0 and 25), the third wraps. Lines
		// are 24 apart (20 + spacing 4); the empty line keeps its height; the 80 wide word wraps
		// whole and runs past the line width.
		Assert.Equal(16 * 4, mesh.vertices.Length);
		Assert.Equal(new Vector3(1, -2, 0), TopLeft(mesh, 0));
		Assert.Equal(new Vector3(26, -2, 0), TopLeft(mesh, 2));
		Assert.Equal(new Vector3(1, -26, 0), TopLeft(mesh, 4));
		Assert.Equal(new Vector3(1, -74, 0), TopLeft(mesh, 6));
		Assert.Equal(new Vector3(1, -98, 0), TopLeft(mesh, 8));
		Assert.Equal(new Vector3(71, -98, 0), TopLeft(mesh, 15));

		// Without automatic breaks everything before the newlines stays on the first line.
		text.autoLineBreak = false;
		Assert.Equal(new Vector3(51, -2, 0), TopLeft(MeshOf(text), 4));

		// A word wider than the line that starts the text or a line stays there: no empty line.
		text.autoLineBreak = true;
		text.text = "AAAAAAAA\nAAAAAAAA";
		mesh = MeshOf(text);
		Assert.Equal(new Vector3(1, -2, 0), TopLeft(mesh, 0));
		Assert.Equal(new Vector3(1, -26, 0), TopLeft(mesh, 8));
	}

	[Fact]
	public void Alignment_ShiftsEachLineByItsWidthAndTheBlockByItsHeight()
	{
		World.Fresh();
		BitmapText text = Text(null, Font(DEFINITION), "AA AA AA", 50, true);

		// Line 1 is 45 wide (up to its last word), line 2 is 20; the block is 2 * 20 high.
		HorizontalAlignment[] horizontal = { HorizontalAlignment.Left, HorizontalAlignment.Center, HorizontalAlignment.Right };
		int[] shift1 = { 0, -22, -45 };
		int[] shift2 = { 0, -10, -20 };
		VerticalAlignment[] vertical = { VerticalAlignment.Top, VerticalAlignment.Center, VerticalAlignment.Bottom };
		int[] lift = { 0, 20, 40 };
		for (int i = 0; i < 3; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				text.horizontalAlignment = horizontal[i];
				text.verticalAlignment = vertical[j];
				Mesh mesh = MeshOf(text);
				Assert.Equal(new Vector3(1 + shift1[i], -2 + lift[j], 0), TopLeft(mesh, 0));
				Assert.Equal(new Vector3(26 + shift1[i], -2 + lift[j], 0), TopLeft(mesh, 2));
				Assert.Equal(new Vector3(1 + shift2[i], -22 + lift[j], 0), TopLeft(mesh, 4));
			}
		}

		// A space before a newline: the ended line is aligned by its width up to its last word.
		text.text = "AA \nA";
		text.horizontalAlignment = HorizontalAlignment.Right;
		text.verticalAlignment = VerticalAlignment.Top;
		Assert.Equal(new Vector3(1 - 20, -2, 0), TopLeft(MeshOf(text), 0));
	}

	[Fact]
	public void ColourCodes_ColourTheGlyphsAfterThemAndTakeNoWidth()
	{
		World.Fresh();
		Color blue = new Color(0, 0, 1, 1);
		BitmapText text = Text(null, Font(DEFINITION), "A#FF000080A#00FF00FFA", 200, false);
		text.defaultColor = blue;
		Mesh mesh = MeshOf(text);

		Assert.Equal(12, mesh.vertices.Length);
		Assert.Equal(new Vector3(11, -2, 0), TopLeft(mesh, 1));
		Assert.Equal(new Vector3(21, -2, 0), TopLeft(mesh, 2));
		Color[] colors = mesh.colors;
		Assert.Equal(blue, colors[0]);
		Assert.Equal(blue, colors[3]);
		AssertNear(new Color(1, 0, 0, 128f / 255f), colors[4]);
		AssertNear(new Color(1, 0, 0, 128f / 255f), colors[7]);
		AssertNear(new Color(0, 1, 0, 1), colors[8]);

		// A code that ends the text is drawn as its ten glyphs, in the default colour.
		text.text = "A#FF000080";
		mesh = MeshOf(text);
		Assert.Equal(40, mesh.vertices.Length);
		Assert.Equal(blue, mesh.colors[39]);
	}

	[Fact]
	public void LatinLetters_UseTheirGlyphsAndOtherTwoByteLettersASpace()
	{
		World.Fresh();
		BitmapFont font = Font(DEFINITION);
		BitmapText text = Text(null, font, "\u00e6\u00f8\u00e5\u00c6\u00d8\u00c5", 200, false);
		Mesh mesh = MeshOf(text);

		// æ ø å Æ Ø Å: their own glyphs (sheet x 50, 70, 90, 40, 60, 80), one advance apart.
		int[] sheetX = { 50, 70, 90, 40, 60, 80 };
		Assert.Equal(24, mesh.vertices.Length);
		for (int i = 0; i < 6; i++)
		{
			AssertNear(new Vector2(sheetX[i] / 256f, 240f / 256f), mesh.uv[i * 4]);
			Assert.Equal(new Vector3(1 + 10 * i, -2, 0), TopLeft(mesh, i));
		}

		// é is none of the six: it takes a space's place.
		text.text = "A\u00e9A";
		mesh = MeshOf(text);
		Assert.Equal(8, mesh.vertices.Length);
		Assert.Equal(new Vector3(16, -2, 0), TopLeft(mesh, 1));
	}

	[Fact]
	public void ClipLine_CutsToTheWidthAndAddsThreeDots()
	{
		World.Fresh();
		BitmapText text = Text(null, Font(DEFINITION), "AAAAAA", 40, false);
		text.clipLine = true;
		Mesh mesh = MeshOf(text);

		// 60 is wider than 40: as many A as leave room for three dots (3 each), then the dots.
		Assert.Equal(6 * 4, mesh.vertices.Length);
		Assert.Equal(new Vector3(21, -2, 0), TopLeft(mesh, 2));
		Assert.Equal(new Vector3(30, -14, 0), TopLeft(mesh, 3));
		Assert.Equal(new Vector3(33, -14, 0), TopLeft(mesh, 4));
		Assert.Equal(new Vector3(36, -14, 0), TopLeft(mesh, 5));
		Assert.Equal("AAAAAA", text.text);

		// A text that fits, colour code not counted, stays whole.
		text.text = "#FF0000FFAAAA";
		mesh = MeshOf(text);
		Assert.Equal(4 * 4, mesh.vertices.Length);
		Assert.Equal(new Vector3(31, -2, 0), TopLeft(mesh, 3));
		Assert.Equal(Color.red, mesh.colors[15]);
	}

	[Fact]
	public void LowResCamera_UsesTheLowResFontAtDoubleScaleUnderAnAnchor()
	{
		World.Fresh();
		GameObject root = new GameObject("GUI");
		root.AddComponent<SpriteCamera>().lowResPlayers = 1 << (int)PlayerType.Default;
		GameObject anchor = new GameObject("Anchor");
		anchor.transform.parent = root.transform;
		anchor.AddComponent<ScreenAnchor>();
		BitmapFont lowres = Font(DEFINITION.Replace("x=20 ", "x=200 "));

		BitmapText text = Text(anchor, Font(DEFINITION), "AA AA", 80, true);
		text.lowresFont = lowres;
		Mesh mesh = MeshOf(text);

		// The half line width (40) wraps the second word; every vertex is doubled.
		Assert.Same(lowres.material, text.renderer.sharedMaterial);
		AssertNear(new Vector2(200f / 256f, 230f / 256f), mesh.uv[0]);
		Assert.Equal(new Vector3(2, -4, 0), TopLeft(mesh, 0));
		Assert.Equal(new Vector3(2, -44, 0), TopLeft(mesh, 2));
	}

	static int[] SubArray(int[] __source, int __count)
	{
		int[] result = new int[__count];
		System.Array.Copy(__source, result, __count);
		return result;
	}

	internal static void AssertNear(Vector3 __expected, Vector3 __actual)
	{
		Assert.True(Vector3.Distance(__expected, __actual) < 1e-4f, "expected " + __expected + ", got " + __actual);
	}

	internal static void AssertNear(Color __expected, Color __actual)
	{
		Assert.True(Mathf.Abs(__expected.r - __actual.r) < 1e-4f && Mathf.Abs(__expected.g - __actual.g) < 1e-4f &&
			Mathf.Abs(__expected.b - __actual.b) < 1e-4f && Mathf.Abs(__expected.a - __actual.a) < 1e-4f,
			"expected " + __expected + ", got " + __actual);
	}
}
