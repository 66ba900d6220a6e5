/// <summary>
/// Serialized mesh data of a sprite.
/// </summary>
[System.Serializable]
public class MeshData
{
}
