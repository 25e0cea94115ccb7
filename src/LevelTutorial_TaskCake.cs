/*
 * Shows a single guided move on the board and ends the tutorial when the first board animation
 * after it finishes. start blocks the UI, hides the overlay on any swipe and routes
 * animation-finished events to onAnimationEnd, which passes only while the step is 1. Skip and
 * continue both skip.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelTutorial_TaskCake : LevelTutorial
{
    const string TutorialID = "7-Level";

    private LevelTutorial_TaskCake(LevelScene scene) :
        base(TutorialID, scene)
    {
    }

    void start()
    {
        this.level_scene.blockUI();

        this.level_scene.manager.signalSwipe.AddListener(this.hideOverlay);
        this.level_scene._animation.signalAnimationFinished.AddListener(this.onAnimationEnd);

        this.step1();
    }

    void onAnimationEnd()
    {
        if (!this.ended)
        {
            if (this.tutorial_status.getStep() == 1)
            {
                this.passed();
            }
        }
    }

    void step1()
    {
        tutorial_status.startTutorial();

        // Swiping (2,6) to (2,5) lines it up with (1,5) and (3,5), three along y = 5. The second
        // list names the adjacent row y = 4 from x = 1 to 3 and is passed along with the move.
        GameMove move = new GameMove(new Point(2, 6), new Point(2, 5), new List<Point>() { new Point(1, 5), new Point(3, 5) },
                                       false, true, new List<Point>() { new Point(1, 4), new Point(2, 4), new Point(3, 4) });
        Tutorial tutorial = createMoveOverlay(Translation._("We need a ship for our trip! Let's collect all the ships!"), 
                                               move, new TutorialConfig { hintPosition = TutorialHintPosition.Bottom, textBlockDesign = TutorialTextBlockDesign.NoContinueButton });

        tutorial.signalSkipTutorialClick.AddListener(skip);
        tutorial.signalContinueTutorialClick.AddListener(skip);

        showMoveOverlay(tutorial, move);
    }

    static void startTutorial(LevelScene scene)
    {
        LevelTutorial_TaskCake tutorial = new LevelTutorial_TaskCake(scene);
        tutorial.start();
    }

    public static LevelTutorialRunner Tutorial()
    {
        return new LevelTutorialRunner(startTutorial);
    }
}
