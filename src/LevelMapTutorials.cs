/*
 * Keeps two tutorial registries, each entry pairing a check on a level id with a starter that
 * takes the scene and a completion callback. miniRoute starts the first general tutorial whose
 * check accepts the player's next level. showLevelTutorial instead tests a given level against the
 * starting-booster tutorials and fires the first match with an empty callback. Both lists are
 * filled once in the static constructor, and list order decides which tutorial wins when several
 * checks match.
 */
using System.Collections.Generic;

public class ChooseTutorialRunner
{
	public Checker isTimeForTutorial; 
	public Runner startTutorial;

	public delegate bool Checker(int next_level_id);
	public delegate void Runner(ChooseLevelScene scene, CallbackVoid callback);

	public ChooseTutorialRunner(Runner startTutorial, Checker isTimeForTutorial)
	{
		this.isTimeForTutorial = isTimeForTutorial;
		this.startTutorial = startTutorial;
	}

}

public class ChooseLevelTutorials
{
	private static readonly List<ChooseTutorialRunner> Tutorials;
	private static readonly List<ChooseTutorialRunner> StaringBoostersTutorials;

	/// <summary>
	/// The called flag lives in the closure, so each wrapped callback keeps its own and ignores
	/// every call after the first.
	/// </summary>
	private static CallbackVoid ensureOnlyOnce(CallbackVoid fn)
	{
		bool called = false;
		return () =>
		{
			if (!called)
			{
				called = true;
				fn();
			}
		};
	}
	private static ChooseTutorialRunner getNextTutorial()
	{
		var next_level_id = LevelManager.Instance.playerNextLevel;
		foreach (var tut in Tutorials)
		{
			if (tut.isTimeForTutorial(next_level_id))
			{
				return tut;
			}
		}
		return null;
	}

	public static bool showLevelTutorial(ChooseLevelScene scene, int level_id)
	{
		foreach (var tut in StaringBoostersTutorials)
		{
			if (tut.isTimeForTutorial(level_id))
			{
				tut.startTutorial(scene, () => { });
				return true;
			}
		}
		return false;
	}
	public static void miniRoute(GameScene scene, MiniRouteParams args, CallbackVoid callback)
	{
		var tut = getNextTutorial();
		if (tut != null)
		{
			// Keeps a tutorial that signals completion twice from advancing the surrounding route
			// twice.
			callback = ensureOnlyOnce(callback);
			tut.startTutorial(scene as ChooseLevelScene, callback);
		}
		else
		{
			callback();
		}
	}

	static ChooseLevelTutorials()
	{
		Tutorials = new List<ChooseTutorialRunner>();

		Tutorials.Add(Tutorial_LevelClick.onBeforeLevel(2));
		Tutorials.Add(Tutorial_StarterPack.onBeforeLevel(15));
		Tutorials.Add(Tutorial_DailyBonus.onBeforeLevel(8));
		Tutorials.Add(Tutorial_Visitors.createTutorial());

		StaringBoostersTutorials = new List<ChooseTutorialRunner>();
		StaringBoostersTutorials.Add(StartingBoosters_Tutorial.onBeforeLevel(22, Booster.Start_Super));
		StaringBoostersTutorials.Add(StartingBoosters_Tutorial.onBeforeLevel(17, Booster.Start_BombStripe));
		StaringBoostersTutorials.Add(StartingBoosters_Tutorial.onBeforeLevel(26, Booster.Start_Moves5));
	}
}
