/*
 * Guides two swaps that build special fruits: (3,3) with (2,3), then (3,1) with (3,2). Each
 * finished board animation advances a step, so the animation after the first move starts step 2
 * and the one after the second passes. Swipes are counted so that a first-session event is logged
 * on the first move.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelTutorial_FruitBomb : LevelTutorial
{
    const string TutorialID = "4-Level";

    /// <summary>
    /// Counts swipes over the tutorial's life; only the value 1 triggers logging.
    /// </summary>
    int movesMade;

    LevelTutorial_FruitBomb(LevelScene scene) : base(TutorialID, scene)
    {
    }

    void start()
    {
        level_scene.blockUI();
        level_scene.manager.signalSwipe.AddListener(onSwipe);
        level_scene._animation.signalAnimationFinished.AddListener(onAnimationEnd);

        step1();
    }

    void onSwipe()
    {
        movesMade++;
        // Each swipe also hides the current hint overlay.
        hideOverlay();

        // Equality rather than >= means the event logs once, even as movesMade keeps rising.
        if (movesMade == 1)
        {
            FirstSession.logFirstSessionStep(FirstSessionEvent.Level4_Move1);
        }
    }

    void onAnimationEnd()
    {
        if (!ended)
        {
            if (tutorial_status.getStep() == 1)
            {
                step2();
            }
            else if (tutorial_status.getStep() == 2)
            {
                passed();
            }
        }
    }

    void step1()
    {
        tutorial_status.startTutorial();

        // The extra points go to GameMove as debug_special_points: four for step 1 and two for
        // step 2.
        var move = new GameMove(new Point(3, 3), new Point(2, 3), debug_special_points: new List<Point>() { new Point(1, 3), new Point(0, 3), new Point(2, 4), new Point(2, 2)});
        var config = new TutorialConfig();
        config.hintPosition = TutorialHintPosition.UpperEdge;
        config.textBlockDesign = TutorialTextBlockDesign.NoContinueButton;
        var overlay = createMoveOverlay(Translation._("Let's create a figure from these fruits!"), move, config);

        overlay.signalSkipTutorialClick.AddListener(skip);
        overlay.signalContinueTutorialClick.AddListener(skip);

        showMoveOverlay(overlay, move);
    }

    void step2()
    {
        // Moving the status to step 2 first lets the next animation end reach passed.
        tutorial_status.moveToStep(2);

        var move = new GameMove(new Point(3, 1), new Point(3, 2), debug_special_points: new List<Point>() { new Point(2, 2), new Point(4, 2)});
        var config = new TutorialConfig();
        config.hintPosition = TutorialHintPosition.UpperEdge;
        config.textBlockDesign = TutorialTextBlockDesign.NoContinueButton;
        var overlay = createMoveOverlay(Translation._("Wonderful! Let's connect these fruits to create something special!"), move, config);

        overlay.signalSkipTutorialClick.AddListener(skip);
        overlay.signalContinueTutorialClick.AddListener(skip);

        showMoveOverlay(overlay, move);
    }

    static void startTutorial(LevelScene scene)
    {
        LevelTutorial_FruitBomb tutorial = new LevelTutorial_FruitBomb(scene);
        tutorial.start();
    }

    public static LevelTutorialRunner Tutorial()
    {
        var runner = new LevelTutorialRunner(startTutorial);
        return runner;
    }
}
