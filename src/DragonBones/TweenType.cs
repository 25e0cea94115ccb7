/*
 * Tween kinds from None and Line through Curve to the three quadratic easings.
 */
namespace DragonBones
{
    public enum TweenType
    {
        None = 0,
        Line = 1,
        Curve = 2,
        QuadIn = 3,
        QuadOut = 4,
        QuadInOut = 5
    }
}
