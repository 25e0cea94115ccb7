using System;
using System.Collections.Generic;
using UnityEngine;

namespace Isometry
{
	/// <summary>
	/// A map object placed in iso space. Setting Position moves the transform to the projected
	/// screen point, with the sorting depth as its z and the sprite's sorting order to match. With
	/// hasCollider it owns a box collider around its sprite and takes taps from IsoInput.
	/// </summary>
	public class IsoTransform : MonoBehaviour
	{
		/// <summary>
		/// Every enabled transform that has a collider, for IsoInput's hit test.
		/// </summary>
		public static readonly List<IsoTransform> clickable = new List<IsoTransform>();

		protected Vector3 _position;
		protected float _rotation;
		private Vector3 _size = Vector3.one;

		public Vector3 sortingAnchor = new Vector3(0.5f, 0f, 0.5f);
		public float sortingConstant;
		public float colliderScale = 1f;
		public bool hasCollider;

		[NonSerialized]
		public SpriteRenderer sprite;
		[NonSerialized]
		public ClickAction clickActionCache;

		/// <summary>
		/// Tap on the object; returns true when the tap was used.
		/// </summary>
		[NonSerialized]
		public Func<bool> signalOnClick;
		[NonSerialized]
		public Func<IsoTransform, bool> longClickHandler;
		[NonSerialized]
		public Func<IsoTransform, bool> touchStartHandler;
		[NonSerialized]
		public Func<IsoTransform, bool> touchEndHandler;

		private BoxCollider2D box;
		private UTweenable _tweenNode;

		public Vector3 Position
		{
			get { return _position; }
			set
			{
				_position = value;
				updateScreenPosition();
			}
		}

		/// <summary>
		/// Facing angle in degrees around the up axis; 0 looks along +z.
		/// </summary>
		public virtual float Rotation
		{
			get { return _rotation; }
			set { _rotation = value; }
		}

		/// <summary>
		/// The object's box in iso units (x, height, z); the sorting anchor is a fraction of it.
		/// </summary>
		public Vector3 Size
		{
			get { return _size; }
			set
			{
				_size = value;
				updateScreenPosition();
			}
		}

		public Vector3 screenPosition
		{
			get { return Isometric.IsoToScreen(_position); }
		}

		public UTweenable tweenNode
		{
			get
			{
				if (_tweenNode == null)
				{
					_tweenNode = NGUITools.AddMissingComponent<UTweenable>(gameObject);
				}
				return _tweenNode;
			}
		}

		public float getZCoordinate()
		{
			return HeuristicSorting.getZCoordinate(sortingAnchor, _size, _position) + sortingConstant;
		}

		public int getSortingOrder()
		{
			return HeuristicSorting.getSortingOrder(getZCoordinate());
		}

		/// <summary>
		/// Moves the transform to the projected point, depth in z, and re-sorts the sprite.
		/// </summary>
		public void updateScreenPosition()
		{
			Vector3 screen = Isometric.IsoToScreen(_position);
			screen.z = getZCoordinate();
			transform.localPosition = screen;
			if (sprite != null)
			{
				sprite.sortingOrder = getSortingOrder();
			}
		}

		/// <summary>
		/// Fits the box collider to the sprite's bounds times colliderScale; without a sprite it
		/// covers one unit.
		/// </summary>
		public void updateCollider()
		{
			if (box == null)
			{
				box = NGUITools.AddMissingComponent<BoxCollider2D>(gameObject);
			}
			Vector2 size = Vector2.one;
			Vector2 offset = Vector2.zero;
			if (sprite != null && sprite.sprite != null)
			{
				Bounds b = sprite.sprite.bounds;
				size = new Vector2(b.size.x, b.size.y);
				offset = new Vector2(b.center.x, b.center.y);
			}
			box.size = size * colliderScale;
			box.offset = offset;
			if (isActiveAndEnabled && !clickable.Contains(this))
			{
				clickable.Add(this);
			}
		}

		/// <summary>
		/// Whether a world point lies inside the collider (depth ignored).
		/// </summary>
		public bool containsPoint(Vector2 point)
		{
			if (!hasCollider || box == null)
			{
				return false;
			}
			Vector3 p = transform.position;
			Vector2 center = new Vector2(p.x, p.y) + box.offset;
			Vector2 half = box.size * 0.5f;
			return point.x >= center.x - half.x && point.x <= center.x + half.x
				&& point.y >= center.y - half.y && point.y <= center.y + half.y;
		}

		protected virtual void onStart()
		{
		}

		private void Start()
		{
			onStart();
			updateScreenPosition();
		}

		private void OnEnable()
		{
			if (box != null && !clickable.Contains(this))
			{
				clickable.Add(this);
			}
		}

		private void OnDisable()
		{
			clickable.Remove(this);
		}

		private void OnDestroy()
		{
			clickable.Remove(this);
		}
	}
}
