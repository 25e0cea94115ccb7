/// <summary>
/// A width and a height in whole units (board cells or pixels).
/// </summary>
public class Size
{
	public int width;
	public int height;

	public Size(int width, int height)
	{
		this.width = width;
		this.height = height;
	}
}
