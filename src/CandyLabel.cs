using UnityEngine;

/// <summary>
/// The game's text label: text goes to the NGUI UILabel on the object (or the first one below
/// it); without one the text is only kept.
/// </summary>
public class CandyLabel : MonoBehaviour
{
	UILabel _uilabel;
	string _text = "";

	public UILabel uilabel
	{
		get
		{
			if (_uilabel == null) _uilabel = GetComponent<UILabel>();
			if (_uilabel == null) _uilabel = GetComponentInChildren<UILabel>(true);
			return _uilabel;
		}
	}

	public string text
	{
		get { return uilabel != null ? uilabel.text : _text; }
		set
		{
			_text = value ?? "";
			if (uilabel != null) uilabel.text = _text;
		}
	}
}
