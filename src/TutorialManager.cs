/*
 * Steers the first session of play. When the player's next level is 1, the start screen gets a
 * loading list that shows the game story popup and then opens the level-choice scene. That scene
 * runs the welcome dialog and then opens level 1. Winning level 1 sends the player back to the
 * active collection. Each step is logged through FirstSession. Other helpers decide which guide
 * arrow to show and react to finished tasks.
 */
using UnityEngine;

public static class TutorialManager {

	public static readonly SignalVoid signalOnTaskFinished = new SignalVoid();

	/// <summary>
	/// True means the normal after-win flow is replaced.
	/// </summary>
	public static bool redirectOnLevelWin(int level_id) {
		if (level_id == 1) {
			FirstSession.logFirstSessionStep(FirstSessionEvent.Task1_Loading);
			LevelManager.Instance.openActiveCollection(new ChooseLevelScene.Params());
			return true;
		}
		return false;
	}

	static void showGameStoryPopUp(CallbackVoid callback) {
		FirstSession.logFirstSessionStep(FirstSessionEvent.GameStory_Loading);
        GameStoryPopUp.create(GameScene.activeScene, popup => {
			FirstSession.logFirstSessionStep(FirstSessionEvent.GameStory_Started);
			popup.signalOnClose.AddListener(() => {
				FirstSession.logFirstSessionStep(FirstSessionEvent.GameStory_Finished);
                callback();
			});
        });
	}

	/// <summary>
	/// A missing dialog calls back at once. Otherwise the world heroes are switched off, the dialog
	/// starts on the next frame, and the heroes are switched back on when it ends.
	/// </summary>
	public static void showDialog(ChooseLevelScene scene, string id, CallbackVoid callback) {
		ZookeeperHero3D.isWelcomeMade = true;
		SerDialog dialog = WorldHolder.Instance.dialogs.getDialog(id);
		if (dialog == null) {
			callback();
			return;
		}
		FirstSession.logFirstSessionStep(FirstSessionEvent.InitialDialog_DialogStart);
		WorldHerosController.isTurnedOff = true;
		EachSecond.onNextFrame(() => {
			scene.dialogViewer.startDialog(dialog, success => {
				WorldHerosController.isTurnedOff = false;
				FirstSession.logFirstSessionStep(FirstSessionEvent.InitialDialog_DialogFinished);
				callback();
			});
		});
	}

	static void showWelcomeDialog(ChooseLevelScene scene, CallbackVoid callback) {
		showDialog(scene, "welcome-intro", callback);
	}

	static void openFirstLevel() {
		FirstSession.logFirstSessionStep(FirstSessionEvent.Level1_StartLoading);
		var level = LevelManager.Instance.getLevelById(1);
		LevelScene.openScene(new LevelScene.Params() {
			level = level
		});
	}

	static LoadingTask getShowGameStoryTask() {
		return LoadingTaskSimple.create(showGameStoryPopUp);
	}

	static LoadingTask getFirstSceneOpenintTask() {
		FirstSession.logFirstSessionStep(FirstSessionEvent.InitialDialog_StartLoading);
		ChooseLevelScene.Params par = new ChooseLevelScene.Params();
		par.collection = LevelManager.Instance.activeCollection;
		par.customRoute = scene => {
			showWelcomeDialog(scene, openFirstLevel);
		};
		ZookeeperHero3D.isWelcomeMade = true;
		var task = ChooseLevelScene.getLoadingTask(par);
		return task;
	}

	static LoadingTask planFirstSceneOpening() {
		// The method itself is handed over rather than called here, so its logging and parameter
		// building happen whenever LoadingTaskDelayed calls it.
		return new LoadingTaskDelayed(getFirstSceneOpenintTask);
	}

	static LoadingTask onFirstLaunch() {
		var tasks = new LoadingTaskList();
		// The two numbers are the steps' weights in the list: 30 for the story and 70 for opening
		// the scene.
		tasks.addTask( getShowGameStoryTask(), 30 );
		tasks.addTask( planFirstSceneOpening(), 70 );
		return tasks;
	}

	/// <summary>
	/// Null means no redirect. If level 2 was already opened while the next level is still 1, the
	/// session is marked as corrupted, but the tutorial still runs.
	/// </summary>
	public static LoadingTask redirectOnStart() {
		if (LevelManager.Instance.playerNextLevel == 1) {
			if (FirstSession.isStepMade(FirstSessionEvent.Level2_LevelOpened)) {
				FirstSession.markFirstSessionAsCorrupted();
			}
			return onFirstLaunch();
		}
		return null;
	}

	public static bool isTimeToShowPlayArrow() {
		if (TaskManager.Instance.getStarsQuantity() == 0 && LevelManager.Instance.playerNextLevel < 5) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// With the next level below 5, exactly one of the two arrows shows: the play arrow at zero
	/// stars, and the tasks arrow otherwise.
	/// </summary>
	public static bool isTimeToShowTasksArrow() {
		if (!isTimeToShowPlayArrow() && LevelManager.Instance.playerNextLevel < 5) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Task 3 opens the rename popup instead of firing the signal. Ids of zero or below do nothing.
	/// </summary>
	public static void onTaskFinished(SerTask task) {
		if (task.taskId == 3) {
			ChangePlayerNamePopUp.createPopUp(GameScene.activeScene, logChangeNickName);
		} else if (task.taskId > 0) {
			signalOnTaskFinished.Invoke();
		}
	}

	static void logChangeNickName() {
		FirstSession.logFirstSessionStep(FirstSessionEvent.Task3_NicknameReady);
	}
}
