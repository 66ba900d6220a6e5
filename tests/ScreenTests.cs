using UnityEngine;
using Xunit;

/// <summary>
/// Rules of the screen scripts: ScreenFade's timing, ScrollingContainer's limits, RemoteImage's
/// download onto its quad, and FlexibleAnchor's placement.
/// </summary>
public class ScreenTests
{
	[Fact]
	public void ScreenFade_WaitsThreeFramesFadesInCallsBackAndFadesOut()
	{
		World.Fresh();
		ScreenFade fade = ScreenFade.Instance;
		Assert.Same(fade, ScreenFade.Instance);
		// An editor delay is dropped by a requested fade.
		fade.delay = 2f;
		int frame = 0, fadedIn = 0, fadedOut = 0;
		fade.FadeIn(delegate
		{
			fadedIn = frame;
			fade.FadeOut(delegate { fadedOut = frame; });
		});

		// 3 wait frames, then 3 * 1/60 of alpha a frame: 20 frames to full, and the same back.
		GUI.color = Color.clear;
		for (frame = 1; frame <= 50; frame++)
		{
			Engine.Frame();
			if (frame == 3)
				Assert.Equal(0f, GUI.color.a);
			if (frame == 4)
				Assert.Equal(0.05f, GUI.color.a, 4);
			if (frame == 26)
				Assert.Equal(1f, GUI.color.a);
			if (frame == 27)
				Assert.Equal(0.95f, GUI.color.a, 4);
		}
		Assert.Equal(23, fadedIn);
		Assert.Equal(46, fadedOut);
		Assert.False(fade.enabled);

		// A fade out on a clear screen completes after the wait frames, and a fade in started from
		// its handler runs to its own handler; so does a fade in on a full screen.
		int cleared = 0, full = 0, fullAgain = 0;
		fade.FadeOut(delegate
		{
			cleared = frame;
			fade.FadeIn(delegate { full = frame; });
		});
		for (frame = 1; frame <= 30; frame++)
			Engine.Frame();
		fade.FadeIn(delegate { fullAgain = frame; });
		for (; frame <= 40; frame++)
			Engine.Frame();
		Assert.Equal(4, cleared);
		Assert.Equal(27, full);
		Assert.Equal(34, fullAgain);
	}

	static ScrollingContainer List(string __name, float __x, int __lowResPlayers)
	{
		GameObject root = new GameObject(__name);
		root.AddComponent<SpriteCamera>().lowResPlayers = __lowResPlayers;
		GameObject list = new GameObject("List");
		list.transform.parent = root.transform;
		list.transform.localPosition = new Vector3(__x, 600, 0);
		return list.AddComponent<ScrollingContainer>();
	}

	/// <summary>A finger down at __from, then __moves moves of __dy each, a frame apiece; then lifted.</summary>
	static void Drag(Vector2 __from, float __dy, int __moves, bool __release)
	{
		Input.SetTouch(0, __from);
		Engine.Frame();
		for (int i = 1; i <= __moves; i++)
		{
			Input.SetTouch(0, __from + new Vector2(0, __dy * i));
			Engine.Frame();
		}
		if (__release)
		{
			Input.ReleaseTouch(0);
			Engine.Frame();
		}
	}

	[Fact]
	public void ScrollingContainer_SettlesWithinItsLimitsAfterADrag()
	{
		World.Fresh();
		new GameObject("InputSwipe").AddComponent<InputSwipe>();
		ScrollingContainer list = List("GUI", 100, 0);
		ScrollingContainer lowRes = List("GUI_LowRes", 600, 1 << (int)PlayerType.Default);
		Transform template = new GameObject("Template").transform;
		template.localPosition = new Vector3(0, -100, 0);
		Transform last = null;
		for (int i = 0; i < 10; i++)
		{
			last = list.AddEntry(template, "E" + i);
			lowRes.AddEntry(template, "E" + i);
		}
		int taken = 0;
		list.scrollHandler += delegate { taken++; };

		// Entries stack a template step apart; 1000 of entries in a 640 - 64 high area scroll 424.
		Assert.Equal("BTN_E9", last.name);
		Assert.Same(list.transform, last.parent);
		Assert.Equal(new Vector3(0, -1000, 0), last.localPosition);

		// The first move only takes the swipe; the next 11 move the list 1100, past the end.
		Drag(new Vector2(150, 400), 100, 12, false);
		Assert.Equal(1, taken);
		Assert.Equal(1100f, list.displacement);
		Assert.Equal(1700f, list.transform.localPosition.y);
		Input.ReleaseTouch(0);
		Engine.Run(3f);
		Assert.Equal(424f, list.displacement, 3);
		Assert.Equal(600f + 424f, list.transform.localPosition.y, 3);

		// Past the top it settles at 0.
		Drag(new Vector2(150, 400), -100, 20, true);
		Engine.Run(3f);
		Assert.Equal(0f, list.displacement, 3);

		// A low-res camera doubles the area (1280 - 64): the same entries do not scroll. That
		// swipe starts outside the first list, which does not take it.
		taken = 0;
		Drag(new Vector2(650, 400), 100, 12, true);
		Assert.Equal(0, taken);
		Engine.Run(3f);
		Assert.Equal(0f, lowRes.displacement, 3);
	}

