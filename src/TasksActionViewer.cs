/*
 * Plays a task's scripted actions one after another (dialogs, walks, delays, state changes, camera
 * moves, prizes); each action calls back into showNextTask when done, until the list runs out and
 * callCallback ends the run. Three public entry points start a run from the first action, resume
 * after the first timed state change, or replay only the variation choice. They share
 * current_task, next_task_id and callback, so only one run can be active; a call made during a run
 * just invokes its own callback. Choices and timers are approved through TaskManager when
 * sendToServer is set.
 */
using System;
using UnityEngine;
using Isometry;

public class TasksActionViewer : MonoBehaviour
{
    public delegate void CallbackSerTask(SerTask task);
    /// <summary>
    /// Set by OnEnable and cleared by OnDisable only if this instance still holds it.
    /// </summary>
    public static TasksActionViewer Instance = null;

    public WorldRenderer worldRenderer;
    public FloatingDialogViewer floatingDialogViewer;
    public MainDialogViewer mainDialogViewer;
    public IsoInput input;
    public GameScene parentScene;
    public UIPanel uipanel;
    public SomeTimeLaterViewer someTimeLaterViewer;
    /// <summary>
    /// Called with the finished task after the final callback, except in edit-mode runs.
    /// </summary>
    public CallbackSerTask hookOnTaskFinished;
    /// <summary>
    /// When false, state changes are applied locally but not approved through TaskManager.
    /// </summary>
    public bool sendToServer = true;

    [NonSerialized]
    public SignalVoid signalOnTaskStarted = new SignalVoid();
    [NonSerialized]
    public SignalVoid signalOnTaskFinished = new SignalVoid();

    /// <summary>
    /// Non-null while a run is active; the entry points check it to refuse a second run.
    /// </summary>
    SerTask current_task;
    bool current_edit_mode = false;
    /// <summary>
    /// Index of the next action in current_task.actions that showNextTask will play.
    /// </summary>
    int next_task_id;
    CallbackVoid callback;
    /// <summary>
    /// While true, centerCameraOnGroup leaves the camera on the followed hero; reset when a run
    /// ends.
    /// </summary>
    bool follow_camera_on = false;

    void Awake()
    {
        // The panel is shown only while a run is active.
        uipanel.gameObject.SetActive(false);
    }

    void callCallback()
    {
        // Ends a run: state is captured and cleared before any callback runs, so the final
        // callback or the hook can start a new run without being refused.
        input.followTransform(null);
        SerTask lastTask = current_task;
        var editModeTemp = current_edit_mode;

        current_task = null;
        current_edit_mode = false;
        follow_camera_on = false;
        uipanel.gameObject.SetActive(false);

        if (callback != null)
        {
            CallbackVoid finishedCallback = callback;
            // Cleared before invoking, so a second callCallback in the same run does not call it
            // or onTasksFinished again.
            callback = null;
            onTasksFinished();
            finishedCallback();
        }

        // The hook runs after the final callback and is skipped for variation edits, using the
        // values captured before the reset.
        if (lastTask != null && hookOnTaskFinished != null && !editModeTemp)
        {
            hookOnTaskFinished(lastTask);
        }
    }

    void onTasksStarted()
    {
        // Pauses hero animations and stops floating dialogs for the length of the run;
        // onTasksFinished resumes the animations.
        signalOnTaskStarted.Invoke();
        worldRenderer.heroesController.pauseHeroesAnimations();
        floatingDialogViewer.stopDialogs();
    }

    void onTasksFinished()
    {
        signalOnTaskFinished.Invoke();
        worldRenderer.heroesController.resumeHeroesAnimations();
    }

    public void showTaskActions(SerTask task, CallbackVoid finalCallback)
    {
        // A run is already active: the caller is completed at once and this task is not played.
        if (current_task != null)
        {
            finalCallback();
            return;
        }

        onTasksStarted();

        current_task = task;
        // Start from the first action; showNextTask then advances one action at a time.
        next_task_id = 0;
        callback = finalCallback;
        uipanel.gameObject.SetActive(true);
        showNextTask();
    }

