/// <summary>
/// Turns the solver's statistics for a move into one float score.
/// </summary>
public delegate float MoveScoreCalculator(SolverMoveStatistics stats);
