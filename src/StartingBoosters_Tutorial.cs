/*
 * One-time tutorial for a starting booster, shown on the level-choice screen. onBeforeLevel
 * returns a ChooseTutorialRunner. Its check passes only for the given level while the booster's
 * KeyValue flag is unset. Its start opens that level's pop-up in tutorial mode, blocks the pop-up
 * except the booster button, and circles the button with an arrow and the booster description.
 * onEnd removes the overlay and block, runs the callback at most once, and writes the flag so the
 * tutorial is not offered again.
 */
using UnityEngine;

public class StartingBoosters_Tutorial
{
    LevelInfo level_info;
    ChooseLevelScene scene;

    Booster booster;
    CallbackVoid callback;

    Tutorial tutorial;
    BlockGUI blockGUI;

    void onEnd()
    {
        if (tutorial != null)
            tutorial.hide();

        if (blockGUI != null)
            blockGUI.unblockGUI();

        if (callback != null)
            callback();

        // The callback is cleared after use, so a second onEnd from another signal does not call
        // it twice.
        callback = null;
        scene = null;

        KeyValue.writeInt(TutorialID(booster), 1);
    }

    void onPopUpOpened(LevelPopUp pop_up)
    {
        // The flag is written as soon as the pop-up opens, so closing it by any route still stops
        // the tutorial from repeating.
        KeyValue.writeInt(TutorialID(booster), 1);

        var startPanel = pop_up.startingBoosterPanel;

        if (startPanel != null)
        {
            startPanel.uncheckAll();

            // When the pop-up has no start panel or no button for this booster, nothing is shown
            // and onEnd is not called from here.
            var target = startPanel.getBoosterButton(booster);

            if (target != null)
            {
                blockGUI = new BlockGUI(scene.gameObject);
                blockGUI.blockLayer(pop_up.gameObject);
                blockGUI.ignoreLayer(target.gameObject);

                var target_pos = LevelTutorial.getCenterPosition(scene, target.gameObject);

                var tutorial_text = BoosterManager.Instance.getBoosterDescription(booster).description;

                var circular_config = LevelTutorial.CircleConfig.createOval(target_pos, new Vector2(60, 65));
                var config = new TutorialConfig();
                config.hintPosition = TutorialHintPosition.UpperEdge;
                config.textBlockDesign = TutorialTextBlockDesign.NoContinueButton;
                config.tutorialArrow = new TutorialArrowConfig()
                {
                    arrowAngle = 45,
                    arrowSize = 100,
                    arrowPosition = target_pos + Vector2.one*80,
                };

                tutorial = LevelTutorial.createCircleOverlayStatic(pop_up, scene.levelTutorialCircle, tutorial_text, circular_config, config);

                target.signalOnClick.AddListener(
                    delegate(Booster arg0)
                    {
                        // The button's click passes the booster it belongs to, and only a click on
                        // this booster ends the tutorial.
                        if (arg0 == booster)
                            onEnd();
                    });

                tutorial.signalContinueTutorialClick.AddListener(onEnd);
                tutorial.signalSkipTutorialClick.AddListener(onEnd);
            }
        }


    }
	
	void start()
	{
		if (BoosterManager.Instance.getBoosterQuantity(booster) == 0)
        {
			// Having none of the booster ends the tutorial at once and still writes the flag, so
			// it is never offered for this booster.
			onEnd();
			return;
		}
		
		var args = new LevelPopUp.Params();
        args.tutorialMode = true;

        // openLevelPopUp returning false also ends the tutorial and runs the callback.
        if (!scene.openLevelPopUp(level_info.levelId, args, onPopUpOpened))
        {
            onEnd();
        }
	}
	
	static string TutorialID(Booster booster)
	{
		// Builds one key per booster from its enum value: a value of 3 gives
		// "Tut-Starting-Booster-3".
		return "Tut-Starting-Booster-" + (int)booster;
	}
	
	static bool isTimeForTutorial(int next_level, int tutorial_level, Booster booster)
	{
		if (next_level == tutorial_level)
		{
            // A missing flag reads as 0, meaning the tutorial has not been shown.
            if (KeyValue.readInt(TutorialID(booster), 0) == 0)
                return true;
		}
		
		return false;
	}
	
	static void startTutorial(ChooseLevelScene scene, Booster booster, int level, CallbackVoid callback)
	{
		var info = LevelManager.Instance.getLevelById(level);
		if (info == null)
		{
			// An unknown level skips straight to the callback without writing the flag, so the
			// check can pass again later.
			callback();
			return;
		}
		
		var tutorial = new StartingBoosters_Tutorial();
		tutorial.booster = booster;
		tutorial.callback = callback;
		tutorial.level_info = info;
		tutorial.scene = scene;
		
		tutorial.start();
	}

    public static ChooseTutorialRunner onBeforeLevel(int level, Booster booster)
	{
		return new ChooseTutorialRunner(
		           delegate(ChooseLevelScene scene, CallbackVoid callback) 
		           {
			startTutorial(scene, booster, level, callback);
		           },
		           delegate(int next_level_id) 
		           {
			return isTimeForTutorial(next_level_id, level, booster);
		           });
	}
}
