/*
 * Runs one automated, animation-free playthrough of a level. solveOnce creates the game, attaches
 * a ConsoleAnimation and a non-interactive ConsoleInput, and starts both the game and the input.
 * It then reads the result that the input's end callback stored during that same call.
 * getInteractiveInput builds an input that plays visibly instead, for a scene opened elsewhere.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConsoleSolver
{
	static GameObject obj = new GameObject();
	
	#region innerClass
	const float SolverQuality = 0.5f;
	
	readonly LevelInfo level;
	#endregion
	
	public ConsoleSolver (LevelInfo level)
	{
		this.level = level;
		// This changes the shared LevelInfo itself, setting its move limit to match the input's
		// 100-move cap.
		level.moves = 100;
	}
	
	public static ConsoleInput getInteractiveInput()
	{
		var input = NGUITools.AddMissingComponent<ConsoleInput>(EachSecond.Instance.gameObject);
		var solver = new SolverAlgorithm(GenericSolverFunction.getMoveScore, SolverQuality);
		input.resetInput(solver, true, delegate {});
		
		return input;
	}
	
	public SolverLevelResult solveOnce()
	{
		var solvingGame = ShuffleMatch3Core.createGame(level, new List<Booster>());
		// AddMissingComponent reuses the component already on the static obj, so the same
		// animation serves every run; collectScore clears the previous run's score.
		var animation1 = NGUITools.AddMissingComponent<ConsoleAnimation>(obj);
		animation1.collectScore();
		var input1 = NGUITools.AddMissingComponent<ConsoleInput>(EachSecond.Instance.gameObject);
		
		solvingGame.gameRunner.setAnimation(animation1);
		
		bool finished = false;
		var solver = new SolverAlgorithm(GenericSolverFunction.getMoveScore, SolverQuality);
		SolverLevelResult _result = null;
		
		// The finished flag keeps only the first result if the callback fires again.
		input1.resetInput(solver, false, delegate (SolverLevelResult result) 
		                  {
			if (finished)
				return;

			finished = true;
			_result = result;
		});
		solvingGame.algorithm.setUserInput(input1);
				
		solvingGame.startGame();
		solvingGame.gameRunner.startGame();
		
		input1.startCalculations();
		
		// _result is already set here because the non-interactive run completes inside
		// startCalculations. Its score is replaced by the animation's summed solver score
		// differences.
		_result.score = animation1.score; 
		
		Debug.LogWarning(_result.toJSON().ToString());
		
		return _result;
	}
	
	
}
