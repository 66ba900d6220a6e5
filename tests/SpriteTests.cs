using UnityEngine;
using Xunit;

/// <summary>
/// Rules of the sprite scripts: SplitImage geometry, the low- or high-res sheet of SpriteSet and
/// PlatformMaterial, PolygonSorter's order, and ComboHistory's rows.
/// </summary>
public class SpriteTests
{
	static SpriteSet.Sprite Sprite(SpriteSet __set, string __id, Vector2 __sourcePixelSize, Vector2 __pixelSize, Vector2 __padding, Rect __source)
	{
		SpriteSet.Sprite sprite = new SpriteSet.Sprite();
		sprite.id = __id;
		sprite.guid = __id + "-guid";
		sprite.sourcePixelSize = __sourcePixelSize;
		sprite.pixelSize = __pixelSize;
		sprite.padding = __padding;
		sprite.source = __source;
		__set.sprites.Add(sprite);
		return sprite;
	}

	static Vector3 Vertex(Component __owner, int __index)
	{
		return __owner.GetComponent<MeshFilter>().sharedMesh.vertices[__index];
	}

	[Fact]
	public void SplitImage_PlacesTheNineCellsForEachAlignment()
	{
		World.Fresh();
		SpriteSet set = ScriptableObject.CreateInstance<SpriteSet>();
		Sprite(set, "Pod", new Vector2(300, 100), new Vector2(300, 100), Vector2.zero, new Rect(0.5f, 0.25f, 300f / 1024f, 100f / 1024f));
		SplitImage image = new GameObject("POD").AddComponent<SplitImage>();
		image.GetComponent<SpriteSetMaterial>().spriteSet = set;
		image.spriteGUID = "Pod-guid";
		image.width = 102;

		// Borders: offsetMin (10, 20) and the sprite's 300x100 less offsetMax (280, 70), so 20 and 30.
		// A 102x50 centre makes the image 132x100; columns 0 10 112 132, rows 0 20 70 100.
		SplitImage.HorizontalAlignment[] horizontal = { SplitImage.HorizontalAlignment.Left, SplitImage.HorizontalAlignment.Center, SplitImage.HorizontalAlignment.Right };
		SplitImage.VerticalAlignment[] vertical = { SplitImage.VerticalAlignment.Bottom, SplitImage.VerticalAlignment.Center, SplitImage.VerticalAlignment.Top };
		float[] dx = { 0, 66, 132 };
		float[] dy = { 0, 50, 100 };
		for (int i = 0; i < 3; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				image.horizontalAlignment = horizontal[i];
				image.verticalAlignment = vertical[j];
				Assert.Equal(new Vector3(-dx[i], -dy[j], 0), Vertex(image, 0));
				Assert.Equal(new Vector3(10 - dx[i], 20 - dy[j], 0), Vertex(image, 5));
				Assert.Equal(new Vector3(112 - dx[i], 70 - dy[j], 0), Vertex(image, 10));
				Assert.Equal(new Vector3(132 - dx[i], 100 - dy[j], 0), Vertex(image, 15));
			}
		}

		Mesh mesh = image.GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal(54, mesh.triangles.Length);
		TextTests.AssertNear(new Vector2(0.5f + 10f / 1024f, 0.25f + 20f / 1024f), mesh.uv[5]);
		TextTests.AssertNear(new Vector2(0.5f + 280f / 1024f, 0.25f + 70f / 1024f), mesh.uv[10]);
		TextTests.AssertNear(new Vector2(0.5f + 300f / 1024f, 0.25f + 100f / 1024f), mesh.uv[15]);

		// Aligned by the centre area only: Right/Top puts the centre's top right corner at the origin.
		image.alignCenterAreaOnly = true;
		Assert.Equal(new Vector3(-112, -70, 0), Vertex(image, 0));
		Assert.Equal(new Vector3(-102, -50, 0), Vertex(image, 5));
		Assert.Equal(new Vector3(0, 0, 0), Vertex(image, 10));
		Assert.Equal(new Vector3(20, 30, 0), Vertex(image, 15));

