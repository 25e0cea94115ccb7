/// <summary>
/// Holds a tutorial id, the current step number starting at 1, and a finished flag. Whichever of
/// fullTutorialPassed and fullTutorialSkipped runs first sets the flag, and every later call of
/// either returns early; moveToStep replaces the step number.
/// </summary>
public class TutorialStatus
{
    private readonly string tutorial_id;
    private int active_step = 1;
    private bool finished;

    public TutorialStatus(string tutorial_id)
    {
        this.tutorial_id = tutorial_id;
    }

    public void startTutorial()
    { }

    public int getStep()
    {
        return active_step;
    }
    
    private void _endTutorial(TutorialState result)
    { }

    public void moveToStep(int id)
    {
        _endTutorial(TutorialState.Passed);
        active_step = id;
    }

    public void fullTutorialPassed()
    {
        if(finished)
        {
            return;
        }
        
        finished = true;
        
        _endTutorial(TutorialState.Passed);
    }

    public void fullTutorialSkipped()
    {
        if(finished)
        {
            return;
        }
        
        finished = true;
        
        _endTutorial(TutorialState.Skipped);
    }
}
