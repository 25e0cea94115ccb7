// Stand-in for NGUI's UIWidgetContainer, UIButtonColor and UIButton: a button holds its colors, its enabled state and its click delegates; draws nothing.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}

public class UIButtonColor : UIWidgetContainer
{
	public GameObject tweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);
	public float duration = 0.2f;

	protected Color mDefaultColor;
	protected bool mInitDone;
	protected UIWidget mWidget;

	public Color defaultColor
	{
		get { if (!mInitDone) OnInit(); return mDefaultColor; }
		set { if (!mInitDone) OnInit(); mDefaultColor = value; }
	}

	public virtual bool isEnabled
	{
		get { return enabled; }
		set { enabled = value; }
	}

	protected virtual void OnInit()
	{
		mInitDone = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		mWidget = tweenTarget.GetComponent<UIWidget>();
		mDefaultColor = mWidget != null ? mWidget.color : Color.white;
	}

	// Shows the color of the state at once, on the target widget.
	protected void setColor(Color c)
	{
		if (!mInitDone) OnInit();
		if (mWidget != null) mWidget.color = c;
	}
}

public class UIButton : UIButtonColor
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	bool mEnabled = true;

	public override bool isEnabled
	{
		get { return enabled && mEnabled; }
		set
		{
			if (!mInitDone) OnInit();
			mEnabled = value;
			setColor(value ? mDefaultColor : disabledColor);
		}
	}

	// What the UI camera sends on a click: runs the click delegates of an enabled button.
	public virtual void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}
}
