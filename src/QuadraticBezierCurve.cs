using UnityEngine;

/// <summary>
/// A quadratic Bezier curve through a fixed control point: getNextPoint gives the point at the
/// part t (0..1) of the way from a start to an end point,
/// B(t) = (1 - t)^2 * start + 2 * (1 - t) * t * control + t^2 * end.
/// </summary>
public class QuadraticBezierCurve
{
	readonly Vector2 control;

	public QuadraticBezierCurve(Vector2 controlPoint)
	{
		control = controlPoint;
	}

	public Vector2 getNextPoint(Vector2 start, Vector2 end, float t)
	{
		float u = 1f - t;
		return start * (u * u) + control * (2f * u * t) + end * (t * t);
	}
}
