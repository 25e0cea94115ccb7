/*
 * Starts through Tutorial(), whose runner calls startTutorial to build the lesson and call start.
 * start blocks the UI, makes swipes hide the overlay and routes finished animations to
 * onAnimationEnd before showing step1's move. The first finished animation at step 1 runs step2,
 * which sets step 2 and shows a static oval over the aim place with a continue button. The next
 * finished animation, at step 2, calls passed(). Skip and continue clicks on either overlay end
 * the lesson through skip().
 */
using System.Collections.Generic;

/// <summary>
/// Lesson for "11-Level": a guided match that opens a fish shell, then a highlight on the order panel.
/// </summary>
public class LevelTutorial_taskShell : LevelTutorial
{
    /// <summary>
    /// Passed to the base constructor together with the scene.
    /// </summary>
    private const string TutorialID = "11-Level";

    private LevelTutorial_taskShell(LevelScene scene) : base(TutorialID, scene)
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
        // Nothing happens once ended is true.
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

        // Swipes (4,6) to (4,5), matching (2,5) and (3,5); the match opens the shell at (1,5).
        GameMove move = new GameMove(
            new Point(4, 5),
            new Point(4, 6),
            new List<Point>() {new Point(1, 5), new Point(2, 5), new Point(3, 5)});

        TutorialConfig tutorial_config = new TutorialConfig();
        tutorial_config.hintPosition = TutorialHintPosition.Bottom;
        tutorial_config.textBlockDesign = TutorialTextBlockDesign.NoContinueButton;
        var tutorial_block = createMoveOverlay(Translation._("Feed the penguin with the fish."), move, tutorial_config);

        tutorial_block.signalSkipTutorialClick.AddListener(skip);
        // The continue signal is wired to skip even though this design has no continue button.
        tutorial_block.signalContinueTutorialClick.AddListener(skip);

        showMoveOverlay(tutorial_block, move);
    }

    private void step2()
    {
        // Set before the overlay, so the following animation end goes to passed().
        tutorial_status.moveToStep(2);

        TutorialConfig tutorial_config = new TutorialConfig();
        tutorial_config.hintPosition = TutorialHintPosition.Center;
        tutorial_config.textBlockDesign = TutorialTextBlockDesign.WithContinueButton;
        tutorial_config.skipOnBlackOverlayClick = true;

        // Centred on the aim place object in the order panel rather than on a board cell.
        var circle_config = CircleConfig.createOval(getCenterPosition(level_scene.panel.aims.aimPlace.gameObject), new UnityEngine.Vector2(100, 80));
        var tutorial_block = createCircleOverlayStatic(level_scene, level_scene.levelTutorialCircle, Translation._("The penguin needs more fish. Collect all of them."), circle_config, tutorial_config);

        tutorial_block.signalSkipTutorialClick.AddListener(skip);
        tutorial_block.signalContinueTutorialClick.AddListener(skip);

        showMoveOverlay(tutorial_block, null);
    }

    private static void startTutorial(LevelScene scene)
    {
        LevelTutorial_taskShell tutorial = new LevelTutorial_taskShell(scene);
        tutorial.start();
    }

    public static LevelTutorialRunner Tutorial()
    {
        // The second runner argument is null, as in every lesson here.
        return new LevelTutorialRunner(startTutorial, null);
    }
}
