/*
 * Starts and displays the grow-up event on the level-choice scene; on any other scene it just
 * continues. When the event can start, it is started and an intro task animation and then a
 * tutorial take over the callback. Otherwise the callback is invoked right after the nest building
 * is set up. The nest's look reflects whether the event is running. While it runs, clicking the
 * nest opens the animal popup, whose play button reports back to the scene.
 */
using Sources.Builder.Tutorials;
using UnityEngine;

public class GrowUpEventRoute
{
  const string TASK_INTRO_ID = "event-growup-intro";

  //-----------------------------------------------------------------
  public static void miniRoute(GameScene scene, MiniRouteParams args, CallbackVoid callback)
  {
    var chooseLevelScene = scene as ChooseLevelScene;
    
    if (chooseLevelScene != null)
    {
      // Decides who continues the chain: the intro chain when true, the check at the end when
      // false.
      bool justStartedGrowUpEvent = GrowUpEventManager.Instance.canStartGrowUpEvent();

      if (justStartedGrowUpEvent)
      {
        GrowUpEventManager.Instance.startGrowUpEvent();
        // The setup below does not wait for the intro; the callback belongs to the intro and
        // tutorial chain from here.
        showGrowUpEventIntro(chooseLevelScene, callback);
      }

      bool isGrowUpEventNow = GrowUpEventManager.Instance.isGrowUpEventNow();
      
      initNest(chooseLevelScene, isGrowUpEventNow);
      if (isGrowUpEventNow)
      {
        chooseLevelScene.showGrowUpEvent();
      }

      // Skipped after starting the intro so the callback is not invoked twice.
      if (!justStartedGrowUpEvent)
        callback.Invoke();
    }
    else
      callback.Invoke();
  }
  
  //-----------------------------------------------------------------
  static void showGrowUpEventIntro(
    ChooseLevelScene scene, 
    CallbackVoid callback)
  {
    TaskManager.Instance.startCustomTaskAnimation(TASK_INTRO_ID,
      (bool success) =>
      {
        // The next-task popup is suppressed whether or not the task succeeded.
        if (scene != null)
          scene.noNextTaskPopUp = true;

        if (success)
        {
          showTutorial(scene, callback);
        }
        else
        {
          // On failure the tutorial is skipped and the chain continues directly.
          callback.Invoke();
          Debug.LogError("Custom task wasn't done");
        }
      });
  }

  //-----------------------------------------------------------------
  static void showTutorial(
    ChooseLevelScene scene,
    CallbackVoid callback)
  {
    var tutorial = Tutorial_GrowUpEventIntro.createTutorial();
    tutorial.startTutorial(scene, callback);
  }
  
  //-----------------------------------------------------------------
  static void initNest(ChooseLevelScene scene, bool isGrowUpEventNow)
  {
    var nestBuilding = BuilderTutorialUtilities.getBuildingByType<GrowUpEventNestBuilding>(scene.worldRenderer);

    nestBuilding.changeView(isGrowUpEventNow);

    if (isGrowUpEventNow)
    {
      // Only while the event runs does a nest click open the animal popup.
      nestBuilding.signalOnNestClick.AddListener(() =>
      {
        openAnimalPopUp(scene);
      });
    }
  }
  
  //-----------------------------------------------------------------
  static void openAnimalPopUp(ChooseLevelScene scene)
  {
    AnimalEventPopUp.createPopUp(scene, (popup) =>
    {
      popup.signalOnPlayClick.AddListener(()=>
      {
        onAnimalPopUpClick(scene);
      });
    });
  }

  //-----------------------------------------------------------------
  private static void onAnimalPopUpClick(ChooseLevelScene scene)
  {
    if (scene != null)
      scene.onAnimalEventPopUpClick();
  }
}
