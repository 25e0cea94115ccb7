/// <summary>
/// A point that may be absent (null) where a plain point is required to exist.
/// </summary>
public class PointPtr : Point
{
	public PointPtr(Point point) : base(point.x, point.y)
	{
	}
}
