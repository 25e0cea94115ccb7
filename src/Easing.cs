using UnityEngine;

/// <summary>
/// Easing curves from 0 to 1 over time 0..1, for tweens. Each is a cubic given by the slopes at its
/// two ends, so the curves match the usual formulas exactly: EaseIn is t², EaseOut 1 - (1 - t)²,
/// EaseInOut the smoothstep 3t² - 2t³, and the Back curves overshoot by the standard 1.70158.
/// </summary>
public static class Easing
{
	/// <summary>
	/// End slope of the back curves: 3 * 2.70158 - 2 * 1.70158.
	/// </summary>
	private const float Back_Slope = 4.70158f;

	public static readonly AnimationCurve EaseIn = createSimpleCurve(0f, 2f);
	public static readonly AnimationCurve EaseOut = createSimpleCurve(2f, 0f);
	public static readonly AnimationCurve EaseInOut = createSimpleCurve(0f, 0f);
	public static readonly AnimationCurve EaseInBack = createSimpleCurve(0f, Back_Slope);
	public static readonly AnimationCurve EaseOutBack = createSimpleCurve(Back_Slope, 0f);

	/// <summary>
	/// A curve from (0, 0) to (1, 1) with the given slope at the start and at the end. For example,
	/// a large start slope and 0 at the end starts fast and settles gently.
	/// </summary>
	public static AnimationCurve createSimpleCurve(float startSlope, float endSlope)
	{
		return new AnimationCurve(new Keyframe(0f, 0f, 0f, startSlope), new Keyframe(1f, 1f, endSlope, 0f));
	}
}
