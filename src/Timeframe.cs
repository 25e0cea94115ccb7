/// <summary>
/// A span of animation time in milliseconds, from start to end.
/// </summary>
public class Timeframe
{
	public int start;
	public int end;

	public Timeframe(int start, int end)
	{
		this.start = start;
		this.end = end;
	}

	public int duration
	{
		get { return end - start; }
	}
}
