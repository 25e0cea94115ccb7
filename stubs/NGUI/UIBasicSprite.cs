// Stand-in for NGUI's UIBasicSprite and UI2DSprite: sprite widgets that hold their sprite, flip, fill and pixel size; draw nothing.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	public enum Type
	{
		Simple,
		Sliced,
		Tiled,
		Filled,
		Advanced,
	}

	public enum Flip
	{
		Nothing,
		Horizontally,
		Vertically,
		Both,
	}

	protected Type mType = Type.Simple;
	protected Flip mFlip = Flip.Nothing;
	protected float mFillAmount = 1f;
	protected bool mInvert = false;

	public Type type
	{
		get { return mType; }
		set { if (mType != value) { mType = value; MarkAsChanged(); } }
	}

	public Flip flip
	{
		get { return mFlip; }
		set { if (mFlip != value) { mFlip = value; MarkAsChanged(); } }
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mFillAmount != val) { mFillAmount = val; MarkAsChanged(); }
		}
	}

	public bool invert
	{
		get { return mInvert; }
		set { if (mInvert != value) { mInvert = value; MarkAsChanged(); } }
	}
}

public class UI2DSprite : UIBasicSprite
{
	Sprite mSprite;
	float mPixelSize = 1f;

	public bool fixedAspect = false;

	public Sprite sprite2D
	{
		get { return mSprite; }
		set
		{
			if (mSprite == value) return;
			mSprite = value;
			MarkAsChanged();
		}
	}

	public float pixelSize
	{
		get { return mPixelSize; }
		set { if (mPixelSize != value) { mPixelSize = value; MarkAsChanged(); } }
	}

	public override Texture mainTexture
	{
		get { return mSprite != null ? mSprite.texture : base.mainTexture; }
		set { base.mainTexture = value; }
	}
}
