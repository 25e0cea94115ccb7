using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Base of the game's scenes. A scene is opened by the task from getOpenSceneLoadingTask: it loads
/// the engine scene, whose GameScene registers itself in Awake as the active scene; the task then
/// hands the scene to the caller's callback, runs the scene's getBeforeStartLoadingTask, destroys
/// the scenes that were open before and tells the new one it is fully visible. A scene that does
/// not load (not in the build) ends the task without the callback.
/// Depths: every scene and popup takes the depth above everything open (NextDepth), leaving
/// DEPTH_STEP - 1 depths above its own for its inner panels; the loading spinner uses TopMostDepth.
/// </summary>
public class GameScene : ISceneLayer
{
	public delegate void Callback<T>(T scene) where T : GameScene;

	public const int DEPTH_STEP = 10;
	private const int FIRST_DEPTH = DEPTH_STEP;
	private const int LAUNCH_SCENE_INDEX = 0;

	public static GameScene activeScene;

	/// <summary>
	/// Above any scene or popup depth, for the overlays that cover everything.
	/// </summary>
	public static int TopMostDepth
	{
		get { return 1000000; }
	}

	/// <summary>
	/// The depth for a new layer: above every open scene and its popups.
	/// </summary>
	public static int NextDepth
	{
		get
		{
			int depth = FIRST_DEPTH;
			foreach (GameScene scene in _scenes)
				depth = Math.Max(depth, scene.TopDepth);
			return depth;
		}
	}

	/// <summary>
	/// The depth above this scene and all of its popups.
	/// </summary>
	public int TopDepth
	{
		get
		{
			int depth = myDepth;
			foreach (PopUp popup in _popups)
				depth = Math.Max(depth, popup.myDepth);
			return depth + DEPTH_STEP;
		}
	}

	/// <summary>
	/// The active scene, once it has started and while no other scene is opening over it.
	/// </summary>
	public bool isActive
	{
		get { return activeScene == this && _started && !_leaving && !_destroying; }
	}

	public LoadingOverlay loading;

	[NonSerialized] public BuyCoinsRoute buyCoinsRoute;
	[NonSerialized] public BuyBoosterRoute buyBoosterRoute;
	[NonSerialized] public BuyInnerProductRoute buyInnerProductRoute;
	[NonSerialized] public PaymentRoute paymentRoute;
	[NonSerialized] public ProcessPendingPaymentsRoute processPendingPaymentsRoute;
	[NonSerialized] public LivesRoute livesRoute;

	private static readonly List<GameScene> _scenes = new List<GameScene>();
	private static readonly List<OpenSceneTask> _pending = new List<OpenSceneTask>();

	private readonly List<PopUp> _popups = new List<PopUp>();
	private bool _started;
	private bool _leaving;
	private bool _destroying;
	private bool _opened_directly;
	private int _blocks;
	private BlockGUI _block_gui;

	#region hooks
	protected virtual void onAwake()
	{
	}

	protected virtual void onSetSceneDepth(int depth)
	{
	}

	/// <summary>
	/// Work to finish before the scene starts, run as part of the opening task; null for none.
	/// </summary>
	protected virtual LoadingTask getBeforeStartLoadingTask()
	{
		return null;
	}

	protected virtual void onStartFullyVisible()
	{
	}

	protected virtual void onBeforeDestroy()
	{
	}

	/// <summary>
	/// A scene that needs the game started (true by default) sends a launch that opened it directly
	/// back to the launcher; tool scenes return false and run on their own.
	/// </summary>
	public virtual bool shouldStartFromLaunch()
	{
		return true;
	}
	#endregion

	void Awake()
	{
		OpenSceneTask opener = _pending.Find(task => task.sceneType == GetType());
		if (opener != null)
		{
			_pending.Remove(opener);
		}
		else if (shouldStartFromLaunch())
		{
			// The first scene of the build holds the Launcher.
			Debug.LogWarning("[GameScene] " + GetType().Name + " was opened outside the game's start; starting from the first scene");
			_destroying = true;
			Destroy(gameObject);
			SceneManager.LoadScene(LAUNCH_SCENE_INDEX);
			return;
		}
		else
		{
			_opened_directly = true;
		}

		myDepth = NextDepth;
		_scenes.Add(this);
		activeScene = this;

		buyCoinsRoute = new BuyCoinsRoute(this);
		buyBoosterRoute = new BuyBoosterRoute(this);
		buyInnerProductRoute = new BuyInnerProductRoute(this);
		paymentRoute = new PaymentRoute(this);
		processPendingPaymentsRoute = new ProcessPendingPaymentsRoute(this);
		livesRoute = new LivesRoute(this);

		onSetSceneDepth(myDepth);
		onAwake();

		if (opener != null)
			opener.scene = this;
	}

	void Start()
	{
		// A scene opened without a task (a tool scene) runs its start steps by itself.
		if (_opened_directly && !_started)
		{
			LoadingTaskExecutor.execute(getBeforeStartLoadingTask(), startScene);
		}
	}

