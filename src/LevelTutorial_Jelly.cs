/*
 * Runs a two-step lesson. start blocks the UI, subscribes to the swipe and animation-finished
 * signals and shows a guided move. When that move's animation ends, step2 advances to step 2 and
 * shows a static oval highlight around a board cell with a continue button. Continue logs an
 * aim-highlight event and then ends the lesson through skip(); a skip click does the same without
 * logging. A finished animation at step 2 calls passed(). Swipes are counted for first-session
 * logging.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelTutorial_Jelly : LevelTutorial
{
    private const string TutorialID = "3-Level";

    /// <summary>
    /// Only the values 1 and 2 produce log events.
    /// </summary>
    private int movesMade;

    private LevelTutorial_Jelly(LevelScene scene) : base(TutorialID, scene)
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
            FirstSession.logFirstSessionStep(FirstSessionEvent.Level3_Move1);
        }
        else if (movesMade == 2)
        {
            // The second swipe is logged under the step-2 skip event, and no later swipe is
            // logged.
            FirstSession.logFirstSessionStep(FirstSessionEvent.Level3_SkipStep2);
        }
    }

    private void onAnimationEnd()
    {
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
        // Uses direction (5,5) and targetPiecePosition (5,6), with two further cells of row 6.
        GameMove move = new GameMove(new Point(5, 5), new Point(5, 6), new List<Point>() {new Point(3, 6), new Point(4, 6)});

        TutorialConfig tutorial_config = new TutorialConfig();
        tutorial_config.hintPosition = TutorialHintPosition.Bottom;
        tutorial_config.textBlockDesign = TutorialTextBlockDesign.NoContinueButton;
        var tutorial_block = createMoveOverlay(Translation._("We should collect the jam for the bear."), move, tutorial_config);

        tutorial_block.signalSkipTutorialClick.AddListener(skip);
        tutorial_block.signalContinueTutorialClick.AddListener(skip);

        showMoveOverlay(tutorial_block, move);
    }

    private void step2()
    {
        tutorial_status.moveToStep(2);

        TutorialConfig tutorial_config = new TutorialConfig();
        tutorial_config.hintPosition = TutorialHintPosition.UpperEdge;
        tutorial_config.textBlockDesign = TutorialTextBlockDesign.WithContinueButton;
        // Sets skipOnBlackOverlayClick, which step1's config leaves at its default.
        tutorial_config.skipOnBlackOverlayClick = true;

        // Places the oval at the screen position of board cell (4,2), converted through
        // getPointPosition.
        var highlightOvalConfig = CircleConfig.createOval(getPointPosition(new Point(4, 2)), new Vector2(150, 230));
        // Uses the static variant, with the scene and its levelTutorialCircle passed in
        // explicitly.
        var tutorial_block = createCircleOverlayStatic(level_scene, level_scene.levelTutorialCircle, Translation._("The bear named Teddy need more jam."), highlightOvalConfig, tutorial_config);

        tutorial_block.signalSkipTutorialClick.AddListener(skip);
        tutorial_block.signalContinueTutorialClick.AddListener(onContinuePress);

        showMoveOverlay(tutorial_block, null);
    }

    private void onContinuePress()
    {
        // Logged only on the continue path; the skip signal goes straight to skip().
        FirstSession.logFirstSessionStep(FirstSessionEvent.Level3_AimHighLight_Finish);
        skip();
    }

    private static void startTutorial(LevelScene scene)
    {
        LevelTutorial_Jelly tutorial = new LevelTutorial_Jelly(scene);
        tutorial.start();
    }

    public static LevelTutorialRunner Tutorial()
    {
        return new LevelTutorialRunner(startTutorial, null);
    }
}
