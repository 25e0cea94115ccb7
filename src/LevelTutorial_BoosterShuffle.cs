/*
 * Runs a one-step level tutorial that points at the Shuffle booster button and ends when the
 * player uses the booster or the next board animation finishes. The static Tutorial() hands
 * startTutorial to a runner, which builds the instance and calls start. start wires the listeners
 * and enters step1. The booster is made unlimited and no_booster_tutorial stays raised until
 * onEndAdditionalAction clears it.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelTutorial_BoosterShuffle : LevelTutorial
{
    const string TutorialID = "17-Level";
    const Booster BoosterID = Booster.Shuffle;

    private LevelTutorial_BoosterShuffle(LevelScene scene) :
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
        // Both the animation signal and the booster-used signal land here. The ended check makes
        // signals that arrive after completion do nothing, and step 1, the only step, passes.
        if (!this.ended)
        {
            if (this.tutorial_status.getStep() == 1)
            {
                this.passed();
            }
        }
    }

    void step1()
    {
        // Using the booster counts as finishing step 1, whether or not an animation follows.
        this.level_scene.signalBoosterUsed.AddListener((Booster booster) => 
        {
            onAnimationEnd();
        });

        level_scene.panel.boosterPanel.makeBoosterUnlimited(BoosterID);
        level_scene.no_booster_tutorial = true;

        tutorial_status.startTutorial();

        Vector2 booster_button_position = getCenterPosition(level_scene.panel.boosterPanel.getBoosterButton(BoosterID).gameObject);

        Tutorial tutorial = createCircleOverlay(Translation._("I have another booster for you. You can shuffle the fruits on the table anytime."), CircleConfig.createOval(booster_button_position, new Vector2(60, 65)),
            new TutorialConfig { hintPosition = TutorialHintPosition.Center, textBlockDesign = TutorialTextBlockDesign.NoContinueButton, tutorialArrow = new TutorialArrowConfig { arrowAngle = 135, arrowSize = 100, arrowPosition = booster_button_position + new Vector2(-80, 80) } });

        this.level_scene._animation.setHintInfo(null);
        // While the overlay points at the button, hints are cleared and the allowed swipe points
        // are set to an empty list.
        this.level_scene.user_input.setOnlySwipePoints(new List<Point>());

        // Skip and continue both skip the tutorial.
        tutorial.signalSkipTutorialClick.AddListener(skip);
        tutorial.signalContinueTutorialClick.AddListener(skip);

        showMoveOverlay(tutorial, null);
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
        LevelTutorial_BoosterShuffle tutorial = new LevelTutorial_BoosterShuffle(scene);
        tutorial.start();
    }

    public static LevelTutorialRunner Tutorial()
    {
        return new LevelTutorialRunner(startTutorial);
    }
}
