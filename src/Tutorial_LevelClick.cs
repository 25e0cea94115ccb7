/*
 * Runs the level-select tutorial that points the player at the task button and then at the play
 * button. A runner from onBeforeLevel starts it on the next frame with a dialog, after which
 * showTasksButton blocks input except on the task icon and circles that icon. Opening the tasks
 * popup, finishing a task or pressing skip all lead to showNextLevelTutorial, which blocks input
 * except on the play button and circles it. Pressing play or continue ends the tutorial. onEnd
 * clears the scene reference, so any late callback that reaches showNextLevelTutorial does
 * nothing.
 */
using UnityEngine;

using System.Collections;

public class Tutorial_LevelClick
{
    private ChooseLevelScene scene;
    private Tutorial tutorial;
    private BlockGUI blockGUI;

    private void onEnd()
    {
        disableActiveTutorial();
        // With scene set to null, showNextLevelTutorial returns early and disableActiveTutorial
        // skips the hook reset.
        scene = null;
    }

    /// <summary>
    /// Undoes what showTasksButton and showLevelOverlay set up: visitor heroes back on, overlay and
    /// input block removed, task icon and play button click hooks cleared.
    /// </summary>
    private void disableActiveTutorial()
    {
        WorldHerosController.isTurnedOff = false;
        clearOverlays();
        if(scene != null)
        {
            scene.taskIcon.hookOnClick = null;
            scene.playButton.hookOnClick = null;
        }
    }

    private void onTasksSkip()
    {
        FirstSession.logFirstSessionStep(FirstSessionEvent.Task1_PopUpOpened_Skip);
        FirstSession.logFirstSessionStep(FirstSessionEvent.Task1_Start_NotOpenedPopUp);
        FirstSession.logFirstSessionStep(FirstSessionEvent.Level2_OpenTutorial_AfterSkip);
        disableActiveTutorial();
        showNextLevelTutorial();
    }

    private void onTaskPopUpClose()
    {
        FirstSession.logFirstSessionStep(FirstSessionEvent.Task1_PopUpOpened_UnknownSkip);
        FirstSession.logFirstSessionStep(FirstSessionEvent.Task1_Start_Skip);
        FirstSession.logFirstSessionStep(FirstSessionEvent.Level2_OpenTutorial_AfterPopUp);
        // There is no disableActiveTutorial call here because showTasksPopUp already cleared the
        // overlay and the input block before opening the popup.
        showNextLevelTutorial();
    }

    private void onTaskFinished()
    {
        FirstSession.logFirstSessionStep(FirstSessionEvent.Task1_PopUpOpened_UnknownSkip);
        FirstSession.logFirstSessionStep(FirstSessionEvent.Task1_Start_UnknownSkip);
        FirstSession.logFirstSessionStep(FirstSessionEvent.Level2_OpenTutorial_AfterTask);
        disableActiveTutorial();
        showNextLevelTutorial();
    }

    private void clearOverlays()
    {
        if(tutorial != null)
        {
            tutorial.hide();
            tutorial = null;
        }
        if(blockGUI != null)
        {
            blockGUI.unblockGUI();
            blockGUI = null;
        }
    }
    
    private static bool isTimeForTutorial(int next_level, int tutorial_level)
    {
        // True only when the next level is the configured one and at least one star has been
        // collected.
        if(next_level == tutorial_level)
        {
            return TaskManager.Instance.getStarsQuantity() >= 1;
        }
        return false;
    }

    private void showTasksPopUp()
    {
        clearOverlays();
        var scene = this.scene;
        if(scene != null)
        {
            scene.noNextTaskPopUp = true;
        }
        // When the user closes the popup, onTaskPopUpClose runs and moves on to the play-button
        // step.
        TaskPopUp.showTasksPopUp(new TaskPopUp.Params
        {
            showTutorialArrow = true,
            onUserInitiatedClose = new CallbackVoid(onTaskPopUpClose)
        }, scene);
    }
    
