/*
 * Shows a single guided move on the board and ends the tutorial when the first board animation
 * after it finishes. start blocks the UI, hides the overlay on any swipe and routes
 * animation-finished events to onAnimationEnd, which passes only while the step is 1. Skip and
 * continue both skip.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelTutorial_TaskHoneyBear : LevelTutorial
{
    const string TutorialID = "16-Level";

    private LevelTutorial_TaskHoneyBear(LevelScene scene) :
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

        // Swiping (2,5) to (2,4) completes (0,4), (1,4), (2,4), three along y = 4. The second list
        // holds the single cell (0,3), next to that line's left end.
        GameMove move = new GameMove(new Point(2, 5), new Point(2, 4), new List<Point>() { new Point(0, 4), new Point(1, 4) },
                                       false, true, new List<Point>() { new Point(0, 3) });
        Tutorial tutorial = createMoveOverlay(Translation._("The Panda-mom has lost her small pandas. Help to find them."), 
                                               move, new TutorialConfig { hintPosition = TutorialHintPosition.Bottom, textBlockDesign = TutorialTextBlockDesign.NoContinueButton });

        tutorial.signalSkipTutorialClick.AddListener(skip);
        tutorial.signalContinueTutorialClick.AddListener(skip);

        showMoveOverlay(tutorial, move);
    }

    static void startTutorial(LevelScene scene)
    {
        LevelTutorial_TaskHoneyBear tutorial = new LevelTutorial_TaskHoneyBear(scene);
        tutorial.start();
    }

    public static LevelTutorialRunner Tutorial()
    {
        return new LevelTutorialRunner(startTutorial);
    }
}
