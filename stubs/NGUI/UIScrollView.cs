// Stand-in for NGUI's UIScrollView and UIDragScrollView: the scroll view moves its panel's content and keeps the clip offset in step; draws nothing.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
	}

	public Movement movement = Movement.Horizontal;

	UIPanel mPanel;
	bool mStartKept;
	Vector3 mStartPosition;
	Vector2 mStartClipOffset;

	public UIPanel panel
	{
		get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; }
	}

	void keepStart()
	{
		if (mStartKept) return;
		mStartKept = true;
		mStartPosition = transform.localPosition;
		mStartClipOffset = panel != null ? panel.clipOffset : new Vector2(0f, 0f);
	}

	void Awake()
	{
		keepStart();
	}

	// Moves the content by the given local offset; the clip region moves the other way, so it stays in place on screen.
	public void MoveRelative(Vector3 relative)
	{
		keepStart();
		if (movement == Movement.Horizontal) relative.y = 0f;
		else if (movement == Movement.Vertical) relative.x = 0f;
		relative.z = 0f;
		transform.localPosition += relative;
		if (panel != null)
		{
			Vector2 co = panel.clipOffset;
			panel.clipOffset = new Vector2(co.x - relative.x, co.y - relative.y);
		}
	}

	// Back to where the content started.
	public void ResetPosition()
	{
		keepStart();
		transform.localPosition = mStartPosition;
		if (panel != null) panel.clipOffset = mStartClipOffset;
	}

	// Scrolls so that the target sits at the center of the clip region.
	public void centerOn(Transform target)
	{
		if (target == null) return;
		keepStart();
		Vector3 local = transform.InverseTransformPoint(target.position);
		Vector2 center = new Vector2(0f, 0f);
		if (panel != null)
		{
			Vector4 s = panel.localSides;
			center = new Vector2((s.x + s.z) * 0.5f, (s.y + s.w) * 0.5f);
		}
		MoveRelative(new Vector3(center.x - local.x, center.y - local.y, 0f));
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}
