/*
 * Drives a two-step guided lesson on a level. startTutorial builds an instance, and start blocks
 * the scene UI, hooks the swipe and animation-finished signals, then shows the first move overlay.
 * Each swipe hides the current overlay and counts toward first-session logging. Each finished
 * animation advances the step kept in tutorial_status: from step 1 it shows the second move
 * overlay, and from step 2 it calls passed(). Skip and continue clicks on either overlay both end
 * the lesson through skip().
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelTutorial_FruitLine : LevelTutorial
{
    private const string TutorialID = "2-Level";

    /// <summary>
    /// Counts swipes seen since start; only the values 1 and 2 trigger log events.
    /// </summary>
    private int movesMade;

    private LevelTutorial_FruitLine(LevelScene scene) : base(TutorialID, scene)
    {
    }

    private void start()
    {
        // Logged before the UI is blocked or any listener is added, once per call of start.
        FirstSession.logFirstSessionStep(FirstSessionEvent.Level2_LevelOpened);

        level_scene.blockUI();
        level_scene.manager.signalSwipe.AddListener(onSwipe);
        level_scene._animation.signalAnimationFinished.AddListener(onAnimationEnd);

        // The listeners are in place before step1 shows the overlay, so the player's first swipe
        // is counted.
        step1();
    }

    private void onSwipe()
    {
        movesMade += 1;
        // Hiding comes first; the next overlay appears only after the move's animation finishes,
        // in onAnimationEnd.
        hideOverlay();

        if (movesMade == 1)
        {
            FirstSession.logFirstSessionStep(FirstSessionEvent.Level2_Move1);
        }
        else if (movesMade == 2)
        {
            FirstSession.logFirstSessionStep(FirstSessionEvent.Level2_Move2);
        }
    }

    private void onAnimationEnd()
    {
        if (ended == false)
        {
            // Trace: after the first swipe, its animation ends at step 1, and step2 sets step 2
            // and shows the second move. After the second swipe's animation, the step is 2 and
            // passed() runs.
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

        Point direction = new Point(2, 3);
        Point targetPiecePosition = new Point(2, 2);
        // Hands direction and targetPiecePosition to the move overlay, plus three further cells of
        // row 2.
        GameMove move = new GameMove(direction, targetPiecePosition, new List<Point>() {new Point(0, 2), new Point(1, 2), new Point(3, 2)});

        TutorialConfig tutorial_config = new TutorialConfig();
        tutorial_config.hintPosition = TutorialHintPosition.UpperEdge;
        tutorial_config.textBlockDesign = TutorialTextBlockDesign.NoContinueButton;
        var tutorial_block = createMoveOverlay(Translation._("Let's connect these 4 fruits together."), move, tutorial_config);

        tutorial_block.signalSkipTutorialClick.AddListener(skip);
        // The continue signal also goes to skip, though this design shows no continue button.
        tutorial_block.signalContinueTutorialClick.AddListener(skip);

        showMoveOverlay(tutorial_block, move);
    }

    private void step2()
    {
        // Must run before the overlay shows, so the next animation end reaches passed() instead of
        // calling step2 again.
        tutorial_status.moveToStep(2);

        Point direction = new Point(3, 1);
        Point targetPiecePosition = new Point(2, 1);
        GameMove move = new GameMove(direction, targetPiecePosition, new List<Point>() {new Point(2, 0), new Point(2, 2)});

        TutorialConfig tutorial_config = new TutorialConfig();
        tutorial_config.hintPosition = TutorialHintPosition.UpperEdge;
        tutorial_config.textBlockDesign = TutorialTextBlockDesign.NoContinueButton;
        var tutorial_block = createMoveOverlay(Translation._("Wow! We have created something special! Let's try to collect this fruit!"), move, tutorial_config);

        tutorial_block.signalSkipTutorialClick.AddListener(skip);
        tutorial_block.signalContinueTutorialClick.AddListener(skip);

        showMoveOverlay(tutorial_block, move);
    }

    private static void startTutorial(LevelScene scene)
    {
        LevelTutorial_FruitLine tutorial = new LevelTutorial_FruitLine(scene);
        tutorial.start();
    }

    public static LevelTutorialRunner Tutorial()
    {
        // The runner holds startTutorial as its callback, so a fresh lesson object is built each
        // time that callback is invoked.
        return new LevelTutorialRunner(startTutorial, null);
    }
}