    /// <summary>
    /// Returns the index just after the first ChangeStateWithTimer, or the action count if there is
    /// none: for [MoveTo, ChangeStateWithTimer, BigDialog] it returns 2, so a resumed run plays
    /// only BigDialog.
    /// </summary>
    int getContinueTimerNextTaskId(SerTask task)
    {
        var len = task.actions.Count;
        for (int task_id = 0; task_id < len; task_id++)
        {
            var n_task = task.actions[task_id];
            if (n_task.type == TaskActionType.ChangeStateWithTimer)
            {
                return task_id + 1;
            }
        }
        return task.actions.Count;
    }

    public void continueTaskActionAfterTimer(SerTask task, CallbackVoid finalCallback)
    {
        if (current_task != null)
        {
            finalCallback();
            return;
        }

        onTasksStarted();

        current_task = task;
        next_task_id = getContinueTimerNextTaskId(task);
        callback = finalCallback;
        // Removes the countdown shown on the group and cancels its construction push before
        // replaying the remaining actions.
        hideTimer();

        Sources.Managers.PushNotifications.PushNotificationsManager.cancelConstructionPushNotification(task.taskId);

        uipanel.gameObject.SetActive(true);

        // The remaining actions start from the camera-move callback.
        centerCameraOnCurrentGroup(() =>
        {
            showNextTask();
        });
    }

    public void showChangeVariationForTask(SerTask task, CallbackVoid finalCallback)
    {
        if (current_task != null)
        {
            finalCallback();
            return;
        }

        onTasksStarted();

        current_task = task;
        // Edit mode suppresses hookOnTaskFinished and lets the choice pop-up offer No.
        current_edit_mode = true;
        // Setting the index past the end makes showNextTask end the run right after the variation
        // action.
        next_task_id = task.actions.Count;
        callback = finalCallback;
        uipanel.gameObject.SetActive(true);

        centerCameraOnCurrentGroup(() =>
        {
            showOneAction(task.getVariationTask(), true, showNextTask);
        });
    }

    void hideTimer()
    {
        // Does nothing if the task's group is not on the map.
        SerGroup group = worldRenderer.getStateGroup(current_task.groupId);
        if (group != null)
        {
            group.hideTimer();
        }
    }

    void showNextTask()
    {
        // Past the last action the run ends; otherwise the index advances before playing, so the
        // action's callback picks up the following one.
        if (next_task_id >= current_task.actions.Count)
        {
            callCallback();
            return;
        }

        SerTaskAction action = current_task.actions[next_task_id];
        next_task_id++;
        showOneAction(action, false, showNextTask);
    }

    void showOneAction(SerTaskAction action, bool edit_mode, CallbackVoid actionCallback)
    {
        // Every branch except ChangeStateWithTimer hands actionCallback on; ChangeStateWithTimer
        // instead ends the run through callCallback. Unknown types are logged and skipped.
        switch (action.type)
        {
            case TaskActionType.SmallDialog:
                showSmallDialog(action, actionCallback);
                break;
            case TaskActionType.BigDialog:
                showBigDialog(action, actionCallback);
                break;
            case TaskActionType.Delay:
                delayTime(action, actionCallback);
                break;
            case TaskActionType.MoveTo:
                moveTo(action, actionCallback);
                break;
            case TaskActionType.HeroAction:
                heroAction(action, actionCallback);
                break;
            case TaskActionType.ChangeState:
                changeState(action, actionCallback);
                break;
            case TaskActionType.SomeTimeLaterStart:
                showSomeTimeLater(actionCallback);
                break;
            case TaskActionType.SomeTimeLaterHide:
                hideSomeTimeLater(actionCallback);
                break;
            case TaskActionType.CameraFollowHero:
                cameraFollowHero(action, actionCallback);
                break;
            case TaskActionType.ChangeStateChoose:
                changeStateChoose(action, edit_mode, actionCallback);
                break;
            case TaskActionType.ChangeStateTemporary:
                changeStateTemporary(action, actionCallback);
                break;
            case TaskActionType.HideHero:
                hideHero(action, actionCallback);
                break;
            case TaskActionType.ChangeStateWithTimer:
                changeStateWithTimer(action);
                break;
            case TaskActionType.MarkTaskDone:
                markTaskDone(actionCallback);
                break;
            case TaskActionType.FocusOnGroup:
                centerCameraOnCurrentGroup(actionCallback);
                break;
            case TaskActionType.GivePrize:
                showPrizePopUp(action, actionCallback);
                break;
            default:
                Debug.LogWarning("Unsupported action type=" + action.type);
                actionCallback();
                break;
        }
    }

