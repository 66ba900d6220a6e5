using UnityEngine;

/// <summary>
/// One sprite of a SpriteSet on a quad, with named animations: each a list of sprite ids shown at a
/// frame rate. A disabled component stops on the frame it shows.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(SpriteSetMaterial))]
[RequireComponent(typeof(MeshRenderer))]
[ExcludeFromHandlerList]
public class SpriteImage : MonoBehaviour
{
	/// <summary>
	/// A named list of sprite ids.
	/// </summary>
	[System.Serializable]
	public class SpriteAnimation
	{
		public string name = string.Empty;
		public string[] frames = new string[0];
		public float frameRate = 10;
		public bool loop = true;
	}

	[SerializeField] private Color _color = Color.white;

	/// <summary>
	/// The animations; the first is shown when the image wakes, unless one was chosen before.
	/// </summary>
	public SpriteAnimation[] animations = new SpriteAnimation[0];

	private SpriteAnimation _animation;
	private int _frame;
	private float _time;
	private Mesh _mesh;
	private Vector3[] _vertices = new Vector3[4];
	private Vector2[] _uvs = new Vector2[4];
	private Color[] _colors = new Color[4];

	/// <summary>
	/// Returns SpriteSet instance.
	/// </summary>
	public SpriteSet spriteSet
	{
		get
		{
			SpriteSetMaterial spriteSetMaterial = GetComponent<SpriteSetMaterial>();
			if (spriteSetMaterial != null)
				return spriteSetMaterial.spriteSet;
			else
				return null;
		}
	}

	/// <summary>
	/// Color of the image.
	/// </summary>
	public Color color
	{
		get
		{
			return _color;
		}
		set
		{
			// As SplitImage: a change of 0.01 or less in every channel is ignored.
			if (Mathf.Abs(_color.r - value.r) > 0.01f || Mathf.Abs(_color.g - value.g) > 0.01f ||
				Mathf.Abs(_color.b - value.b) > 0.01f || Mathf.Abs(_color.a - value.a) > 0.01f)
			{
				_color = value;
				for (int i = 0; i < _colors.Length; i++)
				{
					_colors[i] = _color;
				}
				if (_mesh != null)
					_mesh.colors = _colors;
			}
		}
	}

	/// <summary>
	/// Name of the current animation. Setting another name selects that animation from its first
	/// frame; the same name, or a name that no animation has, changes nothing.
	/// </summary>
	public string currentAnimationByName
	{
		get
		{
			return _animation != null ? _animation.name : string.Empty;
		}
		set
		{
			if (_animation != null && _animation.name == value)
				return;

			SpriteAnimation anim = FindAnimation(value);
			if (anim != null)
			{
				_animation = anim;
				_time = 0;
				ShowFrame(0);
			}
		}
	}

	/// <summary>
	/// Plays an animation from its first frame and enables the component.
	/// </summary>
	public void Play(string __name)
	{
		SetFrame(__name, 0, true);
	}

	/// <summary>
	/// Shows one frame of an animation and stops there.
	/// </summary>
	public void SetFrame(string __name, int __frame)
	{
		SetFrame(__name, __frame, false);
	}

	/// <summary>
	/// Shows one frame of an animation; __play goes on playing from it (enables the component),
	/// otherwise it stops there (disables the component).
	/// </summary>
	public void SetFrame(string __name, int __frame, bool __play)
	{
		SpriteAnimation anim = FindAnimation(__name);
		if (anim == null)
		{
			Debug.LogError("No animation " + __name + " ---->" + Support.BuildFullName(transform, "/"));
			return;
		}

		_animation = anim;
		_time = __frame;
		ShowFrame(__frame);
		enabled = __play;
	}

	/// <summary>
	/// Shows one frame of the current animation and stops there.
	/// </summary>
	public void SetFrame(int __frame)
	{
		_time = __frame;
		ShowFrame(__frame);
		enabled = false;
	}

	protected void Awake()
	{
		_mesh = new Mesh();
		for (int i = 0; i < _colors.Length; i++)
		{
			_colors[i] = _color;
		}
		_mesh.vertices = _vertices;
		_mesh.uv = _uvs;
		_mesh.colors = _colors;
		// Bottom left, top left, top right, bottom right: the winding SplitImage uses.
		_mesh.triangles = new int[] { 0, 1, 2, 2, 3, 0 };
		GetComponent<MeshFilter>().sharedMesh = _mesh;

		// A frame chosen before the image woke (on an inactive object) is kept.
		if (_animation == null && animations.Length > 0)
			_animation = animations[0];
		ShowFrame(_frame);
	}

	/// <summary>
	/// Advances the current animation by Time.deltaTime * frameRate.
	/// </summary>
	protected void Update()
	{
		if (_animation == null || _animation.frames.Length == 0)
			return;

		_time += Time.deltaTime * _animation.frameRate;
		int frame = (int)_time;
		if (_animation.loop)
			frame %= _animation.frames.Length;
		else
			frame = Mathf.Min(frame, _animation.frames.Length - 1);

		if (frame != _frame)
			ShowFrame(frame);
	}

	private SpriteAnimation FindAnimation(string __name)
	{
		for (int i = 0; i < animations.Length; i++)
		{
			if (animations[i].name == __name)
				return animations[i];
		}
		return null;
	}

	/// <summary>
	/// Builds the quad from the frame's sprite: its pixel size placed at its padding, centred on the
	/// sprite's source size, and UVs from its source rect.
	/// </summary>
	private void ShowFrame(int __frame)
	{
		_frame = __frame;
		if (_animation == null || spriteSet == null || _mesh == null)
			return;

		SpriteSet.Sprite sprite = spriteSet.FindByID(_animation.frames[__frame]);
		// As SplitImage: an unknown sprite logs the object's path and keeps the previous geometry.
		if (sprite == null)
		{
			Debug.LogError("---->" + Support.BuildFullName(transform, "/"));
			return;
		}

		float x = Support.Snap(-sprite.sourcePixelSize.x / 2, 2.0f) + sprite.padding.x;
		float y = Support.Snap(-sprite.sourcePixelSize.y / 2, 2.0f) + sprite.padding.y;
		_vertices[0] = new Vector3(x, y, 0);
		_vertices[1] = new Vector3(x, y + sprite.pixelSize.y, 0);
		_vertices[2] = new Vector3(x + sprite.pixelSize.x, y + sprite.pixelSize.y, 0);
		_vertices[3] = new Vector3(x + sprite.pixelSize.x, y, 0);

		_uvs[0] = new Vector2(sprite.source.xMin, sprite.source.yMin);
		_uvs[1] = new Vector2(sprite.source.xMin, sprite.source.yMax);
		_uvs[2] = new Vector2(sprite.source.xMax, sprite.source.yMax);
		_uvs[3] = new Vector2(sprite.source.xMax, sprite.source.yMin);

		_mesh.vertices = _vertices;
		_mesh.uv = _uvs;
		_mesh.RecalculateBounds();
	}
}
