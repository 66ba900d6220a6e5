/// <summary>
/// A pair of whole numbers, used for swipe and bounce directions (-1, 0 or 1 on each axis).
/// </summary>
public struct Vector2I
{
	public int x;
	public int y;
	
	public Vector2I(int __x, int __y)
	{
		x = __x;
		y = __y;
	}
}