    private SerDialog getDialog(string id)
    {
        return WorldHolder.Instance.dialogs.getDialog(id);
    }

    private void showSmallDialog(SerTaskAction action, CallbackVoid actionCallback)
    {
        SerDialog dialog = getDialog(action.dialogId);
        if (dialog == null)
        {
            Debug.LogWarning("Dialog missing " + action.dialogId);
            actionCallback();
            return;
        }

        Hero3D hero = worldRenderer.heroesController.getHero(action.heroId);
        if (hero == null)
        {
            Debug.LogWarning("Hero not found " + action.heroId);
            actionCallback();
            return;
        }
        var position = hero.walkContorller.isoTr;

        // Blocked dialogs continue the chain when the dialog ends; unblocked ones continue
        // immediately while the dialog keeps showing.
        floatingDialogViewer.startDialog(dialog, position, (bool success) =>
        {
            if (action.blocked)
            {
                actionCallback();
            }
        });

        if (!action.blocked)
        {
            actionCallback();
        }
    }

    private void showBigDialog(SerTaskAction action, CallbackVoid actionCallback)
    {
        SerDialog dialog = getDialog(action.dialogId);
        if (dialog == null)
        {
            Debug.LogWarning("Dialog missing " + action.dialogId);
            actionCallback();
            return;
        }

        // The chain waits until the main dialog finishes, whatever its success flag.
        mainDialogViewer.startDialog(dialog, (bool success) =>
        {
            actionCallback();
        });
    }

    private void moveTo(SerTaskAction action, CallbackVoid actionCallback)
    {
        Hero3D hero = worldRenderer.heroesController.getHero(action.heroId);
        if (hero == null)
        {
            Debug.LogWarning("Hero not found " + action.heroId);
            actionCallback();
            return;
        }

        SerObject target = worldRenderer.getIsoById(action.isoId);
        if (target == null)
        {
            Debug.LogWarning("Iso transform not found " + action.isoId);
        }

        if (action.animated)
        {
            // Corner cutting is turned off for the scripted walk and restored in the walk's
            // callback.
            hero.walkContorller.canCutCorners = false;
            hero.walkContorller.walkTo(target, action.walkTargetAction, (bool success) =>
            {
                hero.walkContorller.canCutCorners = true;
                actionCallback();
            });
        }
        else
        {
            // Non-animated moves place the hero at once and refresh camera follow before
            // continuing.
            hero.walkContorller.walkToImmediate(target, action.walkTargetAction);
            input.updateFollow(true);
            actionCallback();
        }
    }

    private void hideHero(SerTaskAction action, CallbackVoid actionCallback)
    {
        worldRenderer.heroesController.hideHero(action.heroId);
        actionCallback();
    }

    private void heroAction(SerTaskAction action, CallbackVoid actionCallback)
    {
        Hero3D hero = worldRenderer.heroesController.getHero(action.heroId);
        if (hero == null)
        {
            Debug.LogWarning("Hero not found " + action.heroId);
            actionCallback();
            return;
        }

        hero.performAction(action.actionId, actionCallback);
    }

    private void delayTime(SerTaskAction action, CallbackVoid actionCallback)
    {
        // Waits action.time seconds, timed on this component, before continuing.
        EachSecond.waitSecondsInObject(this, action.time, actionCallback);
    }

    private void showSomeTimeLater(CallbackVoid actionCallback)
    {
        // Floating dialogs are stopped before the time-skip screen is shown.
        floatingDialogViewer.stopDialogs();
        someTimeLaterViewer.show(actionCallback);
    }

    private void hideSomeTimeLater(CallbackVoid actionCallback)
    {
        someTimeLaterViewer.hide(actionCallback);
    }

    private void markTaskDone(CallbackVoid actionCallback)
    {
        // Approves the task with server id 10 and continues straight away.
        saveStateChange(10);
        actionCallback();
    }

