/*
 * Walks a player through one guided move and then a highlight of the order panel. start logs the
 * tutorial start, blocks the UI and hooks the swipe and animation signals before step1 shows the
 * move overlay. After that move's animation ends, step2 sets step 2 and shows an oval around the
 * aim place with a continue button. Continue and skip each call showNextMove and then skip(),
 * while a finished animation at step 2 calls passed(). Swipe counts in movesMade drive
 * first-session logging in both handlers.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelTutorial_HowToPlay : LevelTutorial
{
    private const string TutorialID = "1-Level";

    /// <summary>
    /// Incremented only in onSwipe; onAnimationEnd reads it to tell which move's animation just
    /// finished.
    /// </summary>
    private int movesMade;

    private LevelTutorial_HowToPlay(LevelScene scene) : base(TutorialID, scene)
    {
    }

    private void start()
    {
        FirstSession.logFirstSessionStep(FirstSessionEvent.Level1_TutorialStarted);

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
            FirstSession.logFirstSessionStep(FirstSessionEvent.Level1_Move1_Made);
        }
        else if (movesMade == 2)
        {
            // A second swipe logs the step-2 skip event and then the move event, one right after
            // the other.
            FirstSession.logFirstSessionStep(FirstSessionEvent.Level1_SkipStep2);
            FirstSession.logFirstSessionStep(FirstSessionEvent.Level1_Move2_Made);
        }
    }

    private void onAnimationEnd()
    {
        // This logging runs before the ended check, so it still fires after the lesson has been
        // skipped or passed.
        if (movesMade == 1)
        {
            FirstSession.logFirstSessionStep(FirstSessionEvent.Level1_Move1_AnimationFinished);
        }
        else if (movesMade == 2)
        {
            FirstSession.logFirstSessionStep(FirstSessionEvent.Level1_Move2_AnimationFinished);
        }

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

        Point direction = new Point(2, 5);
        Point targetPiecePosition = new Point(2, 4);
        // Besides direction and targetPiecePosition, the move lists two cells of row 4.
        GameMove move = new GameMove(direction, targetPiecePosition, new List<Point>() {new Point(0, 4), new Point(1, 4)});

        var tutorial_block = createMoveOverlay(Translation._("Help me to collect these green apples!"), move, new TutorialConfig()
        {
            hintPosition = TutorialHintPosition.Bottom,
            textBlockDesign = TutorialTextBlockDesign.NoContinueButton
        });

        tutorial_block.signalSkipTutorialClick.AddListener(skip);
        tutorial_block.signalContinueTutorialClick.AddListener(skip);

        showMoveOverlay(tutorial_block, move);
    }

    private void step2()
    {
        tutorial_status.moveToStep(2);

        // The oval is centred on the aim place object of the order panel, not on a board cell.
        var circle_config = CircleConfig.createOval(getCenterPosition(level_scene.panel.aims.aimPlace.gameObject), new Vector2(100, 230));
        var tutorial_block = createCircleOverlay(Translation._("You should complete all orders"), circle_config, new TutorialConfig()
        {
            hintPosition = TutorialHintPosition.Center,
            textBlockDesign = TutorialTextBlockDesign.WithContinueButton,
            skipOnBlackOverlayClick = true,
            animateContinueButton = true
        });

        tutorial_block.signalSkipTutorialClick.AddListener(onStep2Skip);
        tutorial_block.signalContinueTutorialClick.AddListener(onStep2Continue);

        // No move is passed, so this step shows only the highlight and its text block.
        showMoveOverlay(tutorial_block, null);
    }

    private void onStep2Continue()
    {
        // showNextMove runs before the lesson is ended on both this path and onStep2Skip.
        showNextMove();
        aimTutorialFinished();
    }

    private void onStep2Skip()
    {
        showNextMove();
        skip();
    }

    /// <summary>
    /// Reached only from the continue button, so the finish event is logged only when the player
    /// presses continue rather than skipping.
    /// </summary>
    private void aimTutorialFinished()
    {
        FirstSession.logFirstSessionStep(FirstSessionEvent.Level1_AimHighLight_Finish);
        skip();
    }

    private static void startTutorial(LevelScene scene)
    {
        LevelTutorial_HowToPlay tutorial = new LevelTutorial_HowToPlay(scene);
        tutorial.start();
    }

    public static LevelTutorialRunner Tutorial()
    {
        return new LevelTutorialRunner(startTutorial, null);
    }
}
