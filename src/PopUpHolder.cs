/*
 * Animates a popup panel onto and off the screen and can size and skin its background. On Start it
 * fades in when the size is BlackPopUp or forceFadeIn is set; otherwise it slides in from
 * off-screen left, or from below when moveBottomToTop is set. When the entrance finishes,
 * signalOnMoveInFinished fires. The first hide call fades out BlackPopUp or slides others out to
 * the right or upward, then runs the caller's callback. The tween runner and tweenable node come
 * from this GameObject and are added if missing, while background references are looked up only
 * when needed.
 */
using UnityEngine;

public class PopUpHolder : MonoBehaviour
{
	public bool forceFadeIn=false;
	public bool moveBottomToTop=false;
	public Size popUpSize;
	
	public SignalVoid signalOnMoveInFinished = new SignalVoid();		//Signal when animation finished
	
	public enum Size {Small, Big, BlackPopUp, Custom};

	private UTweenManager _tween;
	private UTweenable _node;
	private UIWidget widget;
	/// <summary>
	/// Set by the first hide call so later calls are ignored and the exit animation and its
	/// callback start only once.
	/// </summary>
	private bool _hide_started = false;
	private PopUpBackground _background;
	private UI2DSprite _background_sprite;

	/// <summary>
	/// Looks up the UTweenable on this GameObject on first use and adds one if none exists, so
	/// animations work without editor setup.
	/// </summary>
	private UTweenable node
	{
		get {
			if (_node == null) { 
				_node = GetComponent<UTweenable> ();
				if (!_node) {
					_node = gameObject.AddComponent<UTweenable> ();
				}
			}
			return _node;
		}
	}
	
	/// <summary>
	/// Uses the same find-or-add lookup as node, for the component that runs the actions.
	/// </summary>
	private UTweenManager tween
	{
		get {
			if (_tween == null) { 
				_tween = GetComponent<UTweenManager> ();
				if (!_tween) {
					_tween = gameObject.AddComponent<UTweenManager> ();
				}
			}
			return _tween;
		}
	}

	/* 
	 * Updates references to background widgets.
	 */
	private void updateReferences() {
		// Each reference is searched only while still null, so repeated calls cost nothing once
		// found.
		if (widget == null) {
			widget = GetComponent<UIWidget>();
		}
		if (_background == null) {
			_background = GetComponentInChildren<PopUpBackground> ();
		}
		// The sprite lookup waits until a PopUpBackground child has been found, since it reads
		// that child's component.
		if (_background_sprite == null && _background != null) {
			_background_sprite = _background.GetComponent<UI2DSprite> ();
		}
	}

	/*
	 * Updates size of background depending on the selected type.
	 */
	private void updateSize() {
		updateReferences ();
		// Small keeps the anchors centred (relative 0.5) with offsets of ±290 vertically and
		// -245/+248 horizontally, giving 580 by 493 units. Custom leaves the anchors untouched.
		if (popUpSize == Size.Small) {
			widget.topAnchor.Set (0.5f, 290);
			widget.bottomAnchor.Set (0.5f, -290);
			widget.leftAnchor.Set (0.5f, -245);
			widget.rightAnchor.Set (0.5f, 248);
			if (_background_sprite != null) {
				_background_sprite.sprite2D = _background.popupBackgroundSmall;
			}
		} else if (popUpSize == Size.Big) {
			widget.topAnchor.Set (0.5f, 290);
			widget.bottomAnchor.Set (0.5f, -290);
			widget.leftAnchor.Set (0.5f, -480);
			widget.rightAnchor.Set (0.5f, 480);
			if (_background_sprite != null) {
				_background_sprite.sprite2D = _background.popupBackgroundBig;
			}
		} else if (popUpSize == Size.BlackPopUp) {
			// BlackPopUp stretches the widget over its anchor target, from relative 0 to 1 with no
			// offsets, and keeps whatever sprite is set.
			widget.topAnchor.Set (1f, 0);
			widget.bottomAnchor.Set (0, 0);
			widget.leftAnchor.Set (0, 0);
			widget.rightAnchor.Set (1f, 0);
		}
	}

	/*
	 * Sets sprite for background.
	 */
	public void setBackground(Sprite sp) {
		updateReferences ();
		if (_background_sprite != null) {
			_background_sprite.sprite2D = sp;
		}
	}

	void Awake() {
		if (widget == null) {
			widget = GetComponent<UIWidget>();
		}
	}

	void Start() {
		show ();
	}

	/*
	 * Shows move in animation.
	 */
	private void moveIn() {
		if (moveBottomToTop) {
			// Starts two widget heights below the rest position, so a height of 300 gives y = -600
			// and the popup begins fully clear of its own area.
			float height = widget.height*2;
			node.setPosition (new Vector2 (0,-height));
		} else {
			float width = widget.width*2;
			node.setPosition (new Vector2 (-width, 0));
		}
		// Eases back to the origin over 0.8 seconds with an overshoot, then invokes the signal
		// from the chained callback.
		UTweenAction action = UTweenAction.Ease (Easing.EaseOutBack, UTweenAction.MoveTo (0.8f, new Vector2 (0, 0))
			.then (UTweenAction.CallFunc (delegate() {
				signalOnMoveInFinished.Invoke ();
			})));
		tween.runAction (node, action, 0);
	}

	/*
	 * Shows fade in animation.
	 */ 
	private void fadeIn() {
		// Alpha is zeroed first so the fade always starts from invisible.
		node.setAlphaWidget (0f);
		UTweenAction action = UTweenAction.FadeToWidget (0.4f, 1f)
			.then (UTweenAction.CallFunc (delegate() {
				signalOnMoveInFinished.Invoke ();
			}));
		tween.runAction (node, action, 0);
	}

	/* 
	 * Shows move out animation.
	 */
	private void moveOut(CallbackVoid callback) {
		// Stops any running entrance first so the exit does not compete with an unfinished
		// move-in.
		tween.stopAllActions (node);
		// Leaves by two widths to the right, the side opposite the entry from the left.
		Vector2 direction = new Vector2 (widget.width * 2, 0);
		if (moveBottomToTop) {
			direction = new Vector2 (0, widget.height * 2);
		}
		UTweenAction action = UTweenAction.MoveTo (0.2f, direction)
			.then (UTweenAction.CallFunc (callback));
		tween.runAction (node, action, 0);
	}

	/*
	 * Shows fade out animation.
	 */
	private void fadeOut(CallbackVoid callback) {
		tween.stopAllActions (node);
		UTweenAction action = UTweenAction.FadeToWidget (0.2f, 0f)
			.then (UTweenAction.CallFunc (callback));
		tween.runAction (node, action, 0);
	}
		
	/*
	 * Chooses optimal animation and shows it.
	 */
	private void show(){
		if (popUpSize == Size.BlackPopUp || forceFadeIn) {
			fadeIn ();
		} else {
			moveIn ();
		}
	}

	/*
	 * Chooses optimal animation and hides popup.
	 */
	public void hide(CallbackVoid callback) {
		if (!_hide_started) {
			this._hide_started = true;
			if (popUpSize == Size.BlackPopUp) {
				fadeOut(callback);
			} else {
				moveOut(callback);
			}
		}
	}
}
