// Stand-in for NGUI's UIWidgetContainer, UIButtonColor and UIButton: a button holds its colors and its enabled state; draws nothing.
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}

public class UIButtonColor : UIWidgetContainer
{
	public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	protected Color mDefaultColor;
	protected bool mInitDone;
	protected UIWidget mWidget;

	public virtual bool isEnabled
	{
		get { return enabled; }
		set { enabled = value; }
	}

	protected virtual void OnInit()
	{
		mInitDone = true;
		mWidget = GetComponent<UIWidget>();
		mDefaultColor = mWidget != null ? mWidget.color : Color.white;
	}

	// Shows the color of the state at once, on the button's widget.
	protected void setColor(Color c)
	{
		if (!mInitDone) OnInit();
		if (mWidget != null) mWidget.color = c;
	}
}

public class UIButton : UIButtonColor
{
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
}
