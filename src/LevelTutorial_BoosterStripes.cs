/*
 * Teaches the stripes booster in two steps. Step 1 makes the booster unlimited, circles its button
 * and allows no board swipes; using the booster then starts step 2. Step 2 points at (4,2) as a
 * single-tap move. The animation after that move passes the tutorial, and onEndAdditionalAction
 * clears no_booster_tutorial.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelTutorial_BoosterStripes : LevelTutorial
{
    const string TutorialID = "14-Level";
    const Booster BoosterID = Booster.Stripes;

    LevelTutorial_BoosterStripes(LevelScene scene) : base(TutorialID, scene)
    {
    }

    void start()
    {
        level_scene.blockUI();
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
        // A booster use goes straight to onAnimationEnd. At step 1 this starts step 2, and during
        // step 2 it leads to passed.
        level_scene.signalBoosterUsed.AddListener((booster) =>
        {
            onAnimationEnd();
        });
        level_scene.panel.boosterPanel.makeBoosterUnlimited(BoosterID);
        level_scene.no_booster_tutorial = true;

        tutorial_status.startTutorial();

        var hintPosition = getCenterPosition(level_scene.panel.boosterPanel.getBoosterButton(BoosterID).gameObject);
        var config = new TutorialConfig();
        config.hintPosition = TutorialHintPosition.Center;
        config.textBlockDesign = TutorialTextBlockDesign.NoContinueButton;
        // The arrow sits 80 units along both axes from the button centre.
        config.tutorialArrow = new TutorialArrowConfig() { arrowAngle = 45, arrowSize = 100, arrowPosition = hintPosition + Vector2.one * 80 };
        var circle = CircleConfig.createOval(hintPosition, new Vector2(60, 65));
        var overlay = createCircleOverlayStatic(level_scene, level_scene.levelTutorialCircle, Translation._("We have something powerful! Let's click here to activate this booster!"),
            circle, config);

        level_scene._animation.setHintInfo(null);
        // An empty list of allowed swipe points keeps the board out of play while the button is
        // circled.
        level_scene.user_input.setOnlySwipePoints(new List<Point>());

        overlay.signalSkipTutorialClick.AddListener(skip);
        overlay.signalContinueTutorialClick.AddListener(skip);

        showMoveOverlay(overlay, null);
    }

    void step2()
    {
        tutorial_status.moveToStep(2);

        var main_target = new Point(4, 2);
        // The same start and end point makes this a tap on (4,2). Unlike the bomb tutorial, no
        // punch targets are listed.
        var move = new GameMove(main_target, main_target, lock_booster_from_destroy: false);

        var boosterDescription = ProductId.getBoosterInfo(BoosterID).usageDescription;
        var arrowPos = getPointPosition(main_target);

        var config = new TutorialConfig();
        config.hintPosition = TutorialHintPosition.Bottom;
        config.textBlockDesign = TutorialTextBlockDesign.NoContinueButton;
        // The arrow angle is -45 with offset (+65, -65), so the y offset has the opposite sign to
        // the x offset.
        config.tutorialArrow = new TutorialArrowConfig() { arrowAngle = -45, arrowSize = 100, arrowPosition = arrowPos + new Vector2(65, -65) };

        var overlay = createMoveOverlay(boosterDescription + " " + Translation._("Let's try here!"), move, config);
        overlay.signalSkipTutorialClick.AddListener(skip);
        overlay.signalContinueTutorialClick.AddListener(skip);

        showMoveOverlay(overlay, move);
    }

    protected override void onEndAdditionalAction()
    {
        // Restores the flag set in step 1 once the tutorial ends.
        level_scene.no_booster_tutorial = false;
    }

    static void startTutorial(LevelScene scene)
    {
        LevelTutorial_BoosterStripes tutorial = new LevelTutorial_BoosterStripes(scene);
        tutorial.start();
    }

    public static LevelTutorialRunner Tutorial()
    {
        var runner = new LevelTutorialRunner(startTutorial);
        return runner;
    }
}
