/*
 * Checkbox driven by a GGButton: clicks raise signalOnClick with idInGroup, while isChecked, set
 * from outside, shows or hides the check mark and optionally sets opacity.
 */
using UnityEngine;

public class ButtonCheckbox : MonoBehaviour {

	public Transform checkboxObject;
	public GGButton button;

	private int _idInGroup;
	private UIWidget _widget;
	private bool _is_checked;
	/// <summary>
	/// Records that isChecked was set, so a value given before Awake is not reset to false there.
	/// </summary>
	private bool value_given;

	public UTweenable modifyOpacityOnChecked;
	public float uncheckedOpacity = 0.8f;

	public SignalInt signalOnClick = new SignalInt();

	public UIWidget widget {
		get {
			if (this._widget == null) {
				this._widget = this.GetComponent<UIWidget> ();
			}
			return this._widget;
		}
	}

	public int idInGroup {
		get {
			return this._idInGroup;
		}
		set{
			this._idInGroup = value;
		}
	}

	public bool isChecked {
		get {
			return this._is_checked;
		}
		set{
			this.value_given = true;
			this._is_checked = value;
			this.checkboxObject.gameObject.SetActive (this._is_checked);

			if (this.modifyOpacityOnChecked != null) {
				this.modifyOpacityOnChecked.setAlphaWidget(this._is_checked ? 1f : this.uncheckedOpacity);
			}
		}
	}

	void Awake() {
		this.button.signalOnClick.AddListener (onClick);

		if(!this.value_given) {
			this.isChecked = false;
		}
	}

	void Start() {
		// _widget is only filled by the widget getter, so anchors are reset only if that getter
		// ran before Start.
		if(this._widget != null) {
			this._widget.ResetAnchors();
		}
	}

	//-- listeners
	void onClick() {
		this.signalOnClick.Invoke (this._idInGroup);
	}

}