	void OnDestroy()
	{
		_destroying = true;
		_scenes.Remove(this);
		_popups.Clear();
		if (activeScene == this)
			activeScene = _scenes.Count > 0 ? _scenes[_scenes.Count - 1] : null;
	}

	/// <summary>
	/// The scenes open before this one are closed, then this one shows.
	/// </summary>
	private void startScene()
	{
		if (_destroying || _started)
			return;

		foreach (GameScene scene in _scenes.ToArray())
		{
			if (scene != this)
				scene.destroyScene();
		}
		activeScene = this;
		_started = true;
		onStartFullyVisible();
	}

	private void destroyScene()
	{
		if (_destroying)
			return;
		_destroying = true;
		onBeforeDestroy();

		foreach (PopUp popup in _popups.ToArray())
		{
			if (popup != null)
				Destroy(popup.gameObject);
		}
		_popups.Clear();
		Destroy(gameObject);
	}

	#region popups
	public void registerPopUp(PopUp popup)
	{
		if (!_popups.Contains(popup))
			_popups.Add(popup);
	}

	public void unregisterPopUp(PopUp popup)
	{
		_popups.Remove(popup);
	}
	#endregion

	#region blocking
	/// <summary>
	/// Turns off the scene's own buttons until unblockScene has been called as many times; popups
	/// are layers of their own and stay usable.
	/// </summary>
	public void blockScene()
	{
		_blocks++;
		if (_blocks == 1)
			_block_gui = new BlockGUI(gameObject);
	}

	public void unblockScene()
	{
		if (_blocks == 0)
			return;
		_blocks--;
		if (_blocks == 0 && _block_gui != null)
		{
			_block_gui.unblockGUI();
			_block_gui = null;
		}
	}
	#endregion

	#region opening
	public static LoadingTask getOpenSceneLoadingTask<T>(string sceneName, Callback<T> callback) where T : GameScene
	{
		return getOpenSceneLoadingTask<T>(sceneName, callback, null);
	}

	/// <summary>
	/// onStarted, when given, is called once the scene has started fully visible.
	/// </summary>
	public static LoadingTask getOpenSceneLoadingTask<T>(string sceneName, Callback<T> callback, CallbackVoid onStarted) where T : GameScene
	{
		return new OpenSceneTask(typeof(T), sceneName, scene =>
		{
			if (callback != null)
				callback((T)scene);
		}, onStarted);
	}

	/// <summary>
	/// Reports up to 10 while the engine loads the scene, and 10..100 for the scene's before-start
	/// task.
	/// </summary>
	private class OpenSceneTask : LoadingTask
	{
		public readonly Type sceneType;
		public GameScene scene;

		private readonly string _scene_name;
		private readonly Action<GameScene> _callback;
		private readonly CallbackVoid _on_started;

		public OpenSceneTask(Type sceneType, string sceneName, Action<GameScene> callback, CallbackVoid onStarted)
		{
			this.sceneType = sceneType;
			_scene_name = sceneName;
			_callback = callback;
			_on_started = onStarted;
		}

		public override void prepare()
		{
			scene = null;
		}

		public override void start(CallbackPercents percents, CallbackVoid done)
		{
			percents = orIgnore(percents);
			done = orIgnore(done);
			percents(0);

			GameScene previous = activeScene;
			if (previous != null)
				previous._leaving = true;

			_pending.Add(this);
			AsyncOperation operation = SceneManager.LoadSceneAsync(_scene_name, LoadSceneMode.Additive);
			if (operation == null)
			{
				failed(previous, percents, done);
				return;
			}
			EachSecond.startCoroutine(waitForScene(operation, previous, percents, done));
		}

		private IEnumerator waitForScene(AsyncOperation operation, GameScene previous, CallbackPercents percents, CallbackVoid done)
		{
			while (!operation.isDone)
			{
				percents((int)(operation.progress * 10f));
				yield return null;
			}

			if (scene == null)
			{
				failed(previous, percents, done);
				yield break;
			}

			GameScene opened = scene;
			percents(10);
			_callback(opened);

			LoadingTask beforeStart = opened.getBeforeStartLoadingTask();
			if (beforeStart == null)
			{
				finish(opened, percents, done);
				yield break;
			}
			beforeStart.prepare();
			beforeStart.start(LoadingTaskList.createModifiedPercent(percents, 10, 100), () => finish(opened, percents, done));
		}

		private void finish(GameScene opened, CallbackPercents percents, CallbackVoid done)
		{
			opened.startScene();
			if (_on_started != null)
				_on_started();
			percents(100);
			done();
		}

		/// <summary>
		/// Nothing replaced the previous scene, so it stays the active one.
		/// </summary>
		private void failed(GameScene previous, CallbackPercents percents, CallbackVoid done)
		{
			_pending.Remove(this);
			if (previous != null && previous == activeScene)
				previous._leaving = false;
			Debug.LogWarning("[GameScene] Scene " + _scene_name + " did not open");
			percents(100);
			done();
		}
	}
	#endregion
}
