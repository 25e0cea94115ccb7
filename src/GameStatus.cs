/// <summary>
/// The state of a level in play: moves left, score and what is left of the aims.
/// </summary>
public class GameStatus
{
	public int moves;
	public int score;
	public LevelTasks aims;

	[System.NonSerialized]
	public SignalVoid signalMovesChanged = new SignalVoid();
	[System.NonSerialized]
	public SignalVoid signalScoreChanged = new SignalVoid();

	public GameStatus(int moves, LevelTasks aims)
	{
		this.moves = moves;
		this.aims = aims;
	}

	public bool isAimsCompleted()
	{
		return aims.isCompleted();
	}

	public void subtractMoves(int count)
	{
		moves -= count;
		if (moves < 0)
			moves = 0;
		signalMovesChanged.Invoke();
	}

	public void addMoves(int count)
	{
		moves += count;
		signalMovesChanged.Invoke();
	}

	public void setScoreToCalculatedScore(int calculatedScore)
	{
		if (score == calculatedScore)
			return;
		score = calculatedScore;
		signalScoreChanged.Invoke();
	}

	/// <summary>
	/// The unfinished aims together: the first one's kind with the sum of what is left of all.
	/// </summary>
	public AimPart getTotalAimLeft()
	{
		AimPart total = null;
		foreach (AimPart part in aims.aimParts)
		{
			if (part.remaining <= 0)
				continue;
			if (total == null)
				total = part.clone();
			else
				total.remaining += part.remaining;
		}
		if (total == null)
		{
			AimPart first = aims.getGeneralAimInfo();
			total = first != null ? first.clone() : new AimPart();
		}
		return total;
	}

	/// <summary>
	/// A copy without listeners, for trying a move out.
	/// </summary>
	public GameStatus clone()
	{
		GameStatus copy = new GameStatus(moves, aims.clone());
		copy.score = score;
		return copy;
	}
}
