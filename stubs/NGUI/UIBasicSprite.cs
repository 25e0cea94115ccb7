// Stand-in for NGUI's UIBasicSprite and UI2DSprite: sprite widgets that hold their sprite, flip and pixel size; draw nothing.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	public enum Flip
	{
		Nothing,
		Horizontally,
		Vertically,
		Both,
	}

	protected Flip mFlip = Flip.Nothing;

	public Flip flip
	{
		get { return mFlip; }
		set { if (mFlip != value) { mFlip = value; MarkAsChanged(); } }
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
