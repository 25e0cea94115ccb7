// Stand-in for NGUI's UIPanel: holds its depth, alpha and clip region; draws nothing.
using UnityEngine;

public class UIPanel : UIRect
{
	int mDepth = 0;
	float mAlpha = 1f;
	Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	Vector2 mClipOffset = new Vector2(0f, 0f);

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	// Center (x, y) and size (z, w) of the clip region, before the clip offset.
	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}

	public override Vector4 localSides
	{
		get
		{
			float cx = mClipRange.x + mClipOffset.x;
			float cy = mClipRange.y + mClipOffset.y;
			return new Vector4(cx - 0.5f * mClipRange.z, cy - 0.5f * mClipRange.w, cx + 0.5f * mClipRange.z, cy + 0.5f * mClipRange.w);
		}
	}

	public void SetRect(float x, float y, float width, float height)
	{
		mClipRange = new Vector4(x + 0.5f * width, y + 0.5f * height, width, height);
	}

	protected override void OnAnchor()
	{
		Vector4 s = localSides;
		Vector3 pos = transform.localPosition;
		float left = anchoredSide(leftAnchor, true, pos.x + s.x);
		float right = anchoredSide(rightAnchor, true, pos.x + s.z);
		float bottom = anchoredSide(bottomAnchor, false, pos.y + s.y);
		float top = anchoredSide(topAnchor, false, pos.y + s.w);
		mClipRange = new Vector4(0.5f * (left + right) - pos.x - mClipOffset.x, 0.5f * (bottom + top) - pos.y - mClipOffset.y, right - left, top - bottom);
	}

	// Marks every widget below as changed, as a full rebuild of the panel would.
	public void Refresh()
	{
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
		{
			w.MarkAsChanged();
		}
	}
}
