/*
 * Holds a sprite sheet's packing settings and per-sprite records as a Unity asset, and lazily
 * builds an opaque and a translucent material that both show the sheet. Which texture goes in
 * depends on PlayerInfo.playerType: if that type's bit is set in lowResPlayers, it is loaded from
 * lowResSheetPath through Resources, otherwise from sheetPath. A material not yet built picks up
 * the current choice on first access. UpdateMaterials reloads the texture into materials already
 * built, so call it after the player type changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpriteSet : ScriptableObject
{
    /// <summary>
    /// lowResPlayers is a bit mask indexed by PlayerType, e.g. iPhone (3) and Android (5) set give
    /// 8 | 32 = 40.
    /// </summary>
    public int
        shapeHint,
        lowResPlayers;
    public Texture2D spriteSheet;
    public Shader translucentShader, opaqueShader;
    private Material      _translucentMaterial, _opaqueMaterial;
    public  int padding           = 4;
    public  int maxSize           = 1024;
    public  bool shrinkWrapInput  = true;
    public  int shrinkWrapInterval = 1;
    public  float scale           = 1;
    public  int sheetWidth        = 1024;
    public  int sheetHeight       = 1024;
    public  string lowResSheetPath = string.Empty;
    public  string sheetPath      = string.Empty;
    public  List<Sprite> sprites  = new List<Sprite>();

    public Material translucentMaterial
    {
        get {
            if (_translucentMaterial == null) {
                _translucentMaterial = new Material(translucentShader);
                // Only in the editor outside play mode is the material kept out of the hierarchy
                // and out of saved data.
                if (Application.isEditor && !Application.isPlaying)
                    _translucentMaterial.hideFlags = HideFlags.HideAndDontSave;
                UpdateMaterialTexture(_translucentMaterial);
            }
            return _translucentMaterial;
        }
    }

    public Material opaqueMaterial
    {
        get {
            if (_opaqueMaterial == null) {
                _opaqueMaterial = new Material(opaqueShader);
                if (Application.isEditor && !Application.isPlaying)
                    _opaqueMaterial.hideFlags = HideFlags.HideAndDontSave;
                UpdateMaterialTexture(_opaqueMaterial);
            }
            return _opaqueMaterial;
        }
    }

    void UpdateMaterialTexture(Material __mat)
    {
        // E.g. playerType iPhone (3) tests 1 << 3 = 8; with lowResPlayers = 40 the result is 8, so
        // the low-res sheet is used.
        if ((lowResPlayers & (1 << (int)PlayerInfo.playerType)) != 0) {
            __mat.mainTexture = Resources.Load(lowResSheetPath, typeof(Texture2D)) as Texture2D;
            // The name records which sheet was loaded.
            __mat.name        = "LOWRES";
        }
        else {
            __mat.mainTexture = Resources.Load(sheetPath, typeof(Texture2D)) as Texture2D;
            __mat.name        = "FULLRES";
        }
    }

    public void UpdateMaterials()
    {
        // Null checks keep this from creating materials; only existing ones are refreshed.
        if (_opaqueMaterial != null)
            UpdateMaterialTexture(_opaqueMaterial);
        if (_translucentMaterial != null)
            UpdateMaterialTexture(_translucentMaterial);
    }

    public bool isLowResMode
    {
        // Same mask test as UpdateMaterialTexture, so it agrees with the texture materials get.
        get { return (lowResPlayers & (1 << (int)PlayerInfo.playerType)) != 0;}
    }

    public Sprite FindByGUID(string __guid)
    {
        // Returns the first sprite whose guid matches, or null if none does.
        return sprites.Find((Sprite spr) => { return spr.guid == __guid; });
    }

    public Sprite FindByID(string __id)
    {
        // Linear scan; the first sprite with a matching id wins, and null is returned if none
        // match.
        for (int i = 0; i < sprites.Count; i++) {
            if (sprites[i].id == __id)
                return sprites[i];
        }
        return null;
    }

    [System.Serializable]
    public class Sprite
    {
        public Rect source;
        public string id              = string.Empty;
        public string guid;
        public float scale            = 1;
        public Vector2 sourcePixelSize;
        public Vector2 pixelSize;
        public Vector2 padding;
        public MeshData opaqueMeshData;
        public MeshData translucentMeshData;
        public Mesh opaqueMesh;
        public Mesh translucentMesh;
    }
}
