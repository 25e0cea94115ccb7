// Stand-in for NGUI's UIRect: the base of widgets and panels, with its alpha and the four side anchors that size it to a target; draws nothing.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public enum AnchorUpdate
	{
		OnEnable,
		OnUpdate,
		OnStart,
	}

	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;
		public UIRect rect;

		public AnchorPoint(float relative) { this.relative = relative; }

		public void Set(float relative, float absolute)
		{
			this.relative = relative;
			this.absolute = Mathf.FloorToInt(absolute + 0.5f);
		}

		public void Set(Transform target, float relative, float absolute)
		{
			this.target = target;
			Set(relative, absolute);
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);
	public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

	protected bool mStarted;

	public abstract float alpha { get; set; }

	public bool isAnchored
	{
		get { return leftAnchor.target != null || rightAnchor.target != null || bottomAnchor.target != null || topAnchor.target != null; }
	}

	// Sides (left, bottom, right, top) of this rect in its own local space.
	public abstract Vector4 localSides { get; }

	public void ResetAnchors()
	{
		foreach (AnchorPoint anchor in new[] { leftAnchor, rightAnchor, bottomAnchor, topAnchor })
		{
			anchor.rect = anchor.target != null ? anchor.target.GetComponent<UIRect>() : null;
		}
		UpdateAnchors();
	}

	public void UpdateAnchors()
	{
		if (isAnchored) OnAnchor();
	}

	// Lays this rect out from its anchored sides, in the space of its parent.
	protected virtual void OnAnchor() { }

	// One anchored side as a coordinate in this rect's parent space, or the current value when the side has no target.
	protected float anchoredSide(AnchorPoint anchor, bool horizontal, float current)
	{
		if (anchor.target == null) return current;
		Vector3 min, max;
		UIRect rect = anchor.rect != null ? anchor.rect : anchor.target.GetComponent<UIRect>();
		if (rect != null)
		{
			Vector4 s = rect.localSides;
			min = anchor.target.TransformPoint(new Vector3(s.x, s.y, 0f));
			max = anchor.target.TransformPoint(new Vector3(s.z, s.w, 0f));
		}
		else
		{
			min = max = anchor.target.position;
		}
		Transform parent = transform.parent;
		if (parent != null)
		{
			min = parent.InverseTransformPoint(min);
			max = parent.InverseTransformPoint(max);
		}
		float a = horizontal ? min.x : min.y;
		float b = horizontal ? max.x : max.y;
		return a + (b - a) * anchor.relative + anchor.absolute;
	}

	public virtual void ParentHasChanged() { }

	protected virtual void Awake() { }

	protected virtual void OnEnable()
	{
		if (updateAnchors == AnchorUpdate.OnEnable) ResetAnchors();
		OnInit();
	}

	protected virtual void OnInit() { }

	protected virtual void Start()
	{
		mStarted = true;
		ResetAnchors();
		OnStart();
	}

	protected virtual void OnStart() { }

	protected virtual void Update()
	{
		if (!mStarted) return;
		if (updateAnchors == AnchorUpdate.OnUpdate) UpdateAnchors();
		OnUpdate();
	}

	protected virtual void OnUpdate() { }
}
