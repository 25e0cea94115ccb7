/*
 * String-driven entry points for the solver. Each one parses level JSON and stores it under id 999
 * in the active collection. It then either opens that level as a scene, solves it once, solves it
 * several times across frames, or opens it with an interactive solver input. lastScene holds the
 * scene delivered by the last open, and serializeTable reads it, so a level must have been opened
 * first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//Сюда, только Api действия через строчки (не путать с netApi)
//Первичная инициализация приложения
public class SolverApi
{
    static LevelScene lastScene = null;

    private static LevelScene.Params getLevelTask(string code)
    {
	    var json = new JSONObject(code);
	    var col = LevelManager.Instance.activeCollection;
	    // Every call overwrites the level stored under id 999, so only the latest JSON is kept
	    // there.
	    col.setLevelJSON(999, json);
	    var level = new LevelInfo(col, 999);
	    var result = new LevelScene.Params();
	    result.level = level;
	    result.noTaskPopUp = true;
	    // The level's background is added to the collection's resources before the scene opens.
	    col.levelResources.addFile(level.background);
	    return result;
    }

    private static void openLevelScene(LevelScene.Params args)
    {
        LevelScene.openSceneSync(args, delegate (LevelScene scene) {lastScene = scene; });
    }

    public static string serializeTable()
    {
        return lastScene.manager.serializeTable(); 
    }

    public static void openLevel(string code)
    {
        var args = getLevelTask(code);

        openLevelScene(args);
    }
    
    public static SolverLevelResult solveLevel(string code)
    {
        var args = getLevelTask(code);
        
        var solver = new ConsoleSolver(args.level);
        
        return solver.solveOnce();
    }
    
    /// <summary>
    /// Runs one solve per frame, yielding after each so a large batch is spread over frames. The
    /// callback is invoked once with all results, and gets an empty list when times is 0 or less.
    /// </summary>
    private static IEnumerator solverLevelMultipleAsync(string code, int times, CallbackSolverList callback)
    {
        var args = getLevelTask(code);
        
        var result = new List<SolverLevelResult>();
        
        for (int i = 0; i < times; i ++)
        {
            // A new ConsoleSolver per run resets the level's move limit to 100 again.
            var solver = new ConsoleSolver(args.level);
            result.Add(solver.solveOnce());
            yield return 0;
        }
        
        callback(result);
    }
    
    public static void solverLevelMultiple(string code, int times, CallbackSolverList callback)
    {
        EachSecond.Instance.StartCoroutine(solverLevelMultipleAsync(code, times, callback));
    }

    public static void showSolver(string code)
    {
        var args = getLevelTask(code);
        
        // The interactive input replaces the scene's normal input, so the solver makes moves in
        // view.
        args.customInput = ConsoleSolver.getInteractiveInput();

        openLevelScene(args);
    }
    
    public static void unlockAllCollections()
    {
        var player = Api.Instance.currentPlayer;
        for (int i = 0; i < 1000; i++)
            player.level.Add(1000);
    }
    
    public static void openCollection()
    {
        LevelManager.Instance.openActiveCollection();
    }
    
    public static void init()
    {
        SolverWebGLBridge.init();
    }

}
