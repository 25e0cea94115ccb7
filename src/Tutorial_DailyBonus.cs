/*
 * Tutorial pointing at the daily-bonus wheel on the level-choice screen. The runner from
 * onBeforeLevel passes only for the given level, while the daily bonus is due and before the
 * tutorial has been shown in this process. start runs a frame later. It blocks the GUI except the
 * wheel button and shows a circular overlay with an arrow and hint text. Tapping the wheel closes
 * the tutorial without invoking the callback, while skip or continue invoke the callback and then
 * close it.
 */
using UnityEngine;

/// <summary>
/// Обучение с колесиком
/// </summary>
public class Tutorial_DailyBonus
{
    ChooseLevelScene scene;
    
    CallbackVoid callback = null;
    
    Tutorial tutorial;
    BlockGUI blockGUI;
    
    GGButton button = null;
    
    /// <summary>
    /// Static and never saved, so the tutorial can appear once per process run and again after a
    /// restart.
    /// </summary>
    static bool AlreadyShown = false;
    
    void onEnd()
    {
        if (tutorial != null)
            tutorial.hide();

        if (blockGUI != null)
            blockGUI.unblockGUI();

        if (button != null)
        {
            // The listener is removed so that later taps on the wheel no longer call onEnd.
            button.signalOnClick.RemoveListener(onEnd);
            button = null;
        }
        
        callback = null;
        scene = null;

        AlreadyShown = true;
    }

    /// <summary>
    /// The callback runs before onEnd, because onEnd clears it.
    /// </summary>
    void onSkip()
    {
        if (callback != null)
            callback();
        
        onEnd();
    }
    
    void start()
    {
        button = scene.wheelButton;

        var button_pos = LevelTutorial.getCenterPosition(scene, button.gameObject);
        
        blockGUI = new BlockGUI(scene.gameObject);
        // Every other control in the scene is blocked; only the wheel stays usable.
        blockGUI.ignoreLayer(button.gameObject);

        var config = new TutorialConfig();
        config.hintPosition = TutorialHintPosition.Center;
        config.textBlockDesign = TutorialTextBlockDesign.NoContinueButton;
        config.tutorialArrow = new TutorialArrowConfig()
        {
            arrowAngle = -45,
            arrowSize = 150,
            arrowPosition = button_pos + new Vector2(120, -120), 
        };

        var cfg = LevelTutorial.CircleConfig.createCircle(button_pos, 70);

        tutorial = LevelTutorial.createCircleOverlayStatic(scene, scene.levelTutorialCircle, Translation._("Open the game every day to get prizes from the magic wheel!"), cfg, config);

        tutorial.signalSkipTutorialClick.AddListener(onSkip);
        tutorial.signalContinueTutorialClick.AddListener(onSkip);
        
        button.signalOnClick.AddListener(onEnd);
        
        // Set at start as well, so isTimeForTutorial returns false while the tutorial is still on
        // screen.
        AlreadyShown = true;
    }
    
    static void startTutorial(ChooseLevelScene scene, CallbackVoid callback)
    {
        // Starting is deferred to the next frame through EachSecond.onNextFrame.
        EachSecond.onNextFrame( new Tutorial_DailyBonus() 
                               { scene = scene, callback = callback}.start);
    }

    static bool isTimeForTutorial(int next_level, int tutorial_level)
    {
        if (AlreadyShown)
            return false;
        
        if (next_level == tutorial_level)
        {
            if (DailyBonusManager.Instance.isDailyBonusTime())
                return true;
        }
        
        return false;
    }
	
    public static ChooseTutorialRunner onBeforeLevel(int level)
    {
        return new ChooseTutorialRunner(
            delegate(ChooseLevelScene scene, CallbackVoid callback)
            {
                startTutorial(scene, callback);
            },
            delegate(int next_level_id)
            {
                return isTimeForTutorial(next_level_id, level);
            });
    }

}
