/*
 * Runs a two-step lesson: a guided move, then a static highlight of a board area. start blocks the
 * UI, wires swipes to hideOverlay and finished animations to onAnimationEnd, then shows step1.
 * After the move animates, step2 sets step 2 and shows the oval with a continue button. Skip and
 * continue end the lesson via skip(), and a finished animation at step 2 calls passed().
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelTutorial_TaskRollOut : LevelTutorial
{
    private const string TutorialID = "6-Level";

    private LevelTutorial_TaskRollOut(LevelScene scene) : base(TutorialID, scene)
    {
    }

    private void start()
    {
        level_scene.blockUI();
        level_scene.manager.signalSwipe.AddListener(hideOverlay);
        level_scene._animation.signalAnimationFinished.AddListener(onAnimationEnd);

        step1();
    }

    private void onAnimationEnd()
    {
        // Guarded by ended, so animations after the lesson ends change nothing.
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

        Point direction = new Point(3, 5);
        Point targetPiecePosition = new Point(3, 6);
        // Uses direction (3,5) and targetPiecePosition (3,6), plus cells (1,5) and (2,5).
        GameMove move = new GameMove(direction, targetPiecePosition, new List<Point>() {new Point(1, 5), new Point(2, 5)});

        TutorialConfig tutorial_config = new TutorialConfig();
        tutorial_config.hintPosition = TutorialHintPosition.Bottom;
        tutorial_config.textBlockDesign = TutorialTextBlockDesign.NoContinueButton;
        var tutorial_block = createMoveOverlay(Translation._("Make a match with at least one piece sitting on peanut butter to lay more of it!"), move, tutorial_config);

        tutorial_block.signalSkipTutorialClick.AddListener(skip);
        tutorial_block.signalContinueTutorialClick.AddListener(skip);

        showMoveOverlay(tutorial_block, move);
    }

    private void step2()
    {
        // The step is set before the overlay, so the next animation end reaches passed().
        tutorial_status.moveToStep(2);
        TutorialConfig tutorial_config = new TutorialConfig();
        // Uses a Bottom_Center hint with a continue button, and sets skipOnBlackOverlayClick.
        tutorial_config.hintPosition = TutorialHintPosition.Bottom_Center;
        tutorial_config.textBlockDesign = TutorialTextBlockDesign.WithContinueButton;
        tutorial_config.skipOnBlackOverlayClick = true;

        // Centres the oval on cell (2,5), one of the cells listed in step1's move.
        var cirle_config = CircleConfig.createOval(getPointPosition(new Point(2, 5)), new Vector2(180, 80));
        var tutorial_block = createCircleOverlayStatic(level_scene, level_scene.levelTutorialCircle, Translation._("Roll the peanut butter out on all the cells."), cirle_config, tutorial_config);

        tutorial_block.signalSkipTutorialClick.AddListener(skip);
        tutorial_block.signalContinueTutorialClick.AddListener(skip);

        showMoveOverlay(tutorial_block, null);
    }

    private static void startTutorial(LevelScene scene)
    {
        LevelTutorial_TaskRollOut tutorial = new LevelTutorial_TaskRollOut(scene);
        tutorial.start();
    }

    public static LevelTutorialRunner Tutorial()
    {
        return new LevelTutorialRunner(startTutorial, null);
    }
}
