/// <summary>
/// Turns the hero to face the player; the walker finishes the turn over the next frames.
/// </summary>
public class HeroAction_RotateToCamera : HeroAction
{
	protected override void onStart()
	{
		hero.walkContorller.rotateToFaceCamera();
		finish(true);
	}
}