	[Fact]
	public void RemoteImage_PutsTheDownloadedPictureOnItsQuad()
	{
		World.Fresh();
		GameServer server = World.StartServer();
		try
		{
			Material shared = new Material(Shader.Find("Unlit/Texture"));
			RemoteImage image = new GameObject("IMG").AddComponent<RemoteImage>();
			image.renderer.sharedMaterial = shared;
			image.pictureURL = "http://profiles.example/pictures/1000000002_q.jpg";
			image.defaultWidth = 64;
			image.defaultHeight = 48;
			RemoteImage missing = new GameObject("IMG").AddComponent<RemoteImage>();
			missing.renderer.sharedMaterial = shared;
			missing.pictureURL = "http://profiles.example/missing/1.jpg";
			Engine.Frame();

			// The quad is up at once, untextured until the download is in.
			Mesh mesh = image.GetComponent<MeshFilter>().sharedMesh;
			Assert.Equal(new Vector3[] { new Vector3(0, 0, 0), new Vector3(0, 48, 0), new Vector3(64, 48, 0), new Vector3(64, 0, 0) }, mesh.vertices);
			Assert.Equal(new Vector2[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) }, mesh.uv);
			Assert.Equal(new int[] { 0, 1, 2, 2, 3, 0 }, mesh.triangles);
			Assert.Same(shared, image.renderer.sharedMaterial);

			// The width set since Start applies when the picture arrives, on the object's own material.
			image.defaultWidth = 80;
			Engine.Frame();
			Assert.NotSame(shared, image.renderer.sharedMaterial);
			Assert.NotNull(image.renderer.sharedMaterial.mainTexture);
			Assert.Null(shared.mainTexture);
			Assert.Equal(new Vector3(80, 48, 0), mesh.vertices[2]);
			Assert.Equal(80f, mesh.bounds.size.x);

			// A failed download keeps the default quad and the shared material.
			Assert.Same(shared, missing.renderer.sharedMaterial);
			Assert.Equal(new Vector3(50, 50, 0), missing.GetComponent<MeshFilter>().sharedMesh.vertices[2]);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void FlexibleAnchor_SnapsBetweenItsAnchorsOnTheAxesItUpdates()
	{
		World.Fresh();
		GameObject first = new GameObject("Left");
		first.transform.position = new Vector3(10, 20, 0);
		GameObject second = new GameObject("Right");
		second.transform.position = new Vector3(110, 60, 0);
		GameObject parent = new GameObject("Panel");
		parent.transform.position = new Vector3(100, 100, 0);
		GameObject node = new GameObject("Node");
		node.transform.parent = parent.transform;
		node.transform.localPosition = new Vector3(1, 2, 7);
		FlexibleAnchor anchor = node.AddComponent<FlexibleAnchor>();
		anchor.weight = 0.26f;

		// Without both anchors nothing moves.
		anchor.anchor1 = first.transform;
		anchor.UpdatePosition();
		Assert.Equal(new Vector3(101, 102, 7), node.transform.position);

		// (36, 30.4) snapped to whole units, in world space; z is kept.
		anchor.anchor2 = second.transform;
		anchor.UpdatePosition();
		Assert.Equal(new Vector3(36, 30, 7), node.transform.position);
		Assert.Equal(new Vector3(-64, -70, 7), node.transform.localPosition);

		// Beyond 1 it extrapolates.
		anchor.weight = 1.5f;
		anchor.UpdatePosition();
		Assert.Equal(new Vector3(160, 80, 7), node.transform.position);

		// An axis not updated keeps its value.
		anchor.weight = 0f;
		anchor.updateX = false;
		anchor.UpdatePosition();
		Assert.Equal(new Vector3(160, 20, 7), node.transform.position);
	}
}