    private void changeState(SerTaskAction action, CallbackVoid actionCallback)
    {
        string groupId = current_task.groupId;
        int server_id = action.serverId1;

        string state = current_task.getStateByServerId(server_id);
        // The approval is sent before the state is looked up, so it happens even when the state is
        // missing.
        saveStateChange(server_id);
        if (state == null)
        {
            Debug.LogWarning("State not found in group with server_id=" + server_id);
            actionCallback();
            return;
        }

        SerGroup group = worldRenderer.getStateGroup(groupId);
        if (group == null)
        {
            Debug.LogWarning("Group not found with ID=" + groupId);
            actionCallback();
            return;
        }

        if (action.animated)
        {
            // Animated changes first move the camera to the group and transition in the
            // camera-move callback.
            centerCameraOnGroup(group, () =>
            {
                group.transitToState(state, action.animated);
                actionCallback();
            });
        }
        else
        {
            group.transitToState(state, action.animated);
            actionCallback();
        }
    }

    private void changeStateTemporary(SerTaskAction action, CallbackVoid actionCallback)
    {
        // Like changeState, but uses a named state and sends nothing to the server.
        string groupId = current_task.groupId;
        string state = action.stateId;

        if (state == null)
        {
            Debug.LogWarning("No state in task");
            actionCallback();
            return;
        }

        SerGroup group = worldRenderer.getStateGroup(groupId);
        if (group == null)
        {
            Debug.LogWarning("Group not found with ID=" + groupId);
            actionCallback();
            return;
        }

        if (action.animated)
        {
            centerCameraOnGroup(group, () =>
            {
                group.transitToState(state, action.animated);
                actionCallback();
            });
        }
        else
        {
            group.transitToState(state, action.animated);
            actionCallback();
        }
    }

    private void changeStateWithTimer(SerTaskAction action)
    {
        string groupId = current_task.groupId;
        // The timed state always uses server id 1, regardless of the action's own ids.
        int server_id = 1;

        string state = current_task.getStateByServerId(server_id);
        saveStateChangeWithTimer(server_id, action.timerTime);

        if (state == null)
        {
            Debug.LogWarning("State not found in group with server_id=" + server_id);
            // Failures end the whole run rather than continuing, as this action always does.
            callCallback();
            return;
        }

        SerGroup group = worldRenderer.getStateGroup(groupId);
        if (group == null)
        {
            Debug.LogWarning("Group not found with ID=" + groupId);
            callCallback();
            return;
        }

        CallbackVoid callbackToChangeState = () =>
        {
            group.transitToState(state, action.animated);
            // Shows the countdown on the group, then ends the run; continueTaskActionAfterTimer
            // later plays the actions after this one.
            group.showTimer(TaskManager.Instance.getTaskTimer(current_task));
            callCallback();
        };

        if (action.animated)
        {
            centerCameraOnGroup(group, callbackToChangeState);
        }
        else
        {
            callbackToChangeState();
        }
    }

    private void changeStateChoose(SerTaskAction action, bool edit_mode, CallbackVoid actionCallback)
    {
        string groupId = current_task.groupId;

        string state_1 = current_task.getStateByServerId(action.serverId1);
        string state_2 = current_task.getStateByServerId(action.serverId2);
        string state_3 = current_task.getStateByServerId(action.serverId3);

        // All three variants must resolve, otherwise the choice is skipped.
        if (state_1 == null || state_2 == null || state_3 == null)
        {
            Debug.LogWarning("State not found in group with server_id=" + action.serverId1 + ", " + action.serverId2 + ", " + action.serverId3);
            actionCallback();
            return;
        }

        SerGroup group = worldRenderer.getStateGroup(groupId);
        if (group == null)
        {
            Debug.LogWarning("Group not found with ID=" + groupId);
            actionCallback();
            return;
        }

        ChooseDecorPopUp.Params args = new ChooseDecorPopUp.Params();
        // The pop-up's Yes reports the chosen server id straight to saveStateChange.
        args.callback = saveStateChange;
        args.group = group;
        // Only a normal run hides No; a variation edit allows reverting.
        args.newMode = !edit_mode;
        args.task = current_task;
        args.variants = action;

        centerCameraOnGroup(group, () =>
        {
            ChooseDecorPopUp.createPopUp(parentScene, args, delegate (ChooseDecorPopUp popup)
            {
                // The chain continues only when the pop-up raises signalOnClose.
                popup.signalOnClose.AddListener(delegate ()
                {
                    actionCallback();
                });
            });
        });
    }

