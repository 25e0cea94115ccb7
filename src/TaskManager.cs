/*
 * Tracks the player's task progress against the task catalogue from WorldHolder: it derives the
 * set of finished tasks and the spendable star balance from each player update, picks the current
 * day and its active tasks, and times tasks that are still running. init must run first, because
 * it loads the catalogue and subscribes to player updates. Most query methods read the done-task
 * map that onPlayerUpdated rebuilds. Static helpers turn durations and discounts into display
 * text. Popups and the task-animation viewer are driven through callbacks. Which tasks the player
 * has already seen is saved under StorageKey.
 */
using System.Collections.Generic;
using UnityEngine;

public class TaskManager {
	SerAllTasks _tasks;
	static TaskManager instance;

	/// <summary>
	/// Task id to 1 for each completed task whose serverId is at least ServerID_Done; only the keys
	/// are read.
	/// </summary>
	Dictionary<int, int> _done_tasks = new Dictionary<int, int>();
	/// <summary>
	/// Spendable stars: level count minus the stars of every completed task, never below zero.
	/// </summary>
	int _stars;

	public SignalInt signalStarsChanged = new SignalInt();
	/// <summary>
	/// A completed task whose serverId is below this is still on its timer; at or above it, the
	/// task counts as done.
	/// </summary>
	public const int ServerID_Done = 10;
	public const int ServerID_Timer = 1;

	public void init() {
		ensureTasks();
		Api.Instance.signalPlayerUpdated.AddListener(onPlayerUpdated);
		// Calls the handler once right away, so the star balance and done map are filled before
		// the first signal arrives.
		onPlayerUpdated( Api.Instance.currentPlayer );
	}

	void ensureTasks() {
		if (_tasks == null) {
			_tasks = WorldHolder.Instance.tasks;
		}
	}

	/// <summary>
	/// Any completed task costs its stars, even one still on its timer. Example: 12 levels and
	/// completed tasks costing 3 and 4 give 5 stars. The day cache is cleared so that the current
	/// day is worked out again from the new done map.
	/// </summary>
	public void onPlayerUpdated(Player me) {
		_done_tasks.Clear();
		currentDayCache = null;
		int stars = 0;
		foreach(var task in me.completedTasks) {
			if (task.serverId >= ServerID_Done) {
				_done_tasks[task.taskId] = 1;
			}
			var task_info = _tasks.getTaskById(task.taskId);
			if (task_info != null) {
				stars += task_info.stars;
			}
		}

		var available_stars = me.level.Count - stars;
		if (available_stars < 0) {
			available_stars = 0;
		}
		// Only a real change fires signalStarsChanged, so listeners are not woken by updates that
		// leave the balance the same.
		if (available_stars != _stars) {
			_stars = available_stars;
			signalStarsChanged.Invoke(_stars);
		}
	}

	public bool canFinishTask(SerTask task) {
		return _stars >= task.stars;
	}

	public int getStarsQuantity() {
		return _stars;
	}

	/// <summary>
	/// Turns a duration in seconds into a server timestamp that many seconds from now on the client
	/// clock.
	/// </summary>
	public long getTaskEndTime(int seconds) {
		return Api.Instance.clientTimeToServer(TimeUtilsMS.Now + seconds * 1000);
	}

	Dictionary<int, int> getDoneTasksDic() {
		return _done_tasks;
	}

	public List<SerTask> getDoneTasks(List<SerTask> tasks) {
		var res = new List<SerTask>();
		var done_tasks = getDoneTasksDic();
		foreach(var task in tasks) {
			if (done_tasks.ContainsKey(task.taskId)) {
				res.Add(task);
			}
		}
		return res;
	}

	public SerTask getTaskById(int id) {
		return _tasks.getTaskById(id);
	}

	public void approveTask(int task_id, int server_id, long timer) {
		ApiLevel.Instance.approveTask(task_id, server_id, timer);
	}

