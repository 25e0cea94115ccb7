/*
 * Points the player at the sale icon on the level map once per run while the StarterPack sale is
 * active. The runner starts it on the next frame; it blocks all input except the sale icon and
 * shows an oval cutout with an arrow. Tapping the icon ends the tutorial, while skip or continue
 * first calls the runner's callback and then ends it.
 */
using System;

using UnityEngine;

using Random = UnityEngine.Random;


public class Tutorial_StarterPack
{
    private ChooseLevelScene scene;
    private CallbackVoid callback;

    private Tutorial tutorial;
    private BlockGUI blockGUI;

    /// <summary>
    /// Static, so it holds for the life of the process and one showing blocks every later check.
    /// </summary>
    private static bool AlreadyShown = false; 

    private void onEnd()
    {
        if(tutorial != null)
        {
            tutorial.hide();
        }
        if(blockGUI != null)
        {
            blockGUI.unblockGUI();
        }
        callback = null;
        scene = null;
        AlreadyShown = true;
    }
    
    private void onSkip()
    {
        // onEnd nulls the callback, so a repeated skip does not call it again.
        if(callback != null)
        {
            callback();
        }
        onEnd();
    }

    private void start()
    {
        var saleIcon = scene.saleIcon;
        var center_pos = LevelTutorial.getCenterPosition(scene, saleIcon.gameObject);
        
        blockGUI = new BlockGUI(scene.gameObject);
        blockGUI.ignoreLayer(saleIcon.gameObject);

        var config = new TutorialConfig();
        config.hintPosition = TutorialHintPosition.Center;
        config.tutorialArrow = new TutorialArrowConfig
        {
            arrowAngle = -45,
            arrowSize = 150,
            arrowPosition = center_pos + new Vector2(120, -120)
        };
        config.textBlockDesign = TutorialTextBlockDesign.NoContinueButton;
        // Radii of 100 and 70 give a 200 by 140 clear oval; the arrow sits 120 right of and 120
        // below the icon centre, angled at -45 degrees.
        var circle = LevelTutorial.CircleConfig.createOval(center_pos, new Vector2(100, 70));
        tutorial = LevelTutorial.createCircleOverlayStatic(scene, scene.levelTutorialCircle, Translation._("There is a special offer for you. Try it!"), circle, config);

        tutorial.signalSkipTutorialClick.AddListener(onSkip);
        tutorial.signalContinueTutorialClick.AddListener(onSkip);

        saleIcon.signalOnClick.AddListener(onEnd);
        // Marked as shown as soon as it starts, so the checker rejects it even if onEnd is never
        // reached.
        AlreadyShown = true;
    }

    private static void startTutorial(ChooseLevelScene scene, CallbackVoid callback)
    {
        var tutorial = new Tutorial_StarterPack
        {
            scene = scene,
            callback = callback
        };
        EachSecond.onNextFrame(new CallbackVoid(tutorial.start));
    }

    private static bool isTimeForTutorial(int next_level, int tutorial_level)
    {
        if(AlreadyShown)
        {
            return false;
        }

        if(next_level == tutorial_level && SaleManager.Instance.isSaleActive("StarterPack"))
        {
            return true;
        }
        
        return false;
    }

    public static ChooseTutorialRunner onBeforeLevel(int level)
    {
        return new ChooseTutorialRunner(
            (scene, callback) => { startTutorial(scene, callback); },
            (next_level_id) => isTimeForTutorial(next_level_id, level));
    }
}
