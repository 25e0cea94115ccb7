using UnityEngine;

/// <summary>
/// The game's button: NGUI's click message (OnClick, sent by the UI camera) raises signalOnClick
/// while the button is enabled and active. isEnabled also shows the enabled or disabled colour
/// of an NGUI UIButton on the same object.
/// </summary>
public class GGButton : MonoBehaviour
{
	public readonly SignalVoid signalOnClick = new SignalVoid();

	bool _is_enabled = true;

	public bool isEnabled
	{
		get { return _is_enabled; }
		set
		{
			_is_enabled = value;
			UIButton button = GetComponent<UIButton>();
			if (button != null) button.isEnabled = value;
		}
	}

	public void OnClick()
	{
		if (_is_enabled && isActiveAndEnabled) signalOnClick.Invoke();
	}
}
