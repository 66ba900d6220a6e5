/*
 * Builds a 16-vertex, nine-quad mesh from one sprite of a SpriteSet, found through the sibling
 * SpriteSetMaterial, so that the borders keep their pixel size while the center stretches to a set
 * width and height. Each property setter stores a changed value and calls Setup. Setup makes sure
 * the cached mesh is not shared with another SplitImage, builds the triangle topology when there
 * is no mesh or a clear is requested, and then calls UpdateMesh. UpdateMesh fills in vertex
 * positions and UVs and shifts every vertex by the alignment offset. Color changes skip Setup and
 * rewrite only the vertex color array.
 */
using UnityEngine;
using System;

/// <summary>
/// Single image that dynamically splits itself into 9 parts.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(SpriteSetMaterial))]
[RequireComponent(typeof(MeshRenderer))]
[ExcludeFromHandlerList]
public class SplitImage : MonoBehaviour
{
    /// <summary>
    /// Horizontal alignment types
    /// </summary>
    public enum HorizontalAlignment
    {
        /// <summary>
        /// Left.
        /// </summary>
        Left,
        
        /// <summary>
        /// Center.
        /// </summary>
        Center,
        
        /// <summary>
        /// Right.
        /// </summary>
        Right
    }
    
    /// <summary>
    /// Vertical alignment types.
    /// </summary>
    public enum VerticalAlignment
    {
        /// <summary>
        /// Bottom
        /// </summary>
        Bottom,
        
        /// <summary>
        /// Center.
        /// </summary>
        Center,
        
        /// <summary>
        /// Top.
        /// </summary>
        Top
    }
    
    [SerializeField] private VerticalAlignment   _verticalAlignment;
    [SerializeField] private HorizontalAlignment _horizontalAlignment;
    [SerializeField] private bool                _alignCenterAreaOnly;
    /// <summary>
    /// Key passed to SpriteSet.FindByGUID; when it is null or empty, UpdateMesh leaves the geometry
    /// untouched.
    /// </summary>
    [SerializeField] private string              _guid;
    [SerializeField] private Color               _color = Color.white;
    /// <summary>
    /// When true, _width and _height size the center cell only. When false, they are the total
    /// size, and the border sizes are subtracted to get the center.
    /// </summary>
    [SerializeField] private bool                _defineInnerArea = true;
    [SerializeField] private int                 _width = 100;
    [SerializeField] private int                 _height = 50;
    /// <summary>
    /// Pixel size of the left (x) and bottom (y) borders, measured from the sprite's min corner; it
    /// is used both for geometry and for UV insets.
    /// </summary>
    [SerializeField] private Vector2             _offsetMin = new Vector2(10f, 20f);
    /// <summary>
    /// Pixel position of the inner rectangle's max corner within the sprite; the right and top
    /// border sizes are sprite.pixelSize minus this value.
    /// </summary>
    [SerializeField] private Vector2             _offsetMax = new Vector2(280f, 70f);
    /// <summary>
    /// The vertex, UV and color arrays are each a 4x4 grid indexed as column + 4 * row, where row 0
    /// holds the smallest y.
    /// </summary>
    [SerializeField] private Vector3[] _vertices;
    [SerializeField] private Vector2[] _uvs;
    [SerializeField] private Color[] _colors;
    /// <summary>
    /// Serialized, so a copied object can end up holding the same Mesh as another SplitImage;
    /// Validate detects this and drops the reference.
    /// </summary>
    [SerializeField] private Mesh _mesh;

    
    
            
    /// <summary>
    /// Returns SpriteSet instance.
    /// </summary>
    public SpriteSet spriteSet
    {
        get
        {
            // Looked up on every access, and UpdateMesh reads it several times; with no
            // SpriteSetMaterial this returns null and UpdateMesh does nothing.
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
            // Per-channel tolerance of 0.01: a smaller change, such as alpha going from 1.0 to
            // 0.995, is ignored entirely and _color keeps its old value.
            if (Mathf.Abs(_color.r - value.r) > 0.01f || Mathf.Abs(_color.g - value.g) > 0.01f ||
                Mathf.Abs(_color.b - value.b) > 0.01f || Mathf.Abs(_color.a - value.a) > 0.01f)     
            {
                _color = value;
                // If the mesh exists, we regenerate the color array for better performance
                if (_mesh != null)
                {
                    // The array length must equal the mesh's 16 vertices, so it is reallocated
                    // only when it is missing or has a different size.
                    if (_colors == null || _colors.Length != 16)
                    {
                        _colors = new Color[16];
                    }
                    for (int i = 0; i < 16; i++)
                    {
                        _colors[i] = _color;
                    }

                    // Only the color channel is pushed to the mesh, so geometry and UVs stay as
                    // UpdateMesh last left them.
                    _mesh.colors = _colors;
                }
            }
        } 
    }

