// Stand-in for NGUI's UIProgressBar: holds its value from 0 to 1, fills its foreground sprite and calls its change delegates; draws nothing.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
	public static UIProgressBar current;

	public UIWidget foregroundWidget;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mValue == val) return;
			mValue = val;
			UIBasicSprite sprite = foregroundWidget as UIBasicSprite;
			if (sprite != null) sprite.fillAmount = val;
			if (current != null) return;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = null; }
		}
	}
}