		// Without an inner area, width and height size the whole image (102x100, centre 72x50).
		image.alignCenterAreaOnly = false;
		image.horizontalAlignment = SplitImage.HorizontalAlignment.Left;
		image.verticalAlignment = SplitImage.VerticalAlignment.Bottom;
		image.defineInnerArea = false;
		image.height = 100;
		Assert.Equal(new Vector3(82, 70, 0), Vertex(image, 10));
		Assert.Equal(new Vector3(102, 100, 0), Vertex(image, 15));
	}

	[Fact]
	public void SpriteSet_BindsTheLowResSheetOnTheMaskedPlayers()
	{
		World.Fresh();
		Texture2D full = new Texture2D(8, 8), low = new Texture2D(4, 4);
		Resources.Register("Sheets/Full", full);
		Resources.Register("Sheets/Low", low);
		SpriteSet set = ScriptableObject.CreateInstance<SpriteSet>();
		set.sheetPath = "Sheets/Full";
		set.lowResSheetPath = "Sheets/Low";
		set.lowResPlayers = (1 << (int)PlayerType.iPhone) | (1 << (int)PlayerType.iPad);
		set.translucentShader = Shader.Find("Translucent");
		set.opaqueShader = Shader.Find("Opaque");
		SpriteSetMaterial image = new GameObject("IMG").AddComponent<SpriteSetMaterial>();
		image.spriteSet = set;

		// In the editor (Default) the full sheet.
		Assert.False(set.isLowResMode);
		Assert.Same(full, image.renderer.sharedMaterial.mainTexture);
		Assert.Equal("FULLRES", image.renderer.sharedMaterial.name);

		// A 480x320 iPhone is masked: the sheet changes when the materials are updated.
		Application.isEditor = false;
		Application.platform = RuntimePlatform.IPhonePlayer;
		Screen.SetResolution(480, 320, true);
		Assert.True(set.isLowResMode);
		Assert.Same(full, set.translucentMaterial.mainTexture);
		image.OnGameViewPresetChanged(480, 320);
		Assert.Same(set.translucentMaterial, image.renderer.sharedMaterial);
		Assert.Same(low, image.renderer.sharedMaterial.mainTexture);
		Assert.Equal("LOWRES", image.renderer.sharedMaterial.name);
		Assert.Same(low, set.opaqueMaterial.mainTexture);
		Assert.Equal("Opaque", set.opaqueMaterial.shader.name);

		// A retina iPhone is not.
		Screen.SetResolution(960, 640, true);
		image.OnGameViewPresetChanged(960, 640);
		Assert.False(set.isLowResMode);
		Assert.Same(full, image.renderer.sharedMaterial.mainTexture);
		Assert.Same(full, set.opaqueMaterial.mainTexture);
	}

	[Fact]
	public void PlatformMaterial_GivesTheRendererAnOwnCopyWithTheChosenTexture()
	{
		World.Fresh();
		Texture2D full = new Texture2D(8, 8), low = new Texture2D(4, 4);
		Resources.Register("Backgrounds/Full", full);
		Resources.Register("Backgrounds/Low", low);
		Material template = new Material(Shader.Find("Unlit/Texture"));
		PlatformMaterial platform = null;
		Engine.levelLoader = __name =>
		{
			GameObject background = new GameObject("BG");
			background.AddComponent<MeshRenderer>();
			platform = background.AddComponent<PlatformMaterial>();
			platform.hiResTexture = "Backgrounds/Full";
			platform.lowResTexture = "Backgrounds/Low";
			platform.lowResPlayers = 1 << (int)PlayerType.Android;
			platform._materialTemplate = template;
		};
		Engine.Boot("Level");

		Material own = platform.renderer.sharedMaterial;
		Assert.NotSame(template, own);
		Assert.Same(template.shader, own.shader);
		Assert.Same(full, own.mainTexture);
		Assert.Null(template.mainTexture);

		// On Android the same copy takes the low-res texture.
		Application.isEditor = false;
		Application.platform = RuntimePlatform.Android;
		platform.UpdateRenderer();
		Assert.Same(own, platform.renderer.sharedMaterial);
		Assert.Same(low, own.mainTexture);
		Assert.Equal("LOWRES", own.name);

		// A new template replaces the copy with one of the new template.
		Material other = new Material(Shader.Find("Unlit/Transparent"));
		platform.materialTemplate = other;
		Assert.True(own == null);
		Assert.Same(other.shader, platform.renderer.sharedMaterial.shader);
		Assert.Same(low, platform.renderer.sharedMaterial.mainTexture);
	}

	[Fact]
	public void PolygonSorter_OrdersTrianglesByTheirMeanOnTheAxis()
	{
		World.Fresh();
		// Means (x, y): triangle 0 (5, 6), triangle 1 (0, 0), triangle 2 (10, 3).
		Vector3[] vertices = {
			new Vector3(5, 3, 0), new Vector3(4, 6, 0), new Vector3(6, 9, 0),
			new Vector3(0, -1, 0), new Vector3(-1, 0, 0), new Vector3(1, 1, 0),
			new Vector3(10, 0, 0), new Vector3(9, 3, 0), new Vector3(11, 6, 0) };
		int[] triangles = { 0, 1, 2, 3, 4, 5, 6, 7, 8 };
		Mesh asset = new Mesh();
		asset.vertices = vertices;
		asset.triangles = triangles;
		Mesh skinnedAsset = new Mesh();
		skinnedAsset.vertices = vertices;
		skinnedAsset.triangles = triangles;

		GameObject plain = new GameObject("Plain");
		plain.AddComponent<MeshFilter>().sharedMesh = asset;
		plain.AddComponent<PolygonSorter>().sortAxis = PolygonSorter.Axis.Y;
		GameObject skinned = new GameObject("Skinned");
		skinned.AddComponent<SkinnedMeshRenderer>().sharedMesh = skinnedAsset;
		PolygonSorter sorter = skinned.AddComponent<PolygonSorter>();
		sorter.sortAxis = PolygonSorter.Axis.X;
		sorter.ascending = false;
		Engine.Frame();

		// A MeshFilter's object gets its own sorted copy; the asset keeps its order.
		Mesh own = plain.GetComponent<MeshFilter>().sharedMesh;
		Assert.NotSame(asset, own);
		Assert.Equal(new int[] { 3, 4, 5, 6, 7, 8, 0, 1, 2 }, own.triangles);
		Assert.Equal(vertices, own.vertices);
		Assert.Equal(triangles, asset.triangles);
		// A skinned renderer gets its own sorted copy too.
		Mesh skinnedOwn = skinned.GetComponent<SkinnedMeshRenderer>().sharedMesh;
		Assert.NotSame(skinnedAsset, skinnedOwn);
		Assert.Equal(new int[] { 6, 7, 8, 0, 1, 2, 3, 4, 5 }, skinnedOwn.triangles);
		Assert.Equal(triangles, skinnedAsset.triangles);
	}

	[Fact]
	public void ComboHistory_ShrinksOlderRowsToSmallAndScrollsThemDown()
	{
		World.Fresh();
		SpriteSet set = ScriptableObject.CreateInstance<SpriteSet>();
		Rect source = new Rect(0.1f, 0.2f, 0.3f, 0.4f);
		Sprite(set, "BlueBackground", new Vector2(100, 40), new Vector2(96, 36), new Vector2(2, 2), source);
		Sprite(set, "BlueBackgroundSmall", new Vector2(60, 20), new Vector2(56, 16), new Vector2(2, 2), source);
		Sprite(set, "Arrow", new Vector2(24, 24), new Vector2(20, 20), new Vector2(4, 4), source);
		Sprite(set, "ArrowSmall", new Vector2(12, 12), new Vector2(10, 10), new Vector2(2, 2), source);
		ComboHistory history = new GameObject("History").AddComponent<ComboHistory>();
		history.spriteSet = set;
		history.length = 3;
		Engine.Frame();

		// The first row waits hidden.
		Mesh mesh = history.GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal(3 * 8, mesh.vertices.Length);
		Assert.Equal(Vector3.zero, mesh.vertices[1]);

		// Shown: the background centred below the origin, its overlay at the overlay's padding.
		history.hideTop = false;
		history.SetOverlay("Arrow");
		Engine.Frame();
		Assert.Equal(new Vector3(-48, -38, 0), Vertex(history, 0));
		Assert.Equal(new Vector3(48, -2, 0), Vertex(history, 2));
		Assert.Equal(new Vector3(-46, -36, 0), Vertex(history, 4));
		Assert.Equal(new Vector3(-26, -16, 0), Vertex(history, 6));
		Assert.Equal(Color.white, mesh.colors[0]);
		TextTests.AssertNear(new Vector2(0.4f, 0.6f), mesh.uv[2]);

		// A new row: the old one turns Small (background and overlay), starts one Small height
		// below the origin and eases toward its place under the new row (40 + spacing 5 + 20).
		history.Push();
		Engine.Frame();
		Assert.Equal(Vector3.zero, Vertex(history, 1));
		TextTests.AssertNear(new Vector3(-28, -24, 0), Vertex(history, 8));
		TextTests.AssertNear(new Vector3(28, -8, 0), Vertex(history, 10));
		TextTests.AssertNear(new Vector3(-18, -14, 0), Vertex(history, 14));
		// Row 1 of 3 fades to 2/3, the background in the base colour.
		TextTests.AssertNear(new Color(1, 0, 0, 2f / 3f), mesh.colors[8]);
		TextTests.AssertNear(new Color(1, 1, 1, 2f / 3f), mesh.colors[12]);

		Engine.Run(3f);
		TextTests.AssertNear(new Vector3(-28, -63, 0), Vertex(history, 8));
	}
}
