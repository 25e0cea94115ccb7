/// <summary>
/// Animation that plays nothing: startAnimation calls the end callback at once, and each
/// addScoreSolver difference adds into score until collectScore zeroes it.
/// </summary>
public class ConsoleAnimation : AnimationInterface
{
	public int score = 0;
	private CallbackVoid on_end = null;
	
	public void collectScore()
	{
		score = 0;
	}
	
	public override void setAnimationEndCallback (CallbackVoid callback)
	{
		on_end = callback;
	}
	
	public override void startAnimation ()
	{
		on_end();
	}
	
	public override void addScoreSolver(int scoreDiff)
	{
		score += scoreDiff;
	}
}