    /// <summary>
    /// Vertical alignment.
    /// </summary>
    public VerticalAlignment verticalAlignment
    {
        get
        {
            return _verticalAlignment;
        }
        set
        {
            // As in the other setters, Setup runs only on an actual change, which recomputes every
            // vertex and UV.
            if (value != _verticalAlignment)
            {
                _verticalAlignment = value;
                Setup();
            }
        }
    }
    
    /// <summary>
    /// Horizontal alignment.
    /// </summary>
    public HorizontalAlignment horizontalAlignment
    {
        get
        {
            return _horizontalAlignment;
        }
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
    /// Image will be aligned by the center region sizes (currently equals the _width & _height).
    /// </summary>
    public bool alignCenterAreaOnly
    {
        get
        {
            return _alignCenterAreaOnly;
        }
        set
        {
            if (_alignCenterAreaOnly != value)
            {
                _alignCenterAreaOnly = value;
                Setup();
            }
        } 
    }
    
    /// <summary>
    /// The GUID.
    /// </summary>
    public string spriteGUID
    {
        get
        {
            return _guid;
        }
        set
        {
            if (value != _guid)
            {
                _guid = value;
                Setup();
            }
        }
    }

    /// <summary>
    /// If true, offsetMin & offsetMax properties defines the area that we are going to inflate with setting width and height values.
    /// </summary>
    public bool defineInnerArea
    {
        get
        {
            return _defineInnerArea;
        }
        set
        {
            if (_defineInnerArea != value)
            {
                _defineInnerArea = value;
                Setup();
            }
        }
    }

    /// <summary>
    /// Width value.
    /// </summary>
    public int width
    {
        get
        {
            return _width;
        }
        set
        {
            if (value != _width)
            {
                _width = value;
                Setup();
            }
        }
    }
    
    /// <summary>
    /// Height value.
    /// </summary>    
    public int height
    {
        get
        {
            return _height;
        }
        set
        {
            if (value != _height)
            {
                _height = value;
                Setup();
            }
        }
    }
    
    /// <summary>
    /// Left top UV.
    /// </summary>
    public Vector2 offsetMin
    {
        get
        {
            return _offsetMin;
        }
        set
        {
            // Changes of 0.001 pixels or less on both axes are dropped without updating the field.
            if (Mathf.Abs(_offsetMin.x - value.x) > 0.001f || Mathf.Abs(_offsetMin.y - value.y) > 0.001f)
            {
                _offsetMin = value;            
                Setup();
            }
        }
    }

    /// <summary>
    /// Right bottom UV.
    /// </summary>
    public Vector2 offsetMax
    {
        get
        {
            return _offsetMax;
        }
        set
        {
            if (Mathf.Abs(_offsetMax.x - value.x) > 0.001f || Mathf.Abs(_offsetMax.y - value.y) > 0.001f)
            {
                _offsetMax = value;
                Setup();
            }
        }
    }
    
    
    /// <summary>
    /// Awake - called when scene loads and class initialized.
    /// </summary>
    protected void Awake()
    {
        Setup();
    }

    /// <summary>
    /// Setup geometry and UV when board/sheet was globally changed.
    /// </summary>
    [SpriteSetUpdateCallback]
    public void Setup()
    {
        Setup(false);
    }

    /// <summary>
    /// Validates mesh.
    /// </summary>
    public bool Validate()
    {
        // FindObjectsOfTypeAll also returns inactive objects, so an image that is not in the
        // active scene still counts as a sharer.
        SplitImage[] images = Resources.FindObjectsOfTypeAll(typeof(SplitImage)) as SplitImage[];
        for (int i = 0; i < images.Length; ++i)
        {
            if (images[i] == this)
                continue;
            
            MeshFilter filter = images[i].GetComponent<MeshFilter>();
            // If another image's filter draws this same Mesh, editing it here would change that
            // image too, so the reference is dropped and Setup allocates a new one.
            if (filter != null && filter.sharedMesh == _mesh)
            {
                _mesh = null;
                return false;
            }
        }
        
        return true;
    }

    /// <summary>
    /// Setup geometry and UV.
    /// </summary>
    /// <param name="__clearMesh">If set to <c>true</c> - clear mesh.</param>
    public void Setup(bool __clearMesh)
    {            
        // The return value is not used; what matters is that _mesh may now be null, which sends
        // the next branch into building a fresh mesh.
        Validate();
        if (_mesh == null || __clearMesh)
        {
            // When a clear is requested, the existing Mesh object is emptied and reused rather
            // than replaced.
            if (_mesh != null)
                _mesh.Clear();
            else
                _mesh = new Mesh();

            // Four x columns (left edge, end of the left border, end of the center, right edge) by
            // four y rows give the corners of the nine cells.
            int vertexCount = 4 * 4;
            _vertices = new Vector3[vertexCount];
            _uvs = new Vector2[vertexCount];
            _colors = new Color[vertexCount];
            for (int i = 0; i < _colors.Length; ++i)
            {
                _colors[i] = _color;
            }

            // Each grid cell (c, r) becomes two triangles over corners c+4r, c+4(r+1), c+1+4(r+1)
            // and back through c+1+4r. For example, the first cell uses 0, 4, 5 and 5, 1, 0.
            int[] indices = new[]
                {
                    0 + 0*4, 0 + 1*4, 1 + 1*4, 1 + 1*4, 1 + 0*4, 0 + 0*4, 
                    1 + 0*4, 1 + 1*4, 2 + 1*4, 2 + 1*4, 2 + 0*4, 1 + 0*4,
                    2 + 0*4, 2 + 1*4, 3 + 1*4, 3 + 1*4, 3 + 0*4, 2 + 0*4,
                    
                    0 + 1*4, 0 + 2*4, 1 + 2*4, 1 + 2*4, 1 + 1*4, 0 + 1*4, 
                    1 + 1*4, 1 + 2*4, 2 + 2*4, 2 + 2*4, 2 + 1*4, 1 + 1*4,
                    2 + 1*4, 2 + 2*4, 3 + 2*4, 3 + 2*4, 3 + 1*4, 2 + 1*4,
                    
                    0 + 2*4, 0 + 3*4, 1 + 3*4, 1 + 3*4, 1 + 2*4, 0 + 2*4, 
                    1 + 2*4, 1 + 3*4, 2 + 3*4, 2 + 3*4, 2 + 2*4, 1 + 2*4,
                    2 + 2*4, 2 + 3*4, 3 + 3*4, 3 + 3*4, 3 + 2*4, 2 + 2*4,
                };
            // Vertices are assigned before triangles because Unity rejects indices that point past
            // the current vertex count; the positions are still all zero at this point and are
            // only filled in by UpdateMesh.
            _mesh.vertices = _vertices;
            _mesh.uv       = _uvs;
            _mesh.colors   = _colors;
            _mesh.triangles = indices;
        }

        // UpdateMesh runs on every Setup, even when the topology was kept, so property changes
        // always reach the geometry.
        UpdateMesh();
        // Reassigned each time because Validate or the branch above may have swapped in a new
        // Mesh.
        GetComponent<MeshFilter>().sharedMesh = _mesh;
    }
    
    /// <summary>
    /// Updates the mesh.
    /// </summary>
    private void UpdateMesh()
    {
        // Without a sprite set or a key, the mesh keeps whatever vertices it had, which are zeros
        // just after a fresh build.
        if (spriteSet != null && !string.IsNullOrEmpty(_guid))
        {
            // Get the sprite from a sheet
            SpriteSet.Sprite sprite = spriteSet.FindByGUID(_guid);
            // Store the interior properties
            Vector2 localOffsetMin = _offsetMin;
            Vector2 localOffsetMax = _offsetMax;
            
            if (sprite == null)
            {
                // Logs the object's path and returns before any array is touched, so the previous
                // geometry stays in place.
                Debug.LogError("---->" + Support.BuildFullName(transform, "/"));
                return;
            }

            // Restore image size from sprite definition
            Vector2 spriteOffsetMax = sprite.pixelSize - localOffsetMax;
            // Example: pixelSize (300, 90), offsetMin (10, 20), offsetMax (280, 70) give right/top
            // borders of (20, 20). With defineInnerArea and a size of 100x50, the center is 100x50
            // and the total size is 130x90. Without it, the center is 70x10 and the total is
            // 100x50. A width smaller than both borders together makes the center negative.
            float centerWidth = defineInnerArea ? _width : _width - (localOffsetMin.x + spriteOffsetMax.x);
            float centerHeight = defineInnerArea ? _height : _height - (localOffsetMin.y + spriteOffsetMax.y);

            // Define center region dimensions with regards to offsets
            Vector2 size = localOffsetMin + new Vector2(centerWidth, centerHeight) + spriteOffsetMax;                    
                
            // With offset element
            float originX = alignCenterAreaOnly ? -_offsetMin.x : 0;
            // With alignCenterAreaOnly, the origin moves back by the left and bottom borders so
            // that the inner rectangle starts at 0, and the extents cover only the center;
            // alignment then positions the center cell rather than the whole image.
            float originY = alignCenterAreaOnly ? -_offsetMin.y : 0;
            float extentX = alignCenterAreaOnly ? centerWidth : size.x;
            float extentY = alignCenterAreaOnly ? centerHeight : size.y;

            // Geometry
            _vertices[0] = new Vector2(originX, originY);
            // Columns sit at origin, +left border, +center width and +total width; rows 4, 8 and
            // 12 repeat this pattern at the bottom border, the top of the center and the full
            // height.
            _vertices[1] = new Vector2(originX + localOffsetMin.x, originY);
            _vertices[2] = new Vector2(originX + localOffsetMin.x + centerWidth, originY);
            _vertices[3] = new Vector2(originX + size.x, originY);
            
            _vertices[4] = new Vector2(originX, originY + localOffsetMin.y);
            _vertices[5] = new Vector2(originX + localOffsetMin.x, originY + localOffsetMin.y);
            _vertices[6] = new Vector2(originX + localOffsetMin.x + centerWidth, originY + localOffsetMin.y);
            _vertices[7] = new Vector2(originX + size.x, originY + localOffsetMin.y);
            
            _vertices[8] = new Vector2(originX, originY + localOffsetMin.y + centerHeight);
            _vertices[9] = new Vector2(originX + localOffsetMin.x, originY + localOffsetMin.y + centerHeight);
            _vertices[10] = new Vector2(originX + localOffsetMin.x + centerWidth, 
                                        originY + localOffsetMin.y + centerHeight);
            _vertices[11] = new Vector2(originX + size.x, originY + localOffsetMin.y + centerHeight);
            
            _vertices[12] = new Vector2(originX, originY + size.y);
            _vertices[13] = new Vector2(originX + localOffsetMin.x, originY + size.y);
            _vertices[14] = new Vector2(originX + localOffsetMin.x + centerWidth, originY + size.y);
            _vertices[15] = new Vector2(originX + size.x, originY + size.y);
            
            // UV
            localOffsetMin.x /= spriteSet.sheetWidth;
            // After this division the offsets are fractions of the sheet (for example, 10 / 1024 ≈
            // 0.0098) in the same units as sprite.source, so they can be added to its corners.
            localOffsetMin.y /= spriteSet.sheetHeight;
            localOffsetMax.x /= spriteSet.sheetWidth;
            localOffsetMax.y /= spriteSet.sheetHeight;                
                
            // The UV columns are fixed by the sprite and its offsets and do not depend on width or
            // height. Only the geometry stretches, so the center texels are scaled while the
            // border texels keep a 1:1 size.
            float xMin = sprite.source.xMin;
            float yMin = sprite.source.yMin;
            float xMax = sprite.source.xMax;
            float yMax = sprite.source.yMax;
            _uvs[0] = new Vector2(xMin, yMin);
            _uvs[1] = new Vector2(xMin + localOffsetMin.x, yMin);
            _uvs[2] = new Vector2(xMin + localOffsetMax.x, yMin);
            _uvs[3] = new Vector2(xMax, yMin);
            
            _uvs[4] = new Vector2(xMin, yMin + localOffsetMin.y);
            _uvs[5] = new Vector2(xMin + localOffsetMin.x, yMin + localOffsetMin.y);
            _uvs[6] = new Vector2(xMin + localOffsetMax.x, yMin + localOffsetMin.y);
            _uvs[7] = new Vector2(xMax, yMin + localOffsetMin.y);
            
            // Row 2 uses offsetMax.y, matching the top of the center cell in vertex row 8.
            _uvs[8] = new Vector2(xMin, yMin + localOffsetMax.y);
            _uvs[9] = new Vector2(xMin + localOffsetMin.x, yMin + localOffsetMax.y);
            _uvs[10] = new Vector2(xMin + localOffsetMax.x, yMin + localOffsetMax.y);
            _uvs[11] = new Vector2(xMax, yMin + localOffsetMax.y);

            _uvs[12] = new Vector2(xMin, yMax);
            _uvs[13] = new Vector2(xMin + localOffsetMin.x, yMax);
            _uvs[14] = new Vector2(xMin + localOffsetMax.x, yMax);
            _uvs[15] = new Vector2(xMax, yMax);
                
            // Recalculate boundings
            float alignOffsetX = 0;
            float alignOffsetY = 0;
            // alignOffsetX and alignOffsetY give the point of the image that ends up at the local
            // origin. Left and Bottom leave it at 0, Center uses half the extent, and Right and
            // Top use the full extent. With extentX 130 and Center, it is 65 before snapping.
            switch (_horizontalAlignment)
            {
                case HorizontalAlignment.Left:
                    alignOffsetX = 0;
                    break;
                
                case HorizontalAlignment.Center:
                    alignOffsetX = extentX / 2;
                    break;
                
                case HorizontalAlignment.Right:
                    alignOffsetX = extentX;
                    break;
            }
            
            switch (_verticalAlignment)
            {
                case VerticalAlignment.Top:
                    alignOffsetY = extentY;
                    break;
                
                case VerticalAlignment.Center:
                    alignOffsetY = extentY / 2;
                    break;
                
                case VerticalAlignment.Bottom:
                    alignOffsetY = 0;
                    break;
            }

            alignOffsetX = Support.Snap(alignOffsetX, 2.0f);
            alignOffsetY = Support.Snap(alignOffsetY, 2.0f);
            
            // Alignment
            for (int i = 0; i < _vertices.Length; ++i)
            {
                // Every vertex moves by the same amount. With Center alignment and an extentX of
                // 130, the left edge lands at about -65. With alignCenterAreaOnly and a left
                // border of 10, the inner left edge is the point that is aligned.
                _vertices[i] -= new Vector3(alignOffsetX, alignOffsetY, 0);
            }

            _mesh.vertices = _vertices;
            _mesh.uv       = _uvs;
            // Bounds are recalculated because the vertices moved; colors are not touched in this
            // method.
            _mesh.RecalculateBounds();            
        }            
    }

    /// <summary>
    /// GameView preset changed.
    /// </summary>
    /// <param name="__width">Width.</param>
    /// <param name="__height">Height.</param>
    private void OnGameViewPresetChanged(int __width, int __height)
    {
        // The flags are set only while Setup runs and are then forced back to None, which
        // overwrites any hideFlags these objects had before.
        hideFlags = HideFlags.DontSaveInEditor;
        if (_mesh != null)
            _mesh.hideFlags = HideFlags.DontSaveInEditor;
        
        MeshFilter mf = GetComponent<MeshFilter>();
        mf.hideFlags = HideFlags.DontSaveInEditor;
        Setup();
        // Reset only after Setup has finished, so the mesh assignment made during the rebuild
        // happens while the flag is in effect.
        mf.hideFlags = HideFlags.None;
        
        if (_mesh != null)
            _mesh.hideFlags = HideFlags.None;
        hideFlags = HideFlags.None;
    }
}
