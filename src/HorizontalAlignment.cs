/// <summary>
/// Horizontal alignment of text lines.
/// </summary>
public enum HorizontalAlignment
{
	Left,
	Center,
	Right
}
