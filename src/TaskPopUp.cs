/*
 * Shows the current day's tasks, their star progress and an optional watch-video row, opened
 * through showTasksPopUp or the task icon. On Start it compares the active tasks with the stored
 * shown-task state, shows kept rows at once, animates new rows in and stale rows out on staggered
 * delays, and saves the updated state. A task click finishes the task, continues or speeds up a
 * timed one, or sends the player to the stars screen. Closing from those clicks uses hide, which
 * does not raise signalOnClose. Update animates the progress bar toward the day's new percentage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TaskPopUp : PopUp
{
	#region Data

	public class Params
	{
		public bool showTutorialArrow;
		/// <summary>
		/// Run on the next frame after a close that raised signalOnClose; it does not run when the
		/// pop-up closes through hide alone.
		/// </summary>
		public CallbackVoid onUserInitiatedClose;

		public Params()
		{
		}
	}

	#endregion

	#region Inspector

	[Header("TaskPopUp config")]
	public UI2DSprite currentDayIcon;
	public CandyLabel currentDayTitle;
	public CandyLabel currentDayPercentage;
	public UIProgressBar currentDayPercentageProgress;
	public GameObject oneItemPrefab;
	public GameObject watchVidoItemPrefab;
	public UITable itemList;
	public UIPanel scrollView;
	public UTweenManager tween;
	public CandyLabel noTasksTitle;
	public Transform tutorialArrow;
	public PlayButton playButton;

	#endregion

	/// <summary>
	/// The video row is offered only once the last level id reaches this value.
	/// </summary>
	private const int _MIN_LEVEL_TO_SHOW_VIDEO = 7;

	private SerTaskDay day;

	private List<SerTask> tasks;

	private Params _args;

	/// <summary>
	/// nextPercents is the target the bar moves toward in Update; nextPercents_speed is the
	/// SmoothDamp velocity carried from frame to frame.
	/// </summary>
	private float nextPercents = 0;
	private float nextPercents_speed = 0;

	/// <summary>
	/// Called from createPopUp's callback during Awake, before Start, so _args is already set when
	/// Start and onBeforeClose read it.
	/// </summary>
	private void init(Params args)
	{
		_args = args;

		if (args.showTutorialArrow)
		{
			tutorialArrow.gameObject.SetActive(true);
		}
		else
		{
			tutorialArrow.gameObject.SetActive(false);
		}
	}

	private void Start()
	{
		day = TaskManager.Instance.getCurrentDay();
		tasks = TaskManager.Instance.getActiveTasks();

		AnalyticsManager.Instance.logOpenTaskPopUp(tasks.Count, canDoTasks(tasks));

		title = Translation._("Tasks");

		// Clears any rows already under the table before rows are built from task data.
		NGUITools.DestroyChildren(itemList.transform);

		// One above the pop-up panel's depth assigned in Awake, so the scrolled rows draw over the
		// pop-up.
		scrollView.depth = myDepth + 1;

		// With no current day there are no task rows, no progress animation and no video row; only
		// the congratulation texts are shown.
		if (day != null)
		{
			currentDayTitle.text = Translation._("Day") + " " + day.dayId;
			currentDayIcon.sprite2D = MapConfig.Instance.tasks.getValue(day.dayIcon);
            showStartAnimations();
        }
		else
		{
			currentDayTitle.text = Translation._("Congratulation");
			noTasksTitle.text = Translation._("Congratulations. Looks like you have passed all the game levels. We will add new levels very soon.");
		}

		if (playButton != null)
		{
			playButton.init(LevelManager.Instance.getLastLevelId());
		}
		else
		{
			Debug.LogError("Play button is missing");
		}

		logTaskPopUpOpened(tasks); // вызывать после showStartAnimations, чтобы там отработали все FirstSessionEvent
		signalOnClose.AddListener(onBeforeClose);
	}

	/// <summary>
	/// Adds the watch-video row. Any exception is logged and null is returned, which
	/// showOneVideoTaskLater checks before animating.
	/// </summary>
	private TaskPopUpOneRowRewarded showOneVideoTask()
	{
		TaskPopUpOneRowRewarded ret = null;
		try
		{
			var go = NGUITools.AddChild(itemList.gameObject, watchVidoItemPrefab);
			ret = go.GetComponent<TaskPopUpOneRowRewarded>();
			ret.tween = tween;
			ret.buttonWatch.signalOnClick.AddListener(onWatchVideoClick);
		}
		catch (Exception exception)
		{
			Debug.LogException(exception);
		}
		return ret;
	}

	private void onLevelClick(int level_id)
	{
		ChooseLevelScene scene = GameScene.activeScene as ChooseLevelScene;
		if (scene != null)
		{
			scene.openLevelPopUp(level_id, null, null);
		}
	}

	private void showWatchVideo(float delay = 0)
	{
		if (Api.Instance.currentPlayer.allowRewardedVideo && PaymentsManager.Instance.isRewardedVideoAvailableForPlayer())
		{
			// With a delay the row arrives animated after the task animations; with no delay it is
			// added at once without animation.
			if (delay > 0)
			{
				showOneVideoTaskLater(delay);
			}
			else
			{
				showOneVideoTask();
				updateTaskList();
			}
		}
	}

	private void showOneVideoTaskLater(float delay)
	{
		EachSecond.waitSeconds(delay, () =>
		{
			// The pop-up may have started closing during the wait, so rows are added only while it
			// is still open.
			if (hideStarted == false)
			{
				TaskPopUpOneRowRewarded row = showOneVideoTask();
				if (row != null)
				{
					row.showArriveAnimation();
					updateTaskList();
				}
			}
		});
	}

	TaskPopUpOneRow showOneTask(SerTask task_info)
	{
		try
		{
			var go = NGUITools.AddChild(itemList.gameObject, oneItemPrefab);
			if (go == null) 
			{
				Debug.LogException(new Exception("showOneTask no prefab value"));
				return null;
			}
			TaskPopUpOneRow row = go.GetComponent<TaskPopUpOneRow>();
			if (row == null)
			{
				Debug.LogException(new Exception("TaskPopUpOneRow is missing!"));
				return null;
			}
			row.tween = tween;
			row.onDoClick = onTaskDoClick;
			row.createRow(task_info);
			return row;
		}
		catch (Exception exception)
		{
			Debug.LogException(exception);
		}
		return null;
	}

	private void updateTaskList()
	{
		itemList.Reposition();
		scrollView.Refresh();
	}
	
	private void onWatchVideoClick()
	{
		// The pop-up closes right after the video route starts, through hideInitiated so close
		// listeners run. The route's callback opens a fresh task pop-up if the active scene is a
		// ChooseLevelScene.
		RewardedVideoMiniRoute.startRewardedVideoRoute(parentScene, () =>
		{
			ChooseLevelScene scene = GameScene.activeScene as ChooseLevelScene;
			if (scene != null)
			{
				Params args = new Params();
				showTasksPopUp(args, scene);
			}
		});
		hideInitiated();
	}

	/// <summary>
	/// Example: stored visible [1, 2] and active tasks [2, 3] give toAdd [3], toRemove [1] and the
	/// list [1, 2, 3], with task 1 fetched by id. Task 1 is shown and removed after 0.3 s (step
	/// becomes 1.8). Task 2 is shown at once and stays visible. Task 3 arrives after 1.8 s (step
	/// becomes 2.6). The saved visible list is [2, 3].
	/// </summary>
	private void showStartAnimations()
	{
		ShownTasksState state = TaskManager.Instance.getShownTasksState();

		updateDayProgress(state);
		
		Dictionary<int, SerTask> map = new Dictionary<int, SerTask>();
		List<int> toRemove = new List<int>();
		List<int> toAdd = new List<int>();
		foreach (var task in tasks)
		{
			map[task.taskId] = task;
			if (!state.visibleTasks.Contains(task.taskId))
			{
				toAdd.Add(task.taskId);
			}
		}

		List<SerTask> list = new List<SerTask>();
		// The stored order comes first, so existing rows keep their places. Tasks that are no
		// longer active are still listed so their rows can be shown and then removed.
		foreach (var taskId in state.visibleTasks)
		{
			if (!map.ContainsKey(taskId))
			{
				toRemove.Add(taskId);
				list.Add(TaskManager.Instance.getTaskById(taskId));
			}
			else
			{
				list.Add(map[taskId]);
			}
		}
		foreach (var taskId in toAdd)
		{
			list.Add(map[taskId]);
		}

		float step = 0.3f;
		// The visible list is rebuilt below: new tasks are added before their rows appear, kept
		// tasks are added, and removed ones are left out.
		state.visibleTasks.Clear();
		foreach (SerTask task in list)
		{
			// A null entry, which here can only come from getTaskById, gets no row and drops out
			// of the saved state.
			if (task != null)
			{
				int id = task.taskId;
				if (toAdd.Contains(id))
				{
					showOneTaskLater(task, step);
					step += 0.8f;
					state.visibleTasks.Add(id);
				}
				else
				{
					TaskPopUpOneRow row = showOneTask(task);
					// A kept task whose row failed to build is also left out of the saved state.
					if (row != null)
					{
						if (toRemove.Contains(id))
						{
							removeTaskInteractive(row, step);
							step += 1.5f;
						}
						else
						{
							state.visibleTasks.Add(id);
						}
					}
				}
			}
		}

		TaskManager.Instance.saveShownTasksState(state);
		
		bool nothing_changed = toRemove.Count == 0 && toAdd.Count == 0;
		// If nothing changed, the video row appears at once; otherwise it waits until after the
		// last staggered animation.
		showVideoIfNecessary(step, nothing_changed);
	}

	private void showVideoIfNecessary(float delay, bool nothing_changed)
	{
		if (LevelManager.Instance.getLastLevelId() >= _MIN_LEVEL_TO_SHOW_VIDEO)
		{
			if (nothing_changed)
			{
				showWatchVideo(0);
			}
			else
			{
				showWatchVideo(delay);
			}
		}
	}

	/// <summary>
	/// The row is prepared now, the removal animation starts after the delay, and the table is laid
	/// out again when that animation ends, if the pop-up is still open.
	/// </summary>
	private void removeTaskInteractive(TaskPopUpOneRow row, float delay)
	{
		if (row == null) return;

		row.prepareToRemove();

		EachSecond.waitSeconds(delay, () =>
		{
			if (hideStarted == false)
			{
				row.removeTask(() =>
				{
					if (hideStarted == false)
					{
						updateTaskList();
					}
				});
			}
		});
	}

	private void showOneTaskLater(SerTask task, float delay)
	{
		EachSecond.waitSeconds(delay, () =>
		{
			if (hideStarted == false)
			{
				TaskPopUpOneRow row = showOneTask(task);
				if (row != null)
				{
					row.showArriveAnimation();
					updateTaskList();
				}
			}
		});
	}

	private static int getTasksStars(List<SerTask> tasks)
	{
		int ret = 0;
		foreach (SerTask task in tasks)
		{
			ret += task.stars;
		}
		return ret;
	}

	/// <summary>
	/// Example: 10 stars in the day with 4 done and 0.2 stored. The bar is set to 0.2, Update
	/// smooths it to 0.4, and 0.4 goes into the state that showStartAnimations saves. With 0.6
	/// stored, the bar starts at 0.4 and nothing animates.
	/// </summary>
	public void updateDayProgress(ShownTasksState state)
	{
		float currentDayPercents = state.dayPercents;

		float maxStars = getTasksStars(day.tasks);
		float doneStars = getTasksStars(TaskManager.Instance.getDoneTasks(day.tasks));

		float nextDayPercents = doneStars / maxStars;

		if (currentDayPercents > nextDayPercents) // только увеличиваем
		{
			currentDayPercents = nextDayPercents;
		}

		DayPercents = currentDayPercents;
		nextPercents = nextDayPercents;

		state.dayPercents = nextDayPercents;
	}

	private float DayPercents
	{
		// The progress bar's value is the displayed percentage itself; no separate field holds it.
		get
		{
			return currentDayPercentageProgress.value;
		}
		set
		{
			// For example, 0.456 is shown as "46%".
			currentDayPercentage.text = Mathf.RoundToInt(value * 100) + "%";
			currentDayPercentageProgress.value = value;
		}
	}

	private void onTaskDoClick(SerTask task, TimerInfo timer_info)
	{
		// A non-null timer means the task runs on a timer. A finished timer continues the task; an
		// unfinished one is sped up with coins.
		if (timer_info != null)
		{
			if (timer_info.finished)
			{
				continueTaskExecutionAfterTimer(task);
			}
			else
			{
				takeCoinsAndContinueTask(task, timer_info);
			}
		}
		else
		{
			if (TaskManager.Instance.canFinishTask(task))
			{
				finishTask(task);
				
				logTaskStart(task);
			}
			else
			{
				showNotEnoughStarsPopUp();
				
				logTaskNotEnoughStars(task);
			}
		}
	}

	/// <summary>
	/// True when any task can be finished now; false for an empty list.
	/// </summary>
	private bool canDoTasks(List<SerTask> dayTasks)
	{
		foreach (SerTask task in dayTasks)
		{
			if (TaskManager.Instance.canFinishTask(task))
			{
				return true;
			}
		}
		return false;
	}

	private void onBeforeClose()
	{
		logTaskPopUpClose(tasks);

		if (_args.onUserInitiatedClose != null)
		{
			EachSecond.onNextFrame(_args.onUserInitiatedClose);
		}

		AnalyticsManager.Instance.logCloseTaskPopUp(tasks.Count, canDoTasks(tasks));
	}
	
	/// <summary>
	/// Ids 1 to 9 each log their own first-session step, and id 4 also logs the aha moment. Any
	/// other id logs Task10_Start only while the current day id is 2.
	/// </summary>
	private static void logTaskStart(SerTask task)
	{
		AnalyticsManager.Instance.logStartTask(task.taskId);
		if (task.taskId == 1)
		{
			FirstSession.logFirstSessionStep(FirstSessionEvent.Task1_Start);
		}
		else if (task.taskId == 2)
		{
			FirstSession.logFirstSessionStep(FirstSessionEvent.Task2_Start);
		}
		else if (task.taskId == 3)
		{
			FirstSession.logFirstSessionStep(FirstSessionEvent.Task3_Start);
		}
		else if (task.taskId == 4)
		{
			FirstSession.logFirstSessionStep(FirstSessionEvent.Task4_Start);
			Statistics2.logAhaMoment();
		}
		else if (task.taskId == 5)
		{
			FirstSession.logFirstSessionStep(FirstSessionEvent.Task5_Start);
		}
		else if (task.taskId == 6)
		{
			FirstSession.logFirstSessionStep(FirstSessionEvent.Task6_Start);
		}
		else if (task.taskId == 7)
		{
			FirstSession.logFirstSessionStep(FirstSessionEvent.Task7_Start);
		}
		else if (task.taskId == 8)
		{
			FirstSession.logFirstSessionStep(FirstSessionEvent.Task8_Start);
		}
		else if (task.taskId == 9)
		{
			FirstSession.logFirstSessionStep(FirstSessionEvent.Task9_Start);
		}
        else if (TaskManager.Instance.getCurrentDayId() == 2)
        {
            FirstSession.logFirstSessionStep(FirstSessionEvent.Task10_Start);
        }
    }
	
	private static void logTaskPopUpOpened(List<SerTask> activeTasks)
	{
		SerTask task = getFirstTask(activeTasks);
		if (task != null)
		{
			if (task.taskId == 1)
			{
				FirstSession.logFirstSessionStep(FirstSessionEvent.Task1_PopUpOpened);
			}
			else if (task.taskId == 2)
			{
				FirstSession.logFirstSessionStep(FirstSessionEvent.Task2_PopUpOpened);
			}
		}
	}
	
	private static void logTaskPopUpClose(List<SerTask> activeTasks)
	{
		// The lowest active task id decides the step: id 3 logs Task2_ClosePopUp, and other ids
		// log nothing.
		SerTask task = getFirstTask(activeTasks);
		if (task != null)
		{
			if (task.taskId == 3)
			{
				FirstSession.logFirstSessionStep(FirstSessionEvent.Task2_ClosePopUp);
			}
		}
	}
	
	private static void logTaskNotEnoughStars(SerTask task)
	{
		if (task.taskId == 3)
		{
			FirstSession.logFirstSessionStep(FirstSessionEvent.Task2_PressNextTask);
		}
	}
	
	/// <summary>
	/// Returns the task with the lowest taskId, keeping the earlier task on ties, or null for an
	/// empty sequence.
	/// </summary>
	private static SerTask getFirstTask(IEnumerable<SerTask> tasks)
	{
		SerTask ret = null;
		foreach (SerTask task in tasks)
		{
			if (ret == null)
			{
				ret = task;
			}
			else
			{
				if (ret.taskId > task.taskId)
				{
					ret = task;
				}
			}
		}
		return ret;
	}

	/// <summary>
	/// The completion only logs the finish. The pop-up hides at once without waiting for it, and
	/// through hide, so signalOnClose listeners do not run.
	/// </summary>
	private void finishTask(SerTask task)
	{
		TaskManager.Instance.startTaskAnimation(task, (success) =>
		{
			AnalyticsManager.Instance.logFinishTask(task.taskId);
			Debug.Log("Task done=" + success);
		});

		hide();
	}

	private void showNotEnoughStarsPopUp()
	{
		// This acts only in the level-choice scene, where the pop-up hides and then the scene's
		// stars handler runs; in any other scene the click does nothing.
		ChooseLevelScene scene = GameScene.activeScene as ChooseLevelScene;
		if (scene != null)
		{
			hide();
			scene.onStarsClick();
		}
	}

	public void continueTaskExecutionAfterTimer(SerTask task)
	{
		TaskManager.Instance.continueTaskAnimation(task, (success) =>
		{
			Debug.Log("Task done=" + success);
		});

		hide();
	}

	public void takeCoinsAndContinueTask(SerTask task, TimerInfo timer_info)
	{
		TaskManager.Instance.speedUpTask(task, timer_info, (success) =>
		{
			// The pop-up stays open when the speed-up does not succeed.
			if (success == true) hide();
		});
	}

	private void Update()
	{
		float percents = DayPercents;
		// The bar only moves upward here; updateDayProgress has already lowered its starting point
		// when needed.
		if (nextPercents > percents)
		{
			// 0.5 is the smoothing time in seconds, and the speed is carried between frames in
			// nextPercents_speed.
			DayPercents = Mathf.SmoothDamp(percents, nextPercents, ref nextPercents_speed, 0.5f);
        }
	}

	static public void showTaskIcon(ChooseLevelScene scene)
	{
		scene.taskIcon.createTaskIcon();
		// Each click opens a new pop-up with default params: no tutorial arrow and no close
		// callback.
		scene.taskIcon.signalTaskIconClick.AddListener(() =>
		{
			Params args = new Params();
			showTasksPopUp(args, scene);
		});
	}

	static public void showTasksPopUp(Params args, ChooseLevelScene scene)
	{
		scene.onTaskPopUpOpened();
		createPopUp(scene, args, delegate(TaskPopUp popup)
		{
			scene.taskIcon.refreshTaskAttention();
			// A user close reports level 0. The play button reports its level and then calls hide,
			// which skips signalOnClose, so the scene is told only once.
			popup.signalOnClose.AddListener(() =>
				{
					if (scene != null)
					{
						scene.onTaskPopUpClosed(0);
					}
				});
			if (popup.playButton != null)
			{
				popup.playButton.signalOnLevelClick.AddListener((level) =>
					{
						if (scene != null)
						{
							scene.onTaskPopUpClosed(level);
						}
						popup.hide();
					});
			}
			else
			{
				Debug.LogError("Play button is missing!");
			}
		});
	}

	/// <summary>
	/// Opens the scene named "TaskPopUp". init runs before the caller's callback, and both run
	/// inside Awake, before Start.
	/// </summary>
	static private void createPopUp(GameScene parent, Params args, Callback<TaskPopUp> callback)
	{
		PopUp.openPopUp(parent, "TaskPopUp", (TaskPopUp popup) =>
		{
			popup.init(args);
			callback(popup);
		});
	}
}
