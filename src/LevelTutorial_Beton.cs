/*
 * Runs a one-step tutorial. It blocks the UI, shows the swap of (2,5) with (1,5) with its hint at
 * the bottom, and passes once the following board animation finishes.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelTutorial_Beton : LevelTutorial
{
    const string TutorialID = "13-Level";

    /// <summary>
    /// Private; instances come only from startTutorial, which Tutorial hands to
    /// LevelTutorialRunner.
    /// </summary>
    LevelTutorial_Beton(LevelScene scene) : base(TutorialID, scene)
    {
    }

    void start()
    {
        level_scene.blockUI();
        // A swipe only hides the hint overlay. Completion waits for the animation that follows the
        // swipe.
        level_scene.manager.signalSwipe.AddListener(hideOverlay);

        level_scene._animation.signalAnimationFinished.AddListener(onAnimationEnd);

        step1();
    }

    void onAnimationEnd()
    {
        // The ended check stops an animation that finishes after the tutorial has ended or been
        // skipped from calling passed.
        if (!ended && tutorial_status.getStep() == 1)
        {
            passed();
        }
    }

    void step1()
    {
        tutorial_status.startTutorial();

        var move = new GameMove(new Point(2, 5), new Point(1, 5), debug_special_points: new List<Point>() { new Point(2, 6), new Point(2, 7) }, punchTarget: new List<Point>() { new Point(1, 7) });
        var config = new TutorialConfig();
        config.hintPosition = TutorialHintPosition.Bottom;
        config.textBlockDesign = TutorialTextBlockDesign.NoContinueButton;
        var overlay = createMoveOverlay(Translation._("Make matches or explode power-ups next to Wooden boxes to remove them."), move, config);

        overlay.signalSkipTutorialClick.AddListener(skip);
        // With no continue button, both overlay signals end the tutorial by skipping.
        overlay.signalContinueTutorialClick.AddListener(skip);

        showMoveOverlay(overlay, move);
    }

    static void startTutorial(LevelScene scene)
    {
        LevelTutorial_Beton tutorial = new LevelTutorial_Beton(scene);
        tutorial.start();
    }

    public static LevelTutorialRunner Tutorial()
    {
        var runner = new LevelTutorialRunner(startTutorial);
        return runner;
    }
}
