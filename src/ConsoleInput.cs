/// <summary>
/// Plays a level with a SolverAlgorithm instead of touches, and reports how many moves it took and
/// the resulting score. Call resetInput first, then setGameManager and init to subscribe. In
/// non-interactive mode startTrackingTouch plays every move in one synchronous loop. In interactive
/// mode each finished animation counts a move and schedules the next after 1.5 seconds. Either way
/// the run stops at 100 counted moves, on a win or loss signal, or when no move can be made, and
/// endGame passes a SolverLevelResult to the callback.
/// </summary>
public class ConsoleInput : ShuffleMatch3Input
{
	SolverAlgorithm solver;
	bool interactive;
	CallbackSolver endGameCallback;
	int moves_made = 0;
	bool ended = false;
	bool started = false;
	ShuffleMatch3Core manager;
	
	public void resetInput(SolverAlgorithm newSolver, bool isInteractive, CallbackSolver newEndGameCallback)
	{
		solver = newSolver;
		interactive = isInteractive;
		endGameCallback = newEndGameCallback;
		moves_made = 0;
		ended = false;
		started = false;
	}

	public override void setGameManager (ShuffleMatch3Core newManager)
	{
		manager = newManager;
		
		newManager.signalLoseNoMoves.AddListener(onLose);
		newManager.signalLose.AddListener(onLose);
		newManager.signalWin.AddListener(onWin);
	}

	public override void init (AnimationInterface newAnimation)
	{
		newAnimation.signalAnimationFinished.AddListener(onEndOfSwipe);
	}
	
	/// <summary>
	/// A loss reports a fixed 200 moves rather than the count reached, which puts it above the
	/// 100-move cap.
	/// </summary>
	void onLose()
	{
		moves_made = 200;
		endGame();
	}
	
	void onWin()
	{
		// The win is signalled inside the winning swipe, before this input counts it; the core has counted it.
		moves_made = manager.gameRunner.movesMade;
		endGame();
	}
	
	void onEndOfSwipe()
	{
		if (!interactive)
			return;
		
		// The first finished animation only starts the solver and is not counted as a move.
		if (!started)
		{
			startTrackingTouch();
			return;
		}
		
		if (ended)
			return;
		
		moves_made ++;
		
		if (moves_made >= 100)
			endGame();
		else
			nextMoveInteractive();
	}
	
	void startMoves()
	{
		// nextMove returns false only after endGame has already run, or when the game has ended,
		// so leaving this loop always means a result was delivered.
		while (nextMove() && !ended)
		{
			moves_made++;
			
			if (moves_made >= 100)
			{
				endGame();
				return;
			}
		}
	}
	
	public void startCalculations()
	{
		if (!started)
		{
			startTrackingTouch();
			return;
		}
	}

	void nextMoveInteractive()
	{
		// The return value of nextMove is ignored here: in interactive mode the next step is
		// driven only by the following animation-finished signal.
		EachSecond.waitSeconds(1.5f, 
		                       delegate{
						nextMove();
					});
	}
	
	bool nextMove()
	{
		if (ended)
			return false;
		
		if (solver != null)
		{
			var move = solver.getNextMove(manager);
			// The solver gives null when every available move was filtered out, and that is
			// treated as a loss.
			if (move == null)
			{
				onLose();
                return false;
			}
			else
			{
				var moved = manager.swipe.swipe(move.swipe, move.to);
				// A swipe that the core refuses ends the game without counting a move.
				if (!moved)
				{
					endGame();
					return false;
				}
				else
					return true;
			}
		}
		else
		{
			endGame();
			return false;
		}
		
	}

	public override void startTrackingTouch ()
	{
		started = true;
		if (interactive)
			nextMoveInteractive();
		else
			startMoves();
	}
	
	void endGame()
	{
		ended = true;
		var result = new SolverLevelResult();
		result.moves = moves_made;
		// The score comes from the core's game status, not from the animation's accumulated solver
		// score.
		result.score = manager.game_status.score;
		
		endGameCallback(result);
	}
}
