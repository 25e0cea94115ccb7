/*
 * init does nothing; SolverApi.init just calls it.
 */
using UnityEngine;

public class SolverWebGLBridge
{
    public static void init()
    { }
}
