/*
 * Walks the player through the Swipe booster in four steps: press the booster button, pick the
 * cell at (6,7), place its fruit on the neighbour (6,6), then make three in a row. The step number
 * held in tutorial_status drives onAnimationEnd. Both the board's animation-finished signal and
 * the booster-used signal call it, so each finished animation advances one step. Step 2 also
 * installs a click hook on the shuffle core, so clicking the highlighted cell can jump straight to
 * step 3. The booster is unlimited, and no_booster_tutorial stays raised until the tutorial ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelTutorial_BoosterSwipe : LevelTutorial
{
    const string TutorialID = "14-Level";
    const Booster BoosterID = Booster.Swipe;

    private LevelTutorial_BoosterSwipe(LevelScene scene) :
        base(TutorialID, scene)
    {
    }

    void start()
    {
        this.level_scene.blockUI();

        this.level_scene.manager.signalSwipe.AddListener(this.hideOverlay);
        this.level_scene._animation.signalAnimationFinished.AddListener(this.onAnimationEnd);

        this.step1();
    }

    void onAnimationEnd()
    {
        // Steps advance 1→2→3→4. An animation that ends at step 4, or at any step outside 1–3,
        // passes the tutorial, and signals after the end are ignored.
        if (!this.ended)
        {
            if (this.tutorial_status.getStep() == 1)
            {
                this.step2();
            }
            else
            if (this.tutorial_status.getStep() == 2)
            {
                this.step3();
            }
            else
            if (this.tutorial_status.getStep() == 3)
            {
                this.step4();
            }
            else
            {
                this.passed();
            }
        }
    }

    /// <summary>
    /// Current handler for board clicks; while it is null, clicks are not acted on. Only step2 sets
    /// it, and it is cleared on the way to step3.
    /// </summary>
    Core_Input.HookPointPtr on_cell_click;

    void addOnCellClickHook()
    {
        ShuffleMatch3Core core = level_scene.manager.algorithm.getExtension<ShuffleMatch3Core>(ShuffleMatch3Core.ID);

        // The hook is assigned, not added, so it replaces any earlier hook_setClickPoint on the
        // core. It forwards only non-null points, and only while on_cell_click is set.
        core.input.hook_setClickPoint = (PointPtr point) => 
        {
            if (point != null && on_cell_click != null)
            {
                on_cell_click.Invoke(point);
            }
        };
    }

    void step1()
    {
        this.level_scene.signalBoosterUsed.AddListener((Booster booster) => {
            onAnimationEnd();
        });

        level_scene.panel.boosterPanel.makeBoosterUnlimited(BoosterID);
        level_scene.no_booster_tutorial = true;

        tutorial_status.startTutorial();

        Vector2 booster_button_position = getCenterPosition(level_scene.panel.boosterPanel.getBoosterButton(BoosterID).gameObject);

        Tutorial tutorial = createCircleOverlay(Translation._("When the level is complicated, you can use the Swipe Booster. Click on this button to activate it."), CircleConfig.createOval(booster_button_position, new Vector2(60, 65)),
            new TutorialConfig { hintPosition = TutorialHintPosition.Center, textBlockDesign = TutorialTextBlockDesign.NoContinueButton, tutorialArrow = new TutorialArrowConfig { arrowAngle = 135, arrowSize = 100, arrowPosition = booster_button_position + new Vector2(-80, 80) } });

        this.level_scene._animation.setHintInfo(null);
        this.level_scene.user_input.setOnlySwipePoints(new List<Point>());

        tutorial.signalSkipTutorialClick.AddListener(skip);
        tutorial.signalContinueTutorialClick.AddListener(skip);

        showMoveOverlay(tutorial, null);
    }

    void step2()
    {
        tutorial_status.moveToStep(2);

        addOnCellClickHook();
        Point apply_point = new Point(6, 7);

        // Only a click on (6,7) counts. The handler clears itself before calling step3, so a
        // repeated click cannot run it again.
        this.on_cell_click = (PointPtr point) => 
        {
            if (point.x == apply_point.x && point.y == apply_point.y)
            {
                this.on_cell_click = null;
                step3();
            }
        };

        // Start and end are both (6,7), the single cell the player is asked to pick.
        GameMove move = new GameMove(apply_point, apply_point, null);

        string text = ProductId.getBoosterInfo(Booster.Swipe).usageDescription;
        Tutorial tutorial = createMoveOverlay(text + " " + Translation._("Let's choose this cell!"), 
                                               move, new TutorialConfig { hintPosition = TutorialHintPosition.Bottom, textBlockDesign = TutorialTextBlockDesign.NoContinueButton, tutorialArrow = new TutorialArrowConfig { arrowAngle = -45.0f, arrowSize = 100, arrowPosition = getPointPosition(apply_point) + new Vector2(65, -65) } });

        tutorial.signalSkipTutorialClick.AddListener(skip);
        tutorial.signalContinueTutorialClick.AddListener(skip);

        showMoveOverlay(tutorial, move);
    }

    void step3()
    {
        // Step3 can be reached by the cell click or by an animation ending at step 2. Clearing the
        // handler here covers the second path as well.
        this.on_cell_click = null;

        tutorial_status.moveToStep(3);

        // (6,6) sits directly next to (6,7), the only kind of target the message allows.
        Point apply_point = new Point(6, 6);
        GameMove move = new GameMove(apply_point, apply_point, null);

        Tutorial tutorial = createMoveOverlay(Translation._("Then you should decide where to put the chosen fruit. You can choose only the nearby cell. Let's put this fruit here."), 
                                               move, new TutorialConfig { hintPosition = TutorialHintPosition.Bottom, textBlockDesign = TutorialTextBlockDesign.NoContinueButton, tutorialArrow = new TutorialArrowConfig { arrowAngle = -45.0f, arrowSize = 100, arrowPosition = getPointPosition(apply_point) + new Vector2(65, -65) } });

        tutorial.signalSkipTutorialClick.AddListener(skip);
        tutorial.signalContinueTutorialClick.AddListener(skip);

        showMoveOverlay(tutorial, move);
    }

    void step4()
    {
        tutorial_status.moveToStep(4);

        // Moving the fruit from (6,6) to (6,5) puts it between (5,5) and (7,5), giving three in a
        // row along y = 5.
        GameMove move = new GameMove(new Point(6, 6), new Point(6, 5), new List<Point>() { new Point(5, 5), new Point(7, 5) }, false, true);
        Tutorial tutorial = createMoveOverlay(Translation._("Look! The Booster helped us. Now we can combine these fruits to create a detonation!"), 
                                               move, new TutorialConfig { hintPosition = TutorialHintPosition.Bottom, textBlockDesign = TutorialTextBlockDesign.NoContinueButton });

        tutorial.signalSkipTutorialClick.AddListener(skip);
        tutorial.signalContinueTutorialClick.AddListener(skip);

        showMoveOverlay(tutorial, move);
    }

    /// <summary>
    /// Clears the flag raised in step1 once the tutorial ends.
    /// </summary>
    protected override void onEndAdditionalAction()
    {
        this.level_scene.no_booster_tutorial = false;
    }

    static void startTutorial(LevelScene scene)
    {
        LevelTutorial_BoosterSwipe tutorial = new LevelTutorial_BoosterSwipe(scene);
        tutorial.start();
    }

    public static LevelTutorialRunner Tutorial()
    {
        return new LevelTutorialRunner(startTutorial);
    }
}