    private void centerCameraOnGroup(SerGroup group, CallbackVoid actionCallback)
    {
        // While following a hero the camera is left alone and the callback runs immediately.
        if (follow_camera_on)
        {
            if (actionCallback != null)
            {
                actionCallback();
            }
            return;
        }

        // Drops any follow target before moving the camera.
        input.followTransform(null);
        Vector3 center = group.getGroupCenter().IsoToScreen();
        // A zero screen center is treated as no position, so the callback runs without moving.
        if (center != Vector3.zero)
        {
            input.setCameraPosition(center, true, actionCallback);
        }
        else if (actionCallback != null)
        {
            actionCallback();
        }
    }

    private void centerCameraOnCurrentGroup(CallbackVoid actionCallback)
    {
        SerGroup group = worldRenderer.getStateGroup(current_task.groupId);
        if (group != null)
        {
            centerCameraOnGroup(group, actionCallback);
        }
        else if (actionCallback != null)
        {
            actionCallback();
        }
    }

    private void saveStateChange(int server_id)
    {
        if (sendToServer)
        {
            // Passes 0 as the end time for untimed changes.
            TaskManager.Instance.approveTask(current_task.taskId, server_id, 0L);
        }
    }

    private void saveStateChangeWithTimer(int server_id, int timer_seconds)
    {
        long next_time = TaskManager.Instance.getTaskEndTime(timer_seconds);

        if (sendToServer)
        {
            TaskManager.Instance.approveTask(current_task.taskId, server_id, next_time);
        }
        Api.Instance.serverTimeToClient(next_time);

        // The push interval is the timer in thousandths of a second plus 300000: a 60-second timer
        // gives 360000.
        var pushParams = new Sources.Managers.PushNotifications.PushInfo.PushInfoParams()
        {
            taskId = current_task.taskId,
            interval = timer_seconds * 1000L + 300000L
        };

        Sources.Managers.PushNotifications.PushNotificationsManager.scheduleConstructionNotification(pushParams);
    }

    private void cameraFollowHero(SerTaskAction action, CallbackVoid actionCallback)
    {
        Hero3D hero = worldRenderer.heroesController.getHero(action.heroId);
        if (hero == null)
        {
            follow_camera_on = false;
            Debug.LogWarning("Hero not found " + action.heroId);
            actionCallback();
            return;
        }

        // Keeps the camera on this hero until the run ends, so later group centering is skipped.
        follow_camera_on = true;
        input.followTransform(hero.walkContorller.isoTr);
        actionCallback();
    }

    private void showPrizePopUp(SerTaskAction action, CallbackVoid actionCallback)
    {
        ChestCoinsPopUp.Params params_ = new ChestCoinsPopUp.Params();
        params_.coins_quantity = action.prizeCoins;
        params_.iconType = action.chestCoinsIcon;
        params_.textType = action.chestCoinsText;

        // Opens on the active scene rather than parentScene.
        ChestCoinsPopUp.createPopUp(GameScene.activeScene, params_, delegate (ChestCoinsPopUp popup)
        {
            popup.signalOnClose.AddListener(delegate ()
            {
                // The coin prize is queued as a pending API action only when the pop-up closes,
                // then the chain continues.
                PrizeForTaskAction prizeAction = new PrizeForTaskAction();
                prizeAction.taskId = current_task.taskId;
                prizeAction.coins = action.prizeCoins;

                ApiPendingActions.Instance.addAction(prizeAction);

                actionCallback();
            });
        });
    }

    /// <summary>
    /// Write-only: sets the draw depth of the task UI panel.
    /// </summary>
    public int depth { set { uipanel.depth = value; } }

    public void OnEnable()
    {
        Instance = this;
    }

    public void OnDisable()
    {
        // Clears the singleton only if no other instance has replaced it.
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
