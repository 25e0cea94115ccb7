/*
 * Intro tutorial that points at the grow-up event's nest building on the world map. The runner
 * from createTutorial always reports it is time. start runs a frame later and finds the nest
 * building. It then turns off world heroes, blocks the GUI, moves the camera toward the nest, and
 * shows a hint without an overlay, with an arrow above the nest. Skipping or tapping the nest
 * finishes it: scene state is restored, both listeners and the overlays are removed, and the
 * callback runs. A later finish signal is ignored because scene is cleared on the first.
 */
using UnityEngine;
using Sources.Builder.Tutorials;

public class Tutorial_GrowUpEventIntro
{
    ChooseLevelScene scene;

    Tutorial tutorial;
    BlockGUI blockGUI;

    IsoInput input;
    GrowUpEventNestBuilding nestBuilding;

    /// <summary>
    /// The Vector3 literal converts to a Vector2, keeping only an upward offset of 120.
    /// </summary>
    readonly Vector2 MOVE_ARROW = new Vector3(0, 120);

    CallbackVoid callback;

    void start()
    {
        input = scene.worldRenderer.input;
        nestBuilding = BuilderTutorialUtilities.getBuildingByType<GrowUpEventNestBuilding>(scene.worldRenderer);
		
		// input and nestBuilding must be set before startTutorial, because the camera and arrow
		// steps read them.
		startTutorial();
    }

    static void startTutorial(ChooseLevelScene scene, CallbackVoid callback)
    {
        EachSecond.onNextFrame(new Tutorial_GrowUpEventIntro {scene = scene, callback = callback}.start);
    }

    static bool isTimeForTutorial()
    {
        return true;
    }

    void startTutorial()
    {
        scene.onDialogStarted();
        WorldHerosController.isTurnedOff = true;
        blockGUI = new BlockGUI(scene.gameObject);
        BuilderTutorialUtilities.prepareSceneForTutorialStart(scene);

        // The camera moves before highlightNest, which converts the nest's map position to screen
        // space through input.
        input.setCameraPosition(getCameraPosition(), false);
        TutorialConfig config = new TutorialConfig
        {
            hintPosition = TutorialHintPosition.Bottom_Center,
            textBlockDesign = TutorialTextBlockDesign.NoContinueButton,
            tutorialArrow = new TutorialArrowConfig()
            {
                arrowAngle = 90,
                arrowSize = 115,
                arrowPosition = Vector2.zero,
            },
        };

        // The tutorial must exist before highlightNest, because getNestOnScreenPosition measures
        // relative to tutorial.transform.
        tutorial = Tutorial.createWithConfig(scene, scene.worldRenderer.tutorialWithoutOverlay, config);
        tutorial.signalSkipTutorialClick.AddListener(onTutorialFinish);

        tutorial.tutorialText = Translation._("Friend, tap the level to help the animal");

        highlightNest();

        nestBuilding.signalOnNestClick.AddListener(onTutorialFinish);
    }

    void clearOverlays()
    {
        if (tutorial != null)
        {
            tutorial.hide();
            tutorial = null;
        }

        if (blockGUI != null)
        {
            blockGUI.unblockGUI();
            blockGUI = null;
        }
    }

    void removeListeners()
    {
        // This runs before clearOverlays, which sets tutorial to null.
        tutorial.signalSkipTutorialClick.RemoveListener(onTutorialFinish);
        nestBuilding.signalOnNestClick.RemoveListener(onTutorialFinish);
    }

    void onTutorialFinish()
    {
        // The first finish clears scene, so a second signal (skip and then a nest tap) does
        // nothing.
        if (scene != null)
        {
            scene.onDialogFinished();
            // WorldHerosController.isTurnedOff is static and was set in startTutorial; it must be
            // reset here or world heroes stay off.
            WorldHerosController.isTurnedOff = false;
            BuilderTutorialUtilities.releaseSceneAfterTutorialEnd(scene);
            removeListeners();
            clearOverlays();
            scene = null;

            if (callback != null)
                callback();
        }
    }

    Vector2 getNestOnScreenPosition(GrowUpEventNestBuilding building)
    {
        var pos = BuilderTutorialUtilities.convertMapToScreenCoordinates(building.transform, input, tutorial.transform);
        return pos;
    }

    void highlightNest()
    {
        var nestScreenPos = getNestOnScreenPosition(nestBuilding);
        setTutorialArrowPosition(nestScreenPos + MOVE_ARROW);
    }

    void setTutorialArrowPosition(Vector2 pos)
    {
        // The arrow's local position is in the tutorial's space, which is the same space
        // getNestOnScreenPosition returns.
        var arrow = tutorial.content.tutorialArrow.transform;
        arrow.localPosition = pos;
        arrow.gameObject.SetActive(true);
    }

    Vector2 getCameraPosition()
    {
        var pos = (Vector2)nestBuilding.gameObject.transform.position;
        // Only y is scaled. A nest at (10, 20) gives a camera target of (10, 14).
        pos.y *= 0.7f;
        return pos;
    }

    public static ChooseTutorialRunner createTutorial()
    {
        return new ChooseTutorialRunner(
            delegate(ChooseLevelScene scene, CallbackVoid callback)
            {
                startTutorial(scene, callback);
            },
            delegate
            {
                return isTimeForTutorial();
            });
    }
}
