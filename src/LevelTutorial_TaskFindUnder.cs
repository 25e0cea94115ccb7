/*
 * Runs a one-step lesson. start blocks the UI, makes swipes hide the overlay and shows a single
 * guided move. The first finished animation while the lesson is still at step 1 and not ended
 * calls passed(), so there is no second overlay. Skip and continue clicks both end the lesson
 * through skip().
 */
using System.Collections.Generic;

public class LevelTutorial_TaskFindUnder : LevelTutorial
{
    private const string TutorialID = "19-Level";

    private LevelTutorial_TaskFindUnder(LevelScene scene) : base(TutorialID, scene)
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
        // No code in this class calls moveToStep, so this one condition covers the whole lesson.
        if (ended == false && tutorial_status.getStep() == 1)
        {
            passed();
        }
    }

    private void step1()
    {
        tutorial_status.startTutorial();

        // The last three arguments are false, true and a one-cell list, passed to GameMove as
        // given.
        GameMove move = new GameMove(
            new Point(2, 5),
            new Point(2, 4),
            new List<Point>() {new Point(0, 4), new Point(1, 4)},
            false,
            true,
            new List<Point>() {new Point(0, 3)});

        TutorialConfig tutorial_config = new TutorialConfig();
        tutorial_config.hintPosition = TutorialHintPosition.Bottom;
        tutorial_config.textBlockDesign = TutorialTextBlockDesign.NoContinueButton;
        var tutorial_block = createMoveOverlay(Translation._("The Panda-mom has lost her small pandas. Help to find them."), move, tutorial_config);

        tutorial_block.signalSkipTutorialClick.AddListener(skip);
        tutorial_block.signalContinueTutorialClick.AddListener(skip);

        showMoveOverlay(tutorial_block, move);
    }

    private static void startTutorial(LevelScene scene)
    {
        LevelTutorial_TaskFindUnder tutorial = new LevelTutorial_TaskFindUnder(scene);
        tutorial.start();
    }

    public static LevelTutorialRunner Tutorial()
    {
        return new LevelTutorialRunner(startTutorial, null);
    }
}
