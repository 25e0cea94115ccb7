/*
 * Shows the booster-usage tutorial over a level. showUsageTutorial builds the overlay with the
 * booster's usage text, highlights the cells the booster may hit and the booster button, and
 * blocks the rest of the scene UI. A click on the overlay background marks the booster used and
 * re-enables swipes. onEnd, reached through hide, restores the button, unblocks the UI and drops
 * its references, and does this only once.
 */
using UnityEngine;
using System.Collections.Generic;

public class TableTutorial_BoosterUsage
{
	private LevelScene _scene;
	private Booster _booster;

	Tutorial boosterUsagaOverlay;
	bool ended;

	GGButton blackBackground = null;
	/// <summary>
	/// Holds the button's original disabled-colour alpha, saved before it is forced to 1 and put
	/// back by onEnd.
	/// </summary>
	float disabledButtonColor;
	UIButton boosterUIButton;

	void setDefaultDisableTransparency(UIButton uiButton)
	{
		if (uiButton == null)
			return;
		Color uiButtonDisableColor = uiButton.disabledColor;
		uiButtonDisableColor.a = disabledButtonColor;
		uiButton.disabledColor = uiButtonDisableColor;
	}

	void onEnd()
	{
		if (ended)
			return;

		ended = true;

		setDefaultDisableTransparency(boosterUIButton);

		_scene.unblockUI();
		boosterUsagaOverlay.hide();
		_scene = null;
		boosterUsagaOverlay = null;

		// Listeners are removed because the click handler reads _scene, which is now null.
		if (blackBackground != null)
			blackBackground.signalOnClick.RemoveAllListeners();
	}

	public void hide()
	{
		onEnd();
	}

	void start()
	{
		getOverlay();
		drawBlackCover();
		setCloseListener();
	}

	void drawBlackCover()
	{
		BoosterButton boosterButton = _scene.panel.boosterPanel.getBoosterButton(_booster);

		UI2DSprite boosterPanelScreenshot = null;

		if (boosterButton != null)
			boosterPanelScreenshot = boosterButton.GetComponent<UI2DSprite>();
		else
			Debug.LogError("Booster is null");

		List<Point> pointsList = _scene.manager.boosters.getPointsEligibleForBooster();
		_scene.prepareTutorialOverlayForBoosterUsage(boosterUsagaOverlay.tableRenderer, pointsList, boosterPanelScreenshot);

		enableColorOnTheBoosterButton(boosterButton);
	}

	void enableColorOnTheBoosterButton(BoosterButton boosterButton)
	{
		// The UI is blocked even when no booster button was found; onEnd unblocks it either way.
		_scene.blockUI();
		if (boosterButton == null)
			return;

		boosterUIButton = boosterButton.GetComponent<UIButton>();
		Color uiButtonDisableColor = boosterUIButton.disabledColor;
		disabledButtonColor = uiButtonDisableColor.a;
		uiButtonDisableColor.a = 1;
		boosterUIButton.disabledColor = uiButtonDisableColor;

		// The button ends disabled, but with the disabled colour's alpha at 1 it stays fully
		// opaque over the blocked scene.
		boosterButton.isEnabled = true;
		boosterButton.isEnabled = false;
	}

	void getOverlay()
	{
		boosterUsagaOverlay = Tutorial.create(_scene, _scene.tutorialBoosterUsage);
		boosterUsagaOverlay.tutorialText = ProductId.getBoosterInfo(_booster).usageDescription;
	}

	void setCloseListener()
	{
		blackBackground = boosterUsagaOverlay.GetComponent<GGButton>();
		if (blackBackground != null)
		{
			blackBackground.signalOnClick.AddListener(delegate () {
				_scene.manager?.boosters?.markActiveBoosterAsUsed();
				
				ShuffleMatch3Core game = _scene.manager;
				if (game != null)
					game.input.enableSwipe();
				_scene.resumeBoosterPulsing();
				_scene.hideBoosterTutorial();
			});
		}
		else
			UnityEngine.Debug.LogError("GGButton is null.");
	}

	public static TableTutorial_BoosterUsage showUsageTutorial(LevelScene scene, Booster booster_id) {
		var tutorial = new TableTutorial_BoosterUsage();
		tutorial._scene = scene;
		tutorial._booster = booster_id;
		tutorial.start();
		return tutorial;
	}
}
