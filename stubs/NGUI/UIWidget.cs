// Stand-in for NGUI's UIWidget: holds its color, alpha, size, depth and aspect settings and computes its bounds; draws nothing.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : UIRect
{
	public enum AspectRatioSource
	{
		Free,
		BasedOnWidth,
		BasedOnHeight,
	}

	public delegate void OnPostFillCallback(UIWidget widget, int bufferOffset, List<Vector3> verts, List<Vector2> uvs, List<Color> cols);

	protected Color mColor = Color.white;
	protected int mWidth = 100;
	protected int mHeight = 100;
	protected int mDepth = 0;
	protected Material mMat;

	public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
	public float aspectRatio = 1f;
	public OnPostFillCallback onPostFill;
	public UIDrawCall drawCall;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; MarkAsChanged(); }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { if (mColor.a != value) { mColor.a = value; MarkAsChanged(); } }
	}

	public int width
	{
		get { return mWidth; }
		set
		{
			if (mWidth == value) return;
			mWidth = value;
			if (keepAspectRatio == AspectRatioSource.BasedOnWidth) mHeight = Mathf.RoundToInt(mWidth / aspectRatio);
			MarkAsChanged();
		}
	}

	public int height
	{
		get { return mHeight; }
		set
		{
			if (mHeight == value) return;
			mHeight = value;
			if (keepAspectRatio == AspectRatioSource.BasedOnHeight) mWidth = Mathf.RoundToInt(mHeight * aspectRatio);
			MarkAsChanged();
		}
	}

	public int depth
	{
		get { return mDepth; }
		set { if (mDepth != value) { mDepth = value; MarkAsChanged(); } }
	}

	public virtual Texture mainTexture { get { return mMat != null ? mMat.mainTexture : null; } set { } }

	public virtual Shader shader { get { return mMat != null ? mMat.shader : null; } set { } }

	// Center pivot: the widget spans half its size on each side of its position.
	public override Vector4 localSides
	{
		get { return new Vector4(-0.5f * mWidth, -0.5f * mHeight, 0.5f * mWidth, 0.5f * mHeight); }
	}

	public Vector3[] worldCorners
	{
		get
		{
			Vector4 s = localSides;
			return new[] {
				transform.TransformPoint(new Vector3(s.x, s.y, 0f)),
				transform.TransformPoint(new Vector3(s.x, s.w, 0f)),
				transform.TransformPoint(new Vector3(s.z, s.w, 0f)),
				transform.TransformPoint(new Vector3(s.z, s.y, 0f)),
			};
		}
	}

	public Bounds CalculateBounds(Transform relativeParent)
	{
		Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		foreach (Vector3 corner in worldCorners)
		{
			Vector3 p = relativeParent != null ? relativeParent.InverseTransformPoint(corner) : corner;
			min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
			max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
		}
		return new Bounds((min + max) * 0.5f, max - min);
	}

	public void MarkAsChanged()
	{
	}

	/// <summary>
	/// Only clears drawCall here; NGUI's version also removes the widget from its panel and clears
	/// the panel reference.
	/// </summary>
	public void RemoveFromPanel()
	{
		drawCall = null;
	}

	public override void ParentHasChanged()
	{
		RemoveFromPanel();
		MarkAsChanged();
	}

	protected override void OnAnchor()
	{
		Vector3 pos = transform.localPosition;
		float left = anchoredSide(leftAnchor, true, pos.x - 0.5f * mWidth);
		float right = anchoredSide(rightAnchor, true, pos.x + 0.5f * mWidth);
		float bottom = anchoredSide(bottomAnchor, false, pos.y - 0.5f * mHeight);
		float top = anchoredSide(topAnchor, false, pos.y + 0.5f * mHeight);
		transform.localPosition = new Vector3((left + right) * 0.5f, (bottom + top) * 0.5f, pos.z);
		mWidth = Mathf.RoundToInt(right - left);
		mHeight = Mathf.RoundToInt(top - bottom);
		MarkAsChanged();
	}

	// Fills the geometry of this widget; the base widget has none.
	public virtual void OnFill(List<Vector3> verts, List<Vector2> uvs, List<Color> cols) { }

	protected override void OnInit()
	{
		RemoveFromPanel();
		MarkAsChanged();
	}

	protected virtual void OnDisable()
	{
		RemoveFromPanel();
	}
}

// Stand-in for NGUI's UIDrawCall: the batch a panel would draw; never created, since nothing is drawn.
public class UIDrawCall : MonoBehaviour
{
	public int widgetCount;
	public Shader shader { get; set; }
}
