/*
 * Keeps a MeshRenderer's shared material set to its SpriteSet's translucent material: on Awake,
 * whenever a different non-null set is assigned, and when the game view preset changes, after the
 * set has reloaded its textures for the current player type.
 */
using UnityEngine;

[ExcludeFromHandlerList]
[RequireComponent(typeof(MeshRenderer))]
public class SpriteSetMaterial : MonoBehaviour
{
    [SerializeField]
    private SpriteSet _spriteSet = null;

    public SpriteSet spriteSet
    {
        get { return _spriteSet; }
        set {
            // Assigning null or the same set does nothing, so the set can't be cleared through
            // this property.
            if (value != null && value != _spriteSet) {
                _spriteSet = value;
                UpdateRenderer();
            }
        }
    }

    public void UpdateRenderer()
    {
        if (spriteSet != null) {
            renderer.hideFlags    = HideFlags.DontSave;
            renderer.sharedMaterial = spriteSet.translucentMaterial;
            renderer.hideFlags    = HideFlags.None;
        }
    }

    public void OnGameViewPresetChanged(int __width, int __height)
    {
        if (spriteSet != null)
            spriteSet.UpdateMaterials();
        // Runs even with no set, in which case it leaves the renderer untouched.
        UpdateRenderer();
    }

    protected void Awake()
    {
        UpdateRenderer();
    }
}
