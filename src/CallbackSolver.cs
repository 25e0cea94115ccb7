/// <summary>
/// Callback handed the result of one solver run on a level.
/// </summary>
public delegate void CallbackSolver(SolverLevelResult result);
