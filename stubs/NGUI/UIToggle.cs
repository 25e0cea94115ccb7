// Stand-in for NGUI's UIToggle: holds its checked value, shows or hides its check sprite and calls its change delegates; draws nothing.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : UIWidgetContainer
{
	public static UIToggle current;

	public UIWidget activeSprite;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mIsActive = true;

	public bool value
	{
		get { return mIsActive; }
		set
		{
			if (mIsActive == value) return;
			mIsActive = value;
			if (activeSprite != null) activeSprite.alpha = value ? 1f : 0f;
			if (current != null) return;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = null; }
		}
	}
}
