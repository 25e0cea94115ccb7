/*
 * Runs a one-step tutorial on the fruit-making basket. It shows the swap of (2,7) with (2,8), with
 * two debug special points and one punch target at (0,8), and passes once the following board
 * animation finishes.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelTutorial_FruitCreator : LevelTutorial
{
    const string TutorialID = "21-Level";

    LevelTutorial_FruitCreator(LevelScene scene) : base(TutorialID, scene)
    {
    }

    void start()
    {
        level_scene.blockUI();
        // A swipe only hides the overlay; the step completes when the animation ends.
        level_scene.manager.signalSwipe.AddListener(hideOverlay);

        level_scene._animation.signalAnimationFinished.AddListener(onAnimationEnd);

        step1();
    }

    void onAnimationEnd()
    {
        // Step 1 is the only step. The ended check keeps an animation that finishes after the end
        // from calling passed again.
        if (!ended && tutorial_status.getStep() == 1)
        {
            passed();
        }
    }

    void step1()
    {
        tutorial_status.startTutorial();

        var move = new GameMove(new Point(2, 7), new Point(2, 8), debug_special_points: new List<Point>() { new Point(0, 7), new Point(1, 7) }, 
                              punchTarget: new List<Point>() { new Point(0, 8) });
        var config = new TutorialConfig();
        config.hintPosition = TutorialHintPosition.Bottom;
        config.textBlockDesign = TutorialTextBlockDesign.NoContinueButton;
        var overlay = createMoveOverlay(Translation._("In this basket grow up new strawberries. Collect fruits 3 times near to create new strawberry."), move, config);

        overlay.signalSkipTutorialClick.AddListener(skip);
        // Without a continue button, both signals skip.
        overlay.signalContinueTutorialClick.AddListener(skip);

        showMoveOverlay(overlay, move);
    }

    static void startTutorial(LevelScene scene)
    {
        LevelTutorial_FruitCreator tutorial = new LevelTutorial_FruitCreator(scene);
        tutorial.start();
    }

    public static LevelTutorialRunner Tutorial()
    {
        var runner = new LevelTutorialRunner(startTutorial);
        return runner;
    }
}
