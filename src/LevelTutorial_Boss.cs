/*
 * Explains the boss goal in two information steps that need no move. Step 1 circles the aim place,
 * and its continue button goes through onAnimationEnd into step 2, which circles the boss aims
 * background. Step 2's continue button skips and so ends the tutorial; an animation finishing
 * during step 2 passes it instead.
 */
using UnityEngine;

public class LevelTutorial_Boss : LevelTutorial
{
    const string TutorialID = "12-Level";

    LevelTutorial_Boss(LevelScene scene) : base(TutorialID, scene)
    {
    }

    void start()
    {
        level_scene.blockUI();
        // Swiping hides whichever overlay is showing.
        level_scene.manager.signalSwipe.AddListener(hideOverlay);

        level_scene._animation.signalAnimationFinished.AddListener(onAnimationEnd);

        step1();
    }

    void onAnimationEnd()
    {
        if (!ended)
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

    void step1()
    {
        tutorial_status.startTutorial();

        var config = new TutorialConfig();
        config.hintPosition = TutorialHintPosition.Center;
        config.textBlockDesign = TutorialTextBlockDesign.WithContinueButton;
        // A click on the dark backdrop also skips, not only the skip button.
        config.skipOnBlackOverlayClick = true;
        // The oval is 100 by 80, centred on the aim place.
        var circle = CircleConfig.createOval(getCenterPosition(level_scene.panel.aims.aimPlace.gameObject), new Vector2(100, 80));
        var overlay = createCircleOverlayStatic(level_scene, level_scene.levelTutorialCircle, Translation._("This monkey steals the key from the zoo keeper. We should return the key."),
            circle, config);

        overlay.signalSkipTutorialClick.AddListener(skip);
        // Continue reuses onAnimationEnd, so it takes the same path from step 1 to step 2 as a
        // finished animation.
        overlay.signalContinueTutorialClick.AddListener(onAnimationEnd);

        showMoveOverlay(overlay, null);
    }

    void step2()
    {
        tutorial_status.moveToStep(2);

        var config = new TutorialConfig();
        // The hint moves to the upper edge here, while step 1 centres it.
        config.hintPosition = TutorialHintPosition.UpperEdge;
        config.textBlockDesign = TutorialTextBlockDesign.WithContinueButton;
        config.skipOnBlackOverlayClick = true;
        var circle = CircleConfig.createOval(getCenterPosition(level_scene.panel.aims.bossAimsBackground.gameObject), new Vector2(60, 50));
        var overlay = createCircleOverlayStatic(level_scene, level_scene.levelTutorialCircle, Translation._("Let's throw this fruits and the monkey will run away!"),
            circle, config);

        overlay.signalSkipTutorialClick.AddListener(skip);
        // Both signals end the tutorial at this last step.
        overlay.signalContinueTutorialClick.AddListener(skip);

        showMoveOverlay(overlay, null);
    }

    static void startTutorial(LevelScene scene)
    {
        LevelTutorial_Boss tutorial = new LevelTutorial_Boss(scene);
        tutorial.start();
    }

    public static LevelTutorialRunner Tutorial()
    {
        var runner = new LevelTutorialRunner(startTutorial);
        return runner;
    }
}
