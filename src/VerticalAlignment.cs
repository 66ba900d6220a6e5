/// <summary>
/// Vertical alignment of a text block.
/// </summary>
public enum VerticalAlignment
{
	Top,
	Center,
	Bottom
}
