/*
 * Runs a two-step lesson with no swipe counting: swipes call hideOverlay directly, and each
 * finished animation advances tutorial_status. step1 shows a guided move built with extra flags
 * and a list of cells. After its animation, step2 sets step 2 and shows a static oval highlight
 * with a continue button. Both skip and continue end the lesson through skip(), and a finished
 * animation at step 2 calls passed().
 */
using System.Collections.Generic;

public class LevelTutorial_TaskAnimals : LevelTutorial
{
    private const string TutorialID = "45-Level";

    private LevelTutorial_TaskAnimals(LevelScene scene) : base(TutorialID, scene)
    {
    }

    private void start()
    {
        level_scene.blockUI();
        // hideOverlay is subscribed directly, so nothing is logged per swipe here.
        level_scene.manager.signalSwipe.AddListener(hideOverlay);
        level_scene._animation.signalAnimationFinished.AddListener(onAnimationEnd);

        step1();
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

        // The fourth and fifth arguments are flags and the sixth lists cells of column 3; GameMove
        // receives them as given and decides their use.
        GameMove move = new GameMove(
            new Point(2, 4),
            new Point(2, 3),
            new List<Point>() {new Point(1, 3), new Point(3, 3)},
            false,
            true,
            new List<Point>() {new Point(3, 8), new Point(3, 7), new Point(3, 6), new Point(3, 4), new Point(3, 5), new Point(3, 2), new Point(3, 1), new Point(3, 0)});

        TutorialConfig tutorial_config = new TutorialConfig();
        // Uses Top hint placement, unlike the UpperEdge and Bottom used by the other steps.
        tutorial_config.hintPosition = TutorialHintPosition.Top;
        tutorial_config.textBlockDesign = TutorialTextBlockDesign.NoContinueButton;
        var tutorial_block = createMoveOverlay(Translation._("You should move animal down to the ball"), move, tutorial_config);

        tutorial_block.signalSkipTutorialClick.AddListener(skip);
        tutorial_block.signalContinueTutorialClick.AddListener(skip);

        showMoveOverlay(tutorial_block, move);
    }

    private void step2()
    {
        tutorial_status.moveToStep(2);

        TutorialConfig tutorial_config = new TutorialConfig();
        tutorial_config.hintPosition = TutorialHintPosition.Bottom;
        // skipOnBlackOverlayClick keeps its default here, unlike the highlight steps that set it.
        tutorial_config.textBlockDesign = TutorialTextBlockDesign.WithContinueButton;

        // Places the oval around board cell (4,8), converted with getPointPosition.
        var cirle_config = CircleConfig.createOval(getPointPosition(new Point(4, 8)), new UnityEngine.Vector2(170, 200));
        var tutorial_block = createCircleOverlayStatic(level_scene, level_scene.levelTutorialCircle, Translation._("There are some more animals! You should move all them down!"), cirle_config, tutorial_config);

        tutorial_block.signalSkipTutorialClick.AddListener(skip);
        tutorial_block.signalContinueTutorialClick.AddListener(skip);
        showMoveOverlay(tutorial_block, null);
    }

    private static void startTutorial(LevelScene scene)
    {
        LevelTutorial_TaskAnimals tutorial = new LevelTutorial_TaskAnimals(scene);
        tutorial.start();
    }

    public static LevelTutorialRunner Tutorial()
    {
        return new LevelTutorialRunner(startTutorial, null);
    }
}
