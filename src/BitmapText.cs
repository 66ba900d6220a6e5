/*
 * Keeps a mesh on this object in step with the text settings. Each property setter stores a
 * changed value and calls Setup. Setup picks the full or low-res font from a parent SpriteCamera,
 * passes the settings to that font's BuildMesh, and assigns the result to the MeshFilter and the
 * font's material to the renderer. The serialized mesh is passed back into every rebuild, so
 * BuildMesh clears and refills the same mesh. Validate drops that reference when another
 * instance's filter holds the same mesh, which makes the next Setup create a new one.
 */
using UnityEngine;

/// <summary>
/// Draws a bitmap-based mesh with text. Stores a mesh along with a font used to create the mesh. Setup() or setting any of the text-properties will recreate it.
/// </summary>
[ExcludeFromHandlerList]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class BitmapText : MonoBehaviour 
{
	[SerializeField]
	private Color _defaultColor;
	[SerializeField]
	private int _lineSpacing;
	[SerializeField]
	private HorizontalAlignment _horizontalAlignment;
    [SerializeField]
    private VerticalAlignment _verticalAlignment;
	/// <summary>
	/// Sample text used until another is assigned, mixing newlines, '#' sequences read by the
	/// font's color parser, non-ASCII Latin letters and lines long enough to wrap.
	/// </summary>
	[SerializeField]
	private string _text = "TestString with newlines\nand ##9009multiple##9909 colors##0009\nand\nand and\nforeign characters ÆæØøÅå! Also with extra long lines that need automatic word-wrapping! A new test. Testing word-wrapping!";
	[SerializeField]
	private int _lineWidth = 200;
	[SerializeField]
	private BitmapFont _font;
    [SerializeField]
    private BitmapFont _lowresFont;
    [SerializeField]
    private bool _autoLineBreak;
    [SerializeField]
    private bool _clipLine;

    /// <summary>
    /// Font chosen by the last Setup; it is null when the chosen field is unset, and then no mesh
    /// is built.
    /// </summary>
    private BitmapFont currentFont;

	/// <summary>
	/// When this is null, BuildMesh allocates a new Mesh, which Setup stores back here.
	/// </summary>
	[SerializeField]
	private Mesh mesh;

    /// <summary>
    /// Default color to use
    /// </summary>
    public Color defaultColor 
	{
		get { return _defaultColor; }
        set
        {
            // A rebuild happens only when some channel moves by more than 0.01. A value within
            // that tolerance is ignored entirely: _defaultColor keeps its old value and no rebuild
            // runs.
            if (Mathf.Abs(_defaultColor.r - value.r) > 0.01f ||
                Mathf.Abs(_defaultColor.g - value.g) > 0.01f ||
                Mathf.Abs(_defaultColor.b - value.b) > 0.01f ||
                Mathf.Abs(_defaultColor.a - value.a) > 0.01f)
            {
                _defaultColor = value;
                Setup();
            }
        }
	}

	/// <summary>
	/// Text to use
	/// </summary>
	public string text 
	{
		get { return _text; }
		set
		{
			// Assigning an equal string is a no-op, so repeated per-frame assignments of the same
			// text cost no rebuild.
			if (value != _text)
			{
				_text = value;
				Setup();
			}
		}
	}
	
	/// <summary>
	/// Maximum line width (used for autoLineBreak and alignment)
	/// </summary>
	public int lineWidth
	{
		get { return _lineWidth; }
        set
        {
            if (value != _lineWidth)
            {
                _lineWidth = value;
                Setup();
            }
        }
	}
	
	/// <summary>
	/// Additional space below each line, in pixels
	/// </summary>
	public int lineSpacing 
	{
		get { return _lineSpacing; }
        set
        {
            if (value != _lineSpacing)
            {
                _lineSpacing = value;
                Setup();
            }
        }
	}
	
	/// <summary>
	/// How to align the text horizontally
	/// </summary>
	public HorizontalAlignment horizontalAlignment
	{
		get { return _horizontalAlignment; } 
        set
        {
            if (value != _horizontalAlignment)
            {
                _horizontalAlignment = value;
                Setup();
            }
        }
	}

    /// <summary>
    /// How to align the text vertically
    /// </summary>
    public VerticalAlignment verticalAlignment
    {
        get { return _verticalAlignment; }
        set
        {
            if (value != _verticalAlignment)
            {
                _verticalAlignment = value;
                Setup();
            }
        }
    }

	/// <summary>
	/// Font to use
	/// </summary>
	public BitmapFont font
	{
		get { return _font; }
        set
        {
            if (_font != value)
            {
                _font = value;
                Setup();
            }
        }
	}

    /// <summary>
    /// Font to use in low-res scenes
    /// </summary>
    public BitmapFont lowresFont
    {
        get { return _lowresFont; }
        set
        {
            if (_lowresFont != value)
            {
                _lowresFont = value;
                Setup();
            }
        }
    }

    public bool autoLineBreak
    {
        get { return _autoLineBreak; }
        set
        {
            if (_autoLineBreak != value)
            {
                _autoLineBreak = value;
                Setup();
            }
        }
    }

    public bool clipLine
    {
        get { return _clipLine; }
        set
        {
            if (_clipLine != value)
            {
                _clipLine = value;
                Setup();
            }
        }
    }
	

	private void Awake()
	{
		// AddComponent here covers a missing renderer before Setup assigns
		// renderer.sharedMaterial.
		if (renderer == null)
		{
			this.gameObject.AddComponent<MeshRenderer>();
		}
		Setup();
	}

    /// <summary>
    /// Rebuilds the mesh with the current properties. Creates a new mesh if none exists
    /// </summary>
    public void Setup()
    {
        SpriteCamera spriteCamera = Support.GetComponentInParents<SpriteCamera>(gameObject);
        ScreenAnchor anchor = Support.GetComponentInParents<ScreenAnchor>(gameObject);
        float meshScale = 1f;
        int currentLineWidth = lineWidth;

        // A low-res camera with lowresFont unset leaves currentFont null, so the previous mesh
        // stays on screen unchanged.
        if (spriteCamera != null && spriteCamera.isLowRes)
        {
            currentFont = lowresFont;

            if (anchor != null)
            {
                // Layout uses half the width and vertices are doubled afterward. With lineWidth
                // 200, for example, words wrap at 100 layout pixels and the scaled text still
                // spans up to 200 units.
                meshScale = 2f;
                currentLineWidth /= 2;
            }
        }
        else
        {   
            currentFont = font;
        }

		MeshFilter meshFilter = GetComponent<MeshFilter>();
		if (meshFilter == null)
		{
			meshFilter = this.gameObject.AddComponent<MeshFilter>();
		}
		
		if (currentFont != null)
		{
			// Any existing mesh is passed in and cleared by BuildMesh. The returned mesh is stored
			// so later rebuilds keep refilling it.
			mesh = currentFont.BuildMesh(mesh, text, lineSpacing, currentLineWidth, _horizontalAlignment, _verticalAlignment, _autoLineBreak, _clipLine, _defaultColor, meshScale);
			meshFilter.mesh = mesh;
			renderer.sharedMaterial = currentFont.material;
		}
    }

    /// <summary>
    /// Checks if this BitmapText has an owned mesh
    /// </summary>
    /// <returns></returns>
    public bool Validate()
    {
        // Scans every loaded BitmapText, including ones whose mesh field points at the same Mesh
        // object, for example after a duplicate copied the serialized reference.
        BitmapText[] allInstances = Resources.FindObjectsOfTypeAll(typeof(BitmapText)) as BitmapText[];
        for (int i = 0; i < allInstances.Length; i++)
        {
            if (allInstances[i] == this)
            {
                continue;
            }

            MeshFilter meshFilter = allInstances[i].GetComponent<MeshFilter>();
            if (meshFilter != null && meshFilter.sharedMesh == mesh)
            {
                // Dropping the shared reference makes the next Setup build a separate mesh.
                // Without this, rebuilding one instance would change the other's text too.
                mesh = null;
                return false;
            }
        }

        return true;
    }
	
	public void OnGameViewPresetChanged(int __width, int __height)
	{
        // The object, its transform, renderer, filter and mesh carry DontSave only while Setup
        // runs and go back to None afterward. Both renderer and MeshFilter are used here without
        // null checks, so both must exist.
        hideFlags = HideFlags.DontSave;
		transform.hideFlags = HideFlags.DontSave;
		renderer.hideFlags = HideFlags.DontSave;
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		meshFilter.hideFlags = HideFlags.DontSave;
        if (mesh != null)
        {
            mesh.hideFlags = HideFlags.DontSave;
        }

		Setup();
		
		// Checked again because Setup may have created the mesh; a new mesh gets None here as
		// well.
		if (mesh != null)
		{
			mesh.hideFlags = HideFlags.None;
		}
		meshFilter.hideFlags = HideFlags.None;
		renderer.hideFlags = HideFlags.None;
		transform.hideFlags = HideFlags.None;
        hideFlags = HideFlags.None;
	}

    protected void OnDrawGizmos()
    {
        Gizmos.matrix = transform.localToWorldMatrix;
        Gizmos.color = Color.green;
        // The guide line is drawn only when the line width affects layout, that is, with wrapping
        // or clipping on.
        if (_autoLineBreak || _clipLine)
        {
            float offset = 0;
            switch (_horizontalAlignment)
            {
                case HorizontalAlignment.Left: break;
                // Integer division happens before conversion to float, so a width of 201 gives an
                // offset of -100. This matches the shift AlignLine applies to a full-width line.
                case HorizontalAlignment.Center: offset = -_lineWidth / 2; break;
                case HorizontalAlignment.Right: offset = -_lineWidth; break;
            }

            // Uses the unhalved _lineWidth, so in the scaled low-res case the guide matches the
            // doubled mesh.
            Gizmos.DrawLine(Vector3.right * offset, Vector3.right * (offset + _lineWidth));
        }
    }

}