    IEnumerator showLevelOverlay(Transform node)
    {
        // Waits two frames before measuring, so the bounds reflect the widget after those frames'
        // updates rather than at the moment the coroutine starts.
        yield return 0;
        yield return 0;

        UIWidget widget = node.gameObject.GetComponent<UIWidget>();

        var bounds = widget.CalculateBounds(scene.transform);
        var center = new Vector2(bounds.center.x, bounds.center.y);
        // The radius is half the widget's width, and the clear circle is 1.5 times that. A widget
        // 100 wide gives extents of 50, a radius of 75 and a 150 by 150 cutout, with the arrow
        // placed 100 units left of and above the centre at 135 degrees.
        var radius = bounds.extents.x;

        tutorial = LevelTutorial.createCircleOverlayStatic(
            scene,
            scene.levelTutorialCircle,
            Translation._("Let's click here to open the Level!"),
            LevelTutorial.CircleConfig.createCircle(center, radius * 1.5f),
            new TutorialConfig
            {
                hintPosition = TutorialHintPosition.Center,
                textBlockDesign = TutorialTextBlockDesign.WithContinueButton,
                tutorialArrow = new TutorialArrowConfig
                {
                    arrowAngle = 135,
                    arrowPosition = center + new Vector2(-1, 1) * radius * 2,
                    arrowSize = 150
                }
            }
        );
        
        // The level step cannot be skipped; skip and continue both just end the tutorial.
        tutorial.content.skipButton.gameObject.SetActive(false);

        tutorial.signalSkipTutorialClick.AddListener(onEnd);
        tutorial.signalContinueTutorialClick.AddListener(onEnd);

        scene.playButton.hookOnClick = new CallbackVoid(onEnd);
        scene.hideTutorialArrows();
    }
    
    IEnumerator showTasksOverlay(Transform node)
    {
        yield return 0;
        yield return 0;

        UIWidget widget = node.gameObject.GetComponent<UIWidget>();

        var bounds = widget.CalculateBounds(scene.transform);
        var center = new Vector2(bounds.center.x, bounds.center.y);
        // Measured the same way as in showLevelOverlay, but the arrow sits up and to the right at
        // 45 degrees.
        var radius = bounds.extents.x;

        tutorial = LevelTutorial.createCircleOverlayStatic(
            scene,
            scene.levelTutorialCircle,
            Translation._("Let's click here to view active tasks!"),
            LevelTutorial.CircleConfig.createCircle(center, radius * 1.5f),
            new TutorialConfig
            {
                hintPosition = TutorialHintPosition.Center,
                textBlockDesign = TutorialTextBlockDesign.NoContinueButton,
                tutorialArrow = new TutorialArrowConfig
                {
                    arrowAngle = 45,
                    arrowPosition = center + Vector2.one * radius * 2,
                    arrowSize = 150
                }
            }
        );

        tutorial.signalSkipTutorialClick.AddListener(onTasksSkip);
        tutorial.signalContinueTutorialClick.AddListener(onEnd);

        // A click on the task icon calls showTasksPopUp, and a finished task calls onTaskFinished;
        // both lead on to the play-button step.
        scene.taskIcon.hookOnClick = new CallbackVoid(showTasksPopUp);

        scene.actionViewer.signalOnTaskFinished.AddListener(onTaskFinished);
    }

    private void showNextLevelTutorial()
    {
        if(scene == null)
        {
            return;
        }
        // Drops the task-finished listener so that finishing another task later does not restart
        // this step.
        scene.actionViewer.signalOnTaskFinished.RemoveListener(onTaskFinished);
        
        blockGUI = new BlockGUI(scene.gameObject);
        // Everything under the scene is blocked except the play button's colliders.
        blockGUI.ignoreLayer(scene.playButton.gameObject);

        scene.StartCoroutine(showLevelOverlay(scene.playButton.transform));
    }

    private void showTasksButton()
    {
        // Visitor heroes stay off until disableActiveTutorial turns them back on.
        WorldHerosController.isTurnedOff = true;
        blockGUI = new BlockGUI(scene.gameObject);
        blockGUI.ignoreLayer(scene.taskIcon.gameObject);

        scene.StartCoroutine(showTasksOverlay(scene.taskIcon.transform));

        scene.taskIcon.arrow.gameObject.SetActive(false);

        FirstSession.logFirstSessionStep(FirstSessionEvent.Task1_HighlightTaskButton);
    }

    private void start()
    {
        FirstSession.logFirstSessionStep(FirstSessionEvent.Task1_StartDialog);
        TutorialManager.showDialog(scene, "loc1-ticketoffice-sweepleaves", new CallbackVoid(showTasksButton));
    }
    
    private static void startTutorial(ChooseLevelScene scene)
    {
        var tutorial = new Tutorial_LevelClick
        {
            scene = scene
        };
        EachSecond.onNextFrame(new CallbackVoid(tutorial.start));
    }

    public static ChooseTutorialRunner onBeforeLevel(int level)
    {
        return new ChooseTutorialRunner(
            (scene, callback) => { startTutorial(scene); },
            (next_level_id) => isTimeForTutorial(next_level_id, level));
    }
}
