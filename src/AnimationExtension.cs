/// <summary>
/// Base of the pieces a feature adds to the board animation (BasicAnimationExtension).
/// </summary>
public class AnimationExtension
{
}
