/// <summary>
/// The turn loop. A turn (a swipe, a booster) is calculated at once and then animated; when both
/// the calculation and its animation are over, the turn ends: the score is brought up to date,
/// the end of the level is checked (aims met: win; no moves left: lose; no possible move: lose
/// with no moves) and the animation's signalAnimationFinished is raised.
/// </summary>
public class Core_GameRunner
{
	public enum State
	{
		NotStarted,
		Playing,
		Won,
		Lost
	}

	ShuffleMatch3Core core;

	public State state = State.NotStarted;
	public bool calculationActive;
	public int movesMade;
	bool bonusRunning;

	public void init(ShuffleMatch3Core newCore)
	{
		core = newCore;
		core.algorithm.onAnimationFinished = onAnimationEnd;
	}

	public bool isWaitingForInput
	{
		get { return state == State.Playing && !calculationActive && !core.algorithm.animationRunning; }
	}

	public void setAnimation(AnimationInterface animation)
	{
		Algorithm algorithm = core.algorithm;
		algorithm.animation = animation;
		animation.setTable(algorithm.table, core.level_info);
		animation.setGameStatus(core.game_status);
		animation.setAnimationEndCallback(algorithm.animationEnded);
		animation.registerExtensions(algorithm.animationExtensions);
		animation.init();
	}

	/// <summary>
	/// Shows the board (every fruit appears) and lets play begin.
	/// </summary>
	public void startGame()
	{
		state = State.Playing;
		core.algorithm.table.forEach(delegate(Cell cell, Point p) {
			if (cell.fruit != null)
				core.algorithm.taskPlanner.addTask(StateChange.create(CoreStates.Appear, p, 300, 0, cell.fruit.ID, cell.fruit));
		});
		core.findMoves.findPossibleMoves();
		core.algorithm.startAnimation();
	}

	public void startAnimationCalculation()
	{
		calculationActive = true;
	}

	/// <summary>
	/// The calculation of a turn is over; the turn ends now or when its animation has played.
	/// </summary>
	public void finishCalculation()
	{
		calculationActive = false;
		if (!core.algorithm.animationRunning)
			onTurnFinished();
	}

	void onAnimationEnd()
	{
		if (bonusRunning)
		{
			bonusRunning = false;
			calculationActive = false;
			updateScore();
			core.signalBonusScoreAdded.Invoke();
			return;
		}
		if (!calculationActive)
			onTurnFinished();
	}

	void onTurnFinished()
	{
		updateScore();
		checkGameEnd();
		if (core.algorithm.animation != null)
			core.algorithm.animation.signalAnimationFinished.Invoke();
	}

	void updateScore()
	{
		core.game_status.setScoreToCalculatedScore(core.calculateDetonation.calculatedScore);
	}

	void checkGameEnd()
	{
		if (state != State.Playing || core.simulating)
			return;
		if (core.game_status.isAimsCompleted())
		{
			state = State.Won;
			core.signalWin.Invoke();
		}
		else if (core.game_status.moves <= 0)
		{
			state = State.Lost;
			core.signalLose.Invoke();
		}
		else if (core.findMoves.moves.Count == 0)
		{
			state = State.Lost;
			core.signalLoseNoMoves.Invoke();
		}
	}

	public void useMove()
	{
		movesMade++;
		core.game_status.subtractMoves(1);
	}

	public void onUserAction()
	{
		if (core.algorithm.animation != null && !core.simulating)
			core.algorithm.animation.setHintInfo(core.findMoves.getHint());
	}

	/// <summary>
	/// Extra moves (bought after a loss): play goes on. With no possible move the board is
	/// shuffled first.
	/// </summary>
	public void addAdditionalMoves(int count)
	{
		core.game_status.addMoves(count);
		if (state == State.Lost)
		{
			if (core.findMoves.moves.Count == 0)
				core.boosters.shuffleBoard();
			state = State.Playing;
		}
	}

	/// <summary>
	/// After a win, the moves left turn into striped pieces that go off for bonus score;
	/// signalBonusScoreAdded follows when they have played.
	/// </summary>
	public void addBonusScore()
	{
		bonusRunning = true;
		core.detonation.addBonusScore();
	}
}
