/*
 * Teaches the bomb booster in two steps. Step 1 makes the booster unlimited, circles its button
 * and allows no board swipes; using the booster then moves on to step 2. Step 2 points at (0,3) as
 * a single-tap move with eight punch targets. The animation after that move passes the tutorial,
 * and onEndAdditionalAction clears the no_booster_tutorial flag set in step 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelTutorial_BoosterBomb : LevelTutorial
{
    const string TutorialID = "9-Level";
    const Booster BoosterID = Booster.Bomb;

    LevelTutorial_BoosterBomb(LevelScene scene) : base(TutorialID, scene)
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
        // step 2 the same listener leads to passed.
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
        // The arrow sits 80 units along both axes from the button centre, at 45 degrees.
        config.tutorialArrow = new TutorialArrowConfig() { arrowAngle = 45, arrowSize = 100, arrowPosition = hintPosition + Vector2.one * 80 };
        var circle = CircleConfig.createOval(hintPosition, new Vector2(60, 65));
        var overlay = createCircleOverlayStatic(level_scene, level_scene.levelTutorialCircle, Translation._("You are playing extremely well! Here is a new Booster which will help you play faster. Let's give it a try!"),
            circle, config);

        level_scene._animation.setHintInfo(null);
        // An empty list of allowed swipe points means no board move is offered while the button is
        // circled.
        level_scene.user_input.setOnlySwipePoints(new List<Point>());

        overlay.signalSkipTutorialClick.AddListener(skip);
        overlay.signalContinueTutorialClick.AddListener(skip);

        // No move is given because this step is about the button, not the board.
        showMoveOverlay(overlay, null);
    }

    void step2()
    {
        tutorial_status.moveToStep(2);

        var main_target = new Point(0, 3);
        // From and to are the same point, so the move is a single tap on (0,3). The punch list
        // names every other point from (0,0) to (0,8).
        var move = new GameMove(main_target, main_target, punchTarget: new List<Point>() { new Point(0, 0), new Point(0, 1), new Point(0, 2), new Point(0, 4), 
            new Point(0, 5), new Point(0, 6), new Point(0, 7), new Point(0, 8) }, lock_booster_from_destroy: false);

        var boosterDescription = ProductId.getBoosterInfo(BoosterID).usageDescription;
        var arrowPos = getPointPosition(main_target);

        var config = new TutorialConfig();
        config.hintPosition = TutorialHintPosition.Bottom;
        config.textBlockDesign = TutorialTextBlockDesign.NoContinueButton;
        // The arrow is offset 65 along both axes from the target cell's position.
        config.tutorialArrow = new TutorialArrowConfig() {arrowAngle = 45, arrowSize = 100, arrowPosition = arrowPos + Vector2.one * 65 };
        
        var overlay = createMoveOverlay(boosterDescription + " " + Translation._("Let's try here!"), move, config);
        overlay.signalSkipTutorialClick.AddListener(skip);
        overlay.signalContinueTutorialClick.AddListener(skip);

        showMoveOverlay(overlay, move);
    }

    protected override void onEndAdditionalAction()
    {
        level_scene.no_booster_tutorial = false;
    }

    static void startTutorial(LevelScene scene)
    {
        LevelTutorial_BoosterBomb tutorial = new LevelTutorial_BoosterBomb(scene);
        tutorial.start();
    }

    public static LevelTutorialRunner Tutorial()
    {
        var runner = new LevelTutorialRunner(startTutorial);
        return runner;
    }
}
