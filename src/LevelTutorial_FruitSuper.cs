/*
 * Runs a two-step guided lesson. start blocks the scene UI, routes swipes to onSwipe and finished
 * animations to onAnimationEnd, then shows the first move. A swipe hides the overlay. When its
 * animation ends, tutorial_status moves from step 1 to the second overlay, and from step 2 to
 * passed(). Only the first swipe is logged as a first-session step, and skip or continue clicks on
 * both overlays end the lesson via skip().
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelTutorial_FruitSuper : LevelTutorial
{
    private const string TutorialID = "5-Level";

    /// <summary>
    /// Counts swipes; only the first is logged, and later ones just hide the overlay.
    /// </summary>
    private int movesMade;

    private LevelTutorial_FruitSuper(LevelScene scene) : base(TutorialID, scene)
    {
    }

    private void start()
    {
        level_scene.blockUI();
        level_scene.manager.signalSwipe.AddListener(onSwipe);
        level_scene._animation.signalAnimationFinished.AddListener(onAnimationEnd);

        step1();
    }

    private void onSwipe()
    {
        movesMade += 1;
        hideOverlay();

        if (movesMade == 1)
        {
            FirstSession.logFirstSessionStep(FirstSessionEvent.Level5_Move1);
        }
    }

    private void onAnimationEnd()
    {
        // Skipped entirely once ended is set, so later animations on the level cannot replay a
        // step.
        if (ended == false)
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

    private void step1()
    {
        tutorial_status.startTutorial();

        Point direction = new Point(2, 4);
        Point targetPiecePosition = new Point(2, 3);
        // Besides targetPiecePosition, the move lists four cells of row 3, two on each side of
        // column 2.
        GameMove move = new GameMove(direction, targetPiecePosition, new List<Point>() {new Point(0, 3), new Point(1, 3), new Point(3, 3), new Point(4, 3)});

        TutorialConfig tutorial_config = new TutorialConfig();
        tutorial_config.hintPosition = TutorialHintPosition.UpperEdge;
        tutorial_config.textBlockDesign = TutorialTextBlockDesign.NoContinueButton;
        var tutorial_block = createMoveOverlay(Translation._("Look! Here are 5 fruits! Let's collect all of them!"), move, tutorial_config);

        tutorial_block.signalSkipTutorialClick.AddListener(skip);
        tutorial_block.signalContinueTutorialClick.AddListener(skip);

        showMoveOverlay(tutorial_block, move);
    }

    private void step2()
    {
        // Setting step 2 first makes the following animation end call passed() rather than step2
        // again.
        tutorial_status.moveToStep(2);

        // Unlike step1, this move has an empty cell list and passes true as the fourth GameMove
        // argument; what that flag does is decided inside GameMove.
        GameMove move = new GameMove(new Point(2, 2), new Point(2, 3), new List<Point>(), true);

        TutorialConfig tutorial_config = new TutorialConfig();
        tutorial_config.hintPosition = TutorialHintPosition.UpperEdge;
        tutorial_config.textBlockDesign = TutorialTextBlockDesign.NoContinueButton;
        var tutorial_block = createMoveOverlay(Translation._("Wonderful! You have created a magical fruit! We can try to combine it with other fruit."), move, tutorial_config);

        tutorial_block.signalSkipTutorialClick.AddListener(skip);
        tutorial_block.signalContinueTutorialClick.AddListener(skip);

        showMoveOverlay(tutorial_block, move);
    }

    private static void startTutorial(LevelScene scene)
    {
        LevelTutorial_FruitSuper tutorial = new LevelTutorial_FruitSuper(scene);
        tutorial.start();
    }

    public static LevelTutorialRunner Tutorial()
    {
        return new LevelTutorialRunner(startTutorial, null);
    }
}
