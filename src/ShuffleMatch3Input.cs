/// <summary>
/// Base of the inputs that play a match-3 game: it is given the game and the board view when
/// Algorithm.setUserInput installs it.
/// </summary>
public class ShuffleMatch3Input : UserInput
{
	protected ShuffleMatch3Core gameManager;

	public virtual void setGameManager(ShuffleMatch3Core newManager)
	{
		gameManager = newManager;
	}

	public virtual void init(AnimationInterface newAnimation)
	{
	}
}
