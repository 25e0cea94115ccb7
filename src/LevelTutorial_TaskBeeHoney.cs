/*
 * Guides two successive moves onto the same target cell. start blocks the UI, makes each swipe
 * hide the current overlay and makes each finished animation advance tutorial_status. After
 * step1's move animates, step2 sets step 2 and shows the second move; after that one animates,
 * passed() runs. Skip or continue on either overlay ends the lesson through skip().
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelTutorial_TaskBeeHoney : LevelTutorial
{
    private const string TutorialID = "28-Level";

    private LevelTutorial_TaskBeeHoney(LevelScene scene) : base(TutorialID, scene)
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
        if (ended == false)
        {
            // While ended is false, step 1 leads to step2 and step 2 leads to passed(); any other
            // step value is ignored.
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
        Point direction = new Point(1, 3);
        Point targetPiecePosition = new Point(1, 4);
        // direction (1,3) is one row from targetPiecePosition (1,4), and the move lists cells
        // (0,4) and (2,4).
        GameMove move = new GameMove(direction, targetPiecePosition, new List<Point>() {new Point(0, 4), new Point(2, 4)});

        TutorialConfig tutorial_config = new TutorialConfig();
        tutorial_config.hintPosition = TutorialHintPosition.UpperEdge;
        tutorial_config.textBlockDesign = TutorialTextBlockDesign.NoContinueButton;
        var tutorial_block = createMoveOverlay(Translation._("The bear is hungry. He would like some honey. Let's create honey."), move, tutorial_config);

        tutorial_block.signalSkipTutorialClick.AddListener(skip);
        tutorial_block.signalContinueTutorialClick.AddListener(skip);

        showMoveOverlay(tutorial_block, move);
    }

    private void step2()
    {
        // Set before the overlay, so the next finished animation ends the lesson instead of
        // re-entering step2.
        tutorial_status.moveToStep(2);
        Point direction = new Point(1, 5);
        Point targetPiecePosition = new Point(1, 4);
        // Keeps step1's target and cells but uses direction (1,5), the row on the other side of
        // (1,4).
        GameMove move = new GameMove(direction, targetPiecePosition, new List<Point>() {new Point(0, 4), new Point(2, 4)});

        TutorialConfig tutorial_config = new TutorialConfig();
        // The hint moves to Bottom, unlike step1's UpperEdge.
        tutorial_config.hintPosition = TutorialHintPosition.Bottom;
        tutorial_config.textBlockDesign = TutorialTextBlockDesign.NoContinueButton;
        var tutorial_block = createMoveOverlay(Translation._("Now you can collect honey for the bear."), move, tutorial_config);

        tutorial_block.signalSkipTutorialClick.AddListener(skip);
        tutorial_block.signalContinueTutorialClick.AddListener(skip);
        showMoveOverlay(tutorial_block, move);
    }

    private static void startTutorial(LevelScene scene)
    {
        LevelTutorial_TaskBeeHoney tutorial = new LevelTutorial_TaskBeeHoney(scene);
        tutorial.start();
    }

    public static LevelTutorialRunner Tutorial()
    {
        return new LevelTutorialRunner(startTutorial, null);
    }
}
