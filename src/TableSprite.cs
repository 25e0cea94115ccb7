using UnityEngine;

/// <summary>
/// One picture on the board (a fruit, a layer, a hint): shows a FeatureSprite either as a plain
/// sprite or as a DragonBones clip, keeps its size and depth on whichever renderer shows it, and
/// moves through its UTweenable node.
/// </summary>
public class TableSprite : MonoBehaviour
{
	[System.NonSerialized]
	public Fruit fruit;

	FeatureSprite feature;
	UTweenable _node;
	UI2DSprite spriteRenderer;
	UIDragonBones dragonBonesRenderer;

	int _width;
	int _height;
	int _depth;

	public UTweenable node
	{
		get
		{
			if (_node == null)
				_node = gameObject.AddMissingComponent<UTweenable>();
			return _node;
		}
	}

	public FeatureSprite spriteName
	{
		get { return feature; }
		set
		{
			feature = value;
			showFeature();
		}
	}

	public int width
	{
		get { return _width; }
		set
		{
			_width = value;
			UIWidget widget = activeWidget;
			if (widget != null)
				widget.width = value;
		}
	}

	public int height
	{
		get { return _height; }
		set
		{
			_height = value;
			UIWidget widget = activeWidget;
			if (widget != null)
				widget.height = value;
		}
	}

	public int depth
	{
		get { return _depth; }
		set
		{
			_depth = value;
			UIWidget widget = activeWidget;
			if (widget != null)
				widget.depth = value;
		}
	}

	public UI2DSprite getSpriteRenderer()
	{
		return spriteRenderer;
	}

	public UIDragonBones getDragonBonesRenderer()
	{
		return dragonBonesRenderer;
	}

	UIWidget activeWidget
	{
		get
		{
			if (feature == null)
				return null;
			if (feature.type == FeatureSprite.Type.DragonBonesAnimation)
				return dragonBonesRenderer;
			return spriteRenderer;
		}
	}

	/// <summary>
	/// Puts the feature on the renderer of its kind and turns the other renderer off; the size and
	/// depth set so far carry over to it.
	/// </summary>
	void showFeature()
	{
		if (feature == null)
		{
			if (spriteRenderer != null)
				spriteRenderer.enabled = false;
			if (dragonBonesRenderer != null)
				dragonBonesRenderer.enabled = false;
			return;
		}

		if (feature.type == FeatureSprite.Type.DragonBonesAnimation)
		{
			if (spriteRenderer != null)
				spriteRenderer.enabled = false;
			dragonBonesRenderer = gameObject.AddMissingComponent<UIDragonBones>();
			dragonBonesRenderer.enabled = true;
			dragonBonesRenderer.clip = feature.dragonBonesAnimation;
			if (feature.mode == FeatureSprite.AnimationMode.PlayInfinite)
				dragonBonesRenderer.playInfiniteCurrentClip();
			else if (feature.mode == FeatureSprite.AnimationMode.PlayClipOnce)
				dragonBonesRenderer.playCurrentClip(1);
		}
		else
		{
			if (dragonBonesRenderer != null)
				dragonBonesRenderer.enabled = false;
			spriteRenderer = gameObject.AddMissingComponent<UI2DSprite>();
			spriteRenderer.enabled = true;
			spriteRenderer.sprite2D = feature.sprite;
		}

		UIWidget widget = activeWidget;
		if (_width > 0)
			widget.width = _width;
		if (_height > 0)
			widget.height = _height;
		widget.depth = _depth;
	}
}
