/// <summary>
/// Pairs a level-tutorial start callback with a predicate that decides whether it should run now;
/// omitting the predicate substitutes one that always returns true.
/// </summary>
public class LevelTutorialRunner
{
    public delegate void Runner(LevelScene scene);
    public delegate bool Checker(LevelScene scene);
    
    public Checker isTimeForTutorial;
    public Runner startTutorial;

    public LevelTutorialRunner(Runner startTutorial, Checker isTimeForTutorial = null)
    {
        if(isTimeForTutorial == null)
        {
            isTimeForTutorial = (scene) => true;
        }
        
        this.isTimeForTutorial = isTimeForTutorial;
        this.startTutorial = startTutorial;
    }
}
