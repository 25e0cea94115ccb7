/*
 * Base class for pop-ups that live in their own scenes. openPopUp records the parent, the expected
 * type and a callback in static fields and loads the named scene additively. Awake of the pop-up
 * in that scene consumes those fields, takes the next depth, registers with the parent, runs the
 * callback and wires its close controls. Only one open can be pending, and a pop-up created with
 * no pending request while a scene is active destroys itself. Closing goes through hide, which
 * unregisters, hides the overlay and background, and destroys the object once the holder's
 * animation ends.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PopUp : ISceneLayer
{
	public bool hideOnBlackOverlayClick = true;

	[NonSerialized]
	public SignalVoid signalOnClose = new SignalVoid();

	[Header("Common config")]
	public PopUpBackground popUpBackground;
	public BlackOverlay blackOverlay;
	public PopUpHolder popUpHolder;

	public GameScene parentScene
	{
		get
		{
			return _parent_scene;
		}
	}

	public bool hideStarted
	{
		get
		{
			return _hide_started;
		}
	}
	
	/// <summary>
	/// Used for user-driven closes: it raises signalOnClose before hiding, whereas calling hide
	/// directly closes without raising it.
	/// </summary>
	protected void hideInitiated()
	{
		if (!_hide_started)
		{
			signalOnClose.Invoke();
			hide();
		}
	}
	
	public void hide()
	{
		// Repeat calls are ignored, so unregistering and the hide animations run only once.
		if (_hide_started)
		{
			return;
		}
		_hide_started = true;

		if (_parent_scene != null)
		{
			_parent_scene.unregisterPopUp(this);
		}

		if (blackOverlay != null)
		{
			blackOverlay.hide();
		}

		if (popUpBackground != null)
		{
			popUpBackground.hide();
		}

		if (popUpHolder != null)
		{
			popUpHolder.hide(onHideFinished);
		}
		else
		{
			onHideFinished();
		}
	}

	private void onHideFinished()
	{
		Destroy(gameObject);
	}

	private static Type _next_scene_type = null;

	public delegate void Callback<T>(T scene) where T : PopUp;

	public void initContent()
	{
		if (blackOverlay != null && hideOnBlackOverlayClick)
		{
			blackOverlay.signalOnClick.AddListener(() =>
			{
				// The flag is checked again at click time, so clearing it after init stops overlay
				// clicks from closing the pop-up.
				if (hideOnBlackOverlayClick)
				{
					hideInitiated();
				}
			});
		}
		
		if (popUpBackground != null)
		{
			popUpBackground.signalOnClose.AddListener(hideInitiated);
			popUpBackground.show();
		}

		if (popUpHolder != null)
		{
			popUpHolder.signalOnMoveInFinished.AddListener(onPopUpFullyVisible);
		}
	}

	protected virtual void onPopUpFullyVisible()
	{
	}

	private GameScene _parent_scene;

	private bool _hide_started;

	private static bool _is_scene_pending = false;

	private static Callback<PopUp> _next_callback = null;

	private static GameScene _next_parent = null;

	public virtual void Awake()
	{
		if (_is_scene_pending)
		{
			// The match is on the exact type, so an instance of a subclass of the requested type
			// is rejected as well.
			if (GetType() != _next_scene_type)
			{
				Debug.LogError("PopUp of wrong type created", this);
				Destroy(gameObject);
			}
			else
			{
				_is_scene_pending = false;
				_next_scene_type = null;

				UIPanel panel = GetComponent<UIPanel>();
				panel.depth = GameScene.NextDepth;

				myDepth = panel.depth;

				_next_parent.registerPopUp(this);
				_parent_scene = _next_parent;
				_next_parent = null;

				// The callback runs before initContent, so listeners a caller adds here are in
				// place before the close controls are wired.
				_next_callback(this);
				_next_callback = null;

				initContent();
			}
		}
		else
		{
			if (GameScene.activeScene != null)
			{
				Debug.LogError("PopUp without parent", this);
				Destroy(gameObject);
			}
		}
	}

	public virtual void OnDestroy()
	{
		_parent_scene = null;
	}

	public string title
	{
		set
		{
			if (popUpBackground != null)
			{
				popUpBackground.title = value;
			}
		}
	}

	private static bool planPopUpOpen<T>(GameScene parent, Callback<T> callback) where T : PopUp
	{
		// A request made while another is pending returns false; openPopUp then loads nothing, and
		// that callback never runs.
		if (_is_scene_pending) return false;
		_is_scene_pending = true;
		_next_callback = (PopUp scene) =>
		{
			if (callback != null)
			{
				callback((T)scene);
			}
		};
		_next_scene_type = typeof(T);
		_next_parent = parent;
		return true;
	}

	public static void openPopUp<T>(GameScene parent, string name, Callback<T> callback) where T : PopUp
	{
		if (planPopUpOpen(parent, callback))
		{
			SceneManager.LoadSceneAsync(name, LoadSceneMode.Additive);
		}
	}
}
