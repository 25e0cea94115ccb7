using UnityEngine;

/// <summary>
/// The node a UTweenManager animates: reads and sets the local position, scale and z rotation of
/// its transform, and the alpha of the NGUI widget or panel on the same object.
/// </summary>
public class UTweenable : MonoBehaviour
{
	UIRect _widget;

	UIRect widget
	{
		get
		{
			if (_widget == null) _widget = GetComponent<UIRect>();
			return _widget;
		}
	}

	public Vector2 getPosition()
	{
		Vector3 p = transform.localPosition;
		return new Vector2(p.x, p.y);
	}

	// Keeps the z of the local position.
	public void setPosition(Vector2 position)
	{
		transform.localPosition = new Vector3(position.x, position.y, transform.localPosition.z);
	}

	public Vector2 getScale()
	{
		Vector3 s = transform.localScale;
		return new Vector2(s.x, s.y);
	}

	// Keeps the z of the local scale.
	public void setScale(Vector2 scale)
	{
		transform.localScale = new Vector3(scale.x, scale.y, transform.localScale.z);
	}

	// Local angle around z, in degrees (0..360).
	public float getRotation()
	{
		return transform.localEulerAngles.z;
	}

	public void setRotation(float angle)
	{
		Vector3 e = transform.localEulerAngles;
		transform.localEulerAngles = new Vector3(e.x, e.y, angle);
	}

	// Without a widget or panel on the object the node counts as opaque.
	public float getAlphaWidget()
	{
		return widget != null ? widget.alpha : 1f;
	}

	public void setAlphaWidget(float alpha)
	{
		if (widget != null) widget.alpha = alpha;
	}
}