	SerTaskDay currentDayCache;

	bool isAllTasksDone(Dictionary<int, int> done_tasks, List<SerTask> tasks) {
		foreach(SerTask task in tasks) {
			if (!done_tasks.ContainsKey(task.taskId)) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// After the first call, the cached day is returned whatever map is passed in; only
	/// onPlayerUpdated clears it. A null result, meaning every day is done, is not cached and is
	/// searched for again on each call.
	/// </summary>
	public SerTaskDay getCurrentDayQuick(Dictionary<int, int> done) {
		if (currentDayCache != null) {
			return currentDayCache;
		}
		ensureTasks();
		foreach(var day in _tasks.days) {
			if (!isAllTasksDone(done, day.tasks)) {
				currentDayCache = day;
				return day;
			}
		}
		return null;
	}

	public int overrideDayId = -1;
	public SignalInt signalOnNewDay = new SignalInt();

	/// <summary>
	/// Order: the debug override if set, then the first unfinished day, then the last day's id once
	/// all are done, and 0 when there are no days.
	/// </summary>
	public int getCurrentDayId() {
		if (overrideDayId >= 0) {
			return overrideDayId;
		}
		var res = getCurrentDay();
		if (res != null) {
			return res.dayId;
		}
		if (_tasks.days.Count == 0) {
			return 0;
		}
		return _tasks.days[ _tasks.days.Count - 1 ].dayId;
	}

	/// <summary>
	/// Any whole hour costs (hours + 1) * 100, so 90 minutes gives 200. Below an hour the cost is
	/// 100 from 20 minutes, 75 from 5 minutes and 50 otherwise. Zero and negative times also give
	/// 50.
	/// </summary>
	public int getCoinsForTime(long miliseconds) {
		var seconds = miliseconds / 1000;
		int hours = (int)seconds / 3600;
		if (hours > 0) {
			return (hours + 1) * 100;
		}
		long minutes = seconds / 60;
		if (minutes >= 20) {
			return 100;
		}
		if (minutes >= 5) {
			return 75;
		}
		return 50;
	}

	/// <summary>
	/// Returns null unless the task is completed but still below ServerID_Done, meaning its timer
	/// is running.
	/// </summary>
	public TimerInfo getTaskTimer(SerTask task) {
		var me = Api.Instance.currentPlayer;
		var completed_task = me.getCompletedTaskById(task.taskId);
		if (completed_task != null && completed_task.serverId < ServerID_Done) {
			var res = new TimerInfo();
			res.task = task;
			res.finishedAtTime = Api.Instance.serverTimeToClient(completed_task.endTime);
			var remaining = res.finishedAtTime - TimeUtilsMS.Now;

			var timer_duration = task.getTimerTime();
			res.duration = timer_duration;

			// If the stored end lies further ahead than the task's full timer length, the end is
			// pulled in to now plus that length and approved again with the server.
			if (timer_duration > 0 && remaining > timer_duration) {
				res.finishedAtTime = TimeUtilsMS.Now + timer_duration;
				approveTask(completed_task.taskId, completed_task.serverId, Api.Instance.clientTimeToServer(res.finishedAtTime));
				remaining = timer_duration;
			}

			if (remaining < 0) {
				res.finished = true;
			}
			// Coins are worked out from the remaining time even when it is negative, which gives
			// the 50-coin minimum.
			res.coinsToFinish = getCoinsForTime(remaining);
			return res;
		}
		return null;
	}

	public SerTaskDay getCurrentDay() {
		var done_tasks = getDoneTasksDic();
		return getCurrentDayQuick(done_tasks);
	}

	/// <summary>
	/// Builds the same kind of done map as onPlayerUpdated, but from a list the caller supplies; it
	/// does not touch the stored map.
	/// </summary>
	public Dictionary<int, int> createDoneMap(List<CompletedTask> tasks) {
		var res = new Dictionary<int, int>();
		foreach(var task in tasks) {
			if (task.serverId >= ServerID_Done) {
				res[task.taskId] = 1;
			}
		}
		return res;
	}

	/// <summary>
	/// A null dependency list counts as satisfied.
	/// </summary>
	bool doesTaskDependenciesFinished(Dictionary<int, int> done, SerTask task) {
		if (task.dependencies != null) {
			foreach(var dep in task.dependencies) {
				if (!done.ContainsKey(dep)) {
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Active means in the current day, not done, and with every dependency done. The list is empty
	/// when all days are finished.
	/// </summary>
	public List<SerTask> getActiveTasks() {
		var res = new List<SerTask>();
		var done = getDoneTasksDic();
		var curr_day = getCurrentDayQuick(done);

		if (curr_day != null) {
			foreach(var t in curr_day.tasks) {
				if (!done.ContainsKey(t.taskId) && doesTaskDependenciesFinished(done, t)) {
					res.Add(t);
				}
			}
		}
		return res;
	}

	/// <summary>
	/// Drops a zero minute part: 3600 gives "1h" and 3660 gives "1h 1m". Anything under a minute, 0
	/// included, shows as "1m".
	/// </summary>
	public static string formatTimeMinutesWithoutZeroMinutes(long seconds) {
		if (seconds < 0) {
			seconds = 0;
		}
		var hours = seconds / 3600;
		var minutes = (seconds % 3600) / 60;

		if (hours == 0 && minutes == 0) {
			minutes = 1;
		}

		if (hours == 0) {
			return minutes + Translation._("m");
		} else if (hours != 0 && minutes == 0) {
			return hours + Translation._("h");
		} else {
			return hours + Translation._("h") + " " + minutes + Translation._("m");
		}
	}

	/// <summary>
	/// Like the method above but keeps "0m": 3600 gives "1h 0m".
	/// </summary>
	public static string formatTimeMinutes(long seconds) {
		if (seconds < 0) {
			seconds = 0;
		}
		var hours = seconds / 3600;
		var minutes = (seconds % 3600) / 60;

		if (hours == 0 && minutes == 0) {
			minutes = 1;
		}

		if (hours == 0) {
			return minutes + Translation._("m");
		} else {
			return hours + Translation._("h") + " " + minutes + Translation._("m");
		}
	}

	/// <summary>
	/// Seconds are shown only below an hour. 3725 gives "1h 2m" and 125 gives "2m 5s".
	/// </summary>
	public static string formatTimeSeconds(long seconds) {
		if (seconds < 0) {
			seconds = 0;
		}
		var hours = seconds / 3600;
		var minutes = (seconds % 3600) / 60;
		seconds %= 60;

		if (hours == 0) {
			if (minutes == 0) {
				return seconds + Translation._("s");
			} else {
				return minutes + Translation._("m") + " " + seconds + Translation._("s");
			}
		} else {
			return hours + Translation._("h") + " " + minutes + Translation._("m");
		}
	}

	/// <summary>
	/// An exact boundary is shown as one unit less plus a full next unit: 2 hours gives "1h 60m", 1
	/// hour gives "59m 60s", 1 day gives "23h 60m" and 60 seconds gives "60s". Seconds are dropped
	/// once there are days, and minutes once there are days or hours.
	/// </summary>
	public static string millisecondsToGameTime(long totalMilliseconds) {
		var seconds = totalMilliseconds / 1000;
		var minutes = seconds / 60;
		seconds %= 60;
		var hours = minutes / 60;
		minutes %= 60;
		var days = hours / 24;
		hours %= 24;
		if (days != 0) {
			if (hours != 0) {
				return days + Translation._("d") + " " + hours + Translation._("h");
			} else {
				if (days > 1) {
					days--;
					return days + Translation._("d") + " " + 24 + Translation._("h");
				} else {
					return 23 + Translation._("h") + " " + 60 + Translation._("m");
				}
			}

		}
		if (hours != 0) {
			if (minutes != 0) {
				return hours + Translation._("h") + " " + minutes + Translation._("m");
			} else {
				if (hours > 1) {
					hours--;
					return hours + Translation._("h") + " " + 60 + Translation._("m");
				} else {
					return 59 + Translation._("m") + " " + 60 + Translation._("s");
				}
			}
		}
		if (minutes != 0) {
			if (seconds != 0) {
				return minutes + Translation._("m") + " " + seconds + Translation._("s");
			} else {
				if (minutes > 1) {
					minutes--;
					return minutes + Translation._("m") + " " + 60 + Translation._("s");
				} else {
					return 60 + Translation._("s");
				}
			}
		}
		return seconds + Translation._("s");
	}

	/// <summary>
	/// The last digit picks the rounding: 47 becomes "-50%" and 42 becomes "-40%".
	/// </summary>
	public static string formatDiscount(int percents) {
		var s = "-";
		var p = percents % ServerID_Done;
		if(p >= 5) {
			s += roundUp(percents) + "%";
		}
		else {
			s += roundDown(percents) + "%";
		}
		return s;
	}

	/// <summary>
	/// ServerID_Done, which is 10, is used here as the rounding step: 41 gives 10 * (50 / 10) = 50.
	/// </summary>
	public static int roundUp(int value) {
		return ServerID_Done * ((value + 9) / ServerID_Done);
	}

	public static int roundDown(int value) {
		return ServerID_Done * (value / ServerID_Done);
	}

	/// <summary>
	/// Shows only the largest whole unit, in fixed English text that is not translated. Anything
	/// under one second gives an empty string.
	/// </summary>
	public static string formatLivesDuration(long milliseconds) {
		var hours = milliseconds / 60 / 60 / 1000;
		if (hours > 0) {
			if (hours == 1) {
				return "1 hour";
			}
			return hours + " hours";
		}

		var minutes = milliseconds / 60 / 1000;
		if (minutes > 0) {
			if (minutes == 1) {
				return "1 minute";
			}
			return minutes + " minutes";
		}

		var seconds = milliseconds / 1000;
		if (seconds > 0) {
			if (seconds == 1) {
				return "1 second";
			}
			return seconds + " seconds";
		}
		return string.Empty;
	}

	/// <summary>
	/// Spends the timer's coin price. On success the continuation animation is started, and the
	/// callback reports true without waiting for it. A failed animation is only logged.
	/// </summary>
	public void speedUpTask(SerTask task, TimerInfo timer_info, CallbackSuccess callback) {
		PurchaseReferer referer = new PurchaseReferer(RefererCategory.SpeedUpTask, "task_" + task.taskId);
		CoinsManager.Instance.useCoinsOffline(referer, timer_info.coinsToFinish, success => {
			if (success) {
				continueTaskAnimation(task, animation_success => {
					if (!animation_success) {
						Debug.LogWarning("Animation failed");
					}
				});
				callback(true);
			} else {
				callback(false);
			}
		});
	}

	/// <summary>
	/// Always 550 coins, plus two of one random start booster and one of a random in-level booster.
	/// The two come from separate lists, so they never overwrite each other.
	/// </summary>
	BonusGift getFinishDayGift() {
		var g = new BonusGift();
		g.coins = 550;
		g.title = Translation._("Coins");

		Booster startBooster;
		List<Booster> opts = new List<Booster>();
		opts.Add(Booster.Start_BombStripe);
		opts.Add(Booster.Start_Moves5);
		opts.Add(Booster.Start_Super);
		startBooster = URandom.getArrayRandomElement(opts);

		opts = new List<Booster>();
		opts.Add(Booster.Bomb);
		opts.Add(Booster.Stripes);
		var levelBooster = URandom.getArrayRandomElement(opts);

		g.boosters[startBooster] = 2;
		g.boosters[levelBooster] = 1;

		return g;
	}

	/// <summary>
	/// The current day is the first unfinished one, so dayId - 1 is taken as the day just finished.
	/// This relies on consecutive day ids. The callback fires only after the popups close.
	/// </summary>
	public void checkDayFinished(CallbackSuccess callback) {
		SerTaskDay day = getCurrentDay();
		Player player = Api.Instance.currentPlayer;
		if (player == null || (day == null && _tasks.days.Count == 0)) {
			callback(false);
			return;
		}
		// When every day is done there is no current day, so the last day is treated as finished.
		var finished_day = day != null ? day.dayId - 1 : _tasks.days[ _tasks.days.Count - 1 ].dayId;

		if (player.finishedDay < finished_day) {
			var action = new FinishDayAction();
			action.dayId = finished_day;
			action.gift = getFinishDayGift();

			CompleteDayPopUp.Params par = new CompleteDayPopUp.Params();
			par.action = action;

			CompleteDayPopUp.create(GameScene.activeScene, par, popup => {
				popup.signalOnClose.AddListener(() => {
					// With no next day, the flow ends after the completion popup, and no new-day
					// signal or popup follows.
					if (day == null) {
						callback(true);
						return;
					}
					signalOnNewDay.Invoke(day.dayId);
					NewDayPopUp.create(GameScene.activeScene, popup2 => {
						popup2.signalOnClose.AddListener(() => {
							Debug.Log("Day finished");
							callback(true);
						});
					});
				});
			});
		} else {
			callback(true);
		}
	}

	/// <summary>
	/// Reports false at once when there is no task-animation viewer in the scene.
	/// </summary>
	public void startTaskAnimation(SerTask task, CallbackSuccess callback) {
		if (TasksActionViewer.Instance != null) {
			TasksActionViewer.Instance.showTaskActions(task, () => {
				callback(true);
			});
		} else {
			callback(false);
		}
	}

	/// <summary>
	/// Also reports false when the catalogue has no custom task with this id.
	/// </summary>
	public void startCustomTaskAnimation(string taskId, CallbackSuccess callback) {
		if (TasksActionViewer.Instance != null) {
			var actions = _tasks.getCustomTaskById(taskId);
			if (actions != null) {
				TasksActionViewer.Instance.showTaskActions(actions, () => {
					callback(true);
				});
			} else {
				callback(false);
			}
		} else {
			callback(false);
		}
	}

	public void continueTaskAnimation(SerTask task, CallbackSuccess callback) {
		if (TasksActionViewer.Instance != null) {
			TasksActionViewer.Instance.continueTaskActionAfterTimer(task, () => {
				callback(true);
			});
		} else {
			callback(false);
		}
	}

	/// <summary>
	/// A finished timer keeps its old coin price; only an unfinished one is priced again from the
	/// time left.
	/// </summary>
	public void refreshTimerInfo(TimerInfo info) {
		var finish = TimeUtilsMS.Now;
		if (info.finishedAtTime < finish) {
			info.finished = true;
			return;
		}
		info.coinsToFinish = getCoinsForTime(info.finishedAtTime - finish);
	}

	public void onTimerClick(TimerInfo info) {
		// Refreshed first, so the choice between continuing and offering a speed-up uses the
		// current time.
		refreshTimerInfo(info);
		if (info.finished || !shouldShowSpeedUp()) {
			continueTaskAnimation(info.task, success => {
			});
		} else {
			SpeedUpPopUp.Params par = new SpeedUpPopUp.Params();
			par.timerInfo = info;
			SpeedUpPopUp.createPopUp(GameScene.activeScene, par, popup => {

			});
		}
	}

	/// <summary>
	/// True if any active task has not been seen yet, has a finished timer, or is not yet started
	/// and costs no more than the stars on hand. Completed active tasks here are below
	/// ServerID_Done, so getTaskTimer returns a value for those at or above ServerID_Timer.
	/// </summary>
	public bool hasNewTasks() {
		var active = getActiveTasks();
		var me = Api.Instance.currentPlayer;
		var stars = getStarsQuantity();
		var saved = getShownTasksState();
		foreach(var task in active) {
			if (!saved.visibleTasks.Contains(task.taskId)) {
				return true;
			}
			var completed = me.getCompletedTaskById(task.taskId);
			if (completed != null && completed.serverId >= ServerID_Timer) {
				var info = getTaskTimer(task);
				if (info.finished) {
					return true;
				}
			} else {
				if (task.stars <= stars) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Gives a new empty state when nothing has been stored yet.
	/// </summary>
	public ShownTasksState getShownTasksState() {
		var res = SecuredKeyValue.read(StorageKey, (ShownTasksState) null);
		if (res == null) {
			res = new ShownTasksState();
		}
		return res;
	}

	public void saveShownTasksState(ShownTasksState state) {
		SecuredKeyValue.write<ShownTasksState>(StorageKey, state);
	}

	/// <summary>
	/// Walks up the parents to the nearest group that has a states group id. It returns that
	/// group's variation task only if the task is done.
	/// </summary>
	public SerTask getChangeVariationTask(SerObject obj) {
		SerGroup group = null;
		for(var iter = obj.parent; iter != null; iter = iter.parent) {
			if (iter.statesGroupId != null) {
				group = iter;
				break;
			}
		}
		if (group == null) {
			return null;
		}
		var task = _tasks.getVariationTaskForGroup(group.statesGroupId);
		if (task == null) {
			return null;
		}
		if (_done_tasks.ContainsKey(task.taskId)) {
			return task;
		}
		return null;
	}

	const string StorageKey = "taskpopup.state";

	bool shouldShowSpeedUp() {
		return true;
	}


	const string STORAGE_KEY_VISITORS_TUTORIAL = "completedVisitorsTutorial";
	const int DAY_AFTER_WHICH_TO_SHOW_VISITORS = 4;

	/// <summary>
	/// Any non-zero stored value counts as completed.
	/// </summary>
	public bool isVisitorsTutorialCompleted() {
		int completed = KeyValue.readInt(STORAGE_KEY_VISITORS_TUTORIAL);
		if (completed != 0) {
			return true;
		}
		return false;
	}

	public void markVisitorTutorialCompleted() {
		KeyValue.writeInt(STORAGE_KEY_VISITORS_TUTORIAL, 1);
	}

	/// <summary>
	/// Needs both the stored tutorial flag and a current day id of at least
	/// DAY_AFTER_WHICH_TO_SHOW_VISITORS.
	/// </summary>
	public bool canShowVisitors() {
		return isVisitorsTutorialCompleted() && canShowVisitorsTutorial();
	}

	public bool canShowVisitorsTutorial(){
		return getCurrentDayId() >= DAY_AFTER_WHICH_TO_SHOW_VISITORS;
	}
	
	/// <summary>
	/// Removes the old instance's player listener and drops it, so the next Instance access builds
	/// a new manager that needs init again.
	/// </summary>
	public static void relogin() {
		Api.Instance.signalPlayerUpdated.RemoveListener(instance.onPlayerUpdated);
		instance = null;
	}

	public static TaskManager Instance {
		get {
			if (instance == null) {
				instance = new TaskManager();
			}
			return instance;
		}
	}
}

public class ShownTasksState : JSONSupport {
	public float dayPercents;
	public List<int> visibleTasks = new List<int>();

	public ShownTasksState() {
	}

	public override JSONObject toJSON() {
		var res = new JSONObject();
		res.set("dayPercents", dayPercents);
		// The visible task ids are stored under the key "tasks", which fromJSON reads back.
		res.set("tasks", JSONArray.toArray(visibleTasks));
		return res;
	}

	public override void fromJSON(JSONObject obj) {
		this.dayPercents = obj.getFloat("dayPercents");
		this.visibleTasks = JSONArray.readInt(obj.getArray("tasks"));
	}
}
