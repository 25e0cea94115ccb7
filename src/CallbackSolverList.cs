/*
 * Callback handed the results of solver runs, one per level.
 */
using System.Collections.Generic;

public delegate void CallbackSolverList(List<SolverLevelResult> results);
