using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks a move by scoring all available moves and choosing randomly among the better ones.
/// </summary>
public class SolverAlgorithm
{
	private readonly MoveScoreCalculator fn;
	
	List<GameMove> moves;
	ShuffleMatch3Core manager;
	readonly float solver_quality;
	
	/// <summary>
	/// Algoritm for choosing the best move for solver function
	/// </summary>
	/// <param name="calculator">Решает насколько данный ход хорошее</param>
	public SolverAlgorithm(MoveScoreCalculator calculator, float solver_quality)
	{
		fn = calculator;
		this.solver_quality = solver_quality;
	}
	
	public delegate void Callback(GameMove move);
	
	void calculateMovesScore()
	{
		List<GameMove> newMoves = new List<GameMove>();
		
		for (int i = 0; i < moves.Count; i ++)
		{
			// Moves the statistics mark as an immediate loss are dropped from the candidates.
			var stats = manager.solver.getMoveStatistics(moves[i]);
		
			if (stats.forceLose)
				continue;
			
			moves[i].scoreFloat = fn(stats);
			
			newMoves.Add(moves[i]);
		}
		
		moves = newMoves;
	}

	/// <summary>
	/// Gets the next move to make in a game.
	/// </summary>
	/// <returns>
	/// Returns GameMove if such exists, if there are no more available - null
	/// </returns>
	public GameMove getNextMove(ShuffleMatch3Core newManager)
	{
		moves = new List<GameMove>(newManager.findMoves.moves);
		manager = newManager;
		
		// A single available move is returned without scoring, even if it would force a loss.
		if (moves.Count == 1)
			return moves[0];
		
		calculateMovesScore();
		
		if (moves.Count == 0)
			return null;
				
		//Ищем лучший score
		moves.Sort((x,y) => (int)((x.scoreFloat-y.scoreFloat)*100000));
		
		//Достаём наименьший и наибольший score
		
		var first = moves[0];
		var last = moves[moves.Count - 1];
		
		// All moves score the same, so any one is picked at random.
		if (first.scoreFloat == last.scoreFloat)
		{
			return URandom.getArrayRandomElement(moves);
		}

		List<GameMove> newMoves = new List<GameMove>();
		foreach(var move in moves)
		{
			// Every move tied with the lowest score is excluded.
			if (move.scoreFloat == first.scoreFloat)
				continue;
			
			newMoves.Add(move);
		}

		// Example: 10 remaining moves with quality 0.5 keeps the top 5; fewer than 2 is raised to
		// 2, or all if fewer exist.
		var selectBestMovesCount = Mathf.FloorToInt((1 - solver_quality) * newMoves.Count);
		
		if (selectBestMovesCount < 2)
			selectBestMovesCount = Math.Min(2, newMoves.Count);
			
		newMoves = newMoves.GetRange(newMoves.Count - selectBestMovesCount, selectBestMovesCount);

		var best_move = URandom.getArrayRandomElement(newMoves);
			
		// Forces a collection after each move, since batch runs create many statistics objects per
		// turn.
		GC.Collect();
		
		return best_move;
	}
}
