using Isometry;
using UnityEngine;

/// <summary>
/// The map camera and its touches: drag to pan, wheel to zoom, taps and long presses on map
/// objects, scripted camera moves and following a hero. The camera stays inside the world's
/// borders.
/// </summary>
public class IsoInput : MonoBehaviour
{
	public Camera _camera;

	public bool ignoreDrag;
	public bool ignoreZoom;

	public float minZoom = 2f;
	public float maxZoom = 8f;
	public float zoomSpeed = 4f;
	public float cameraMoveTime = 0.5f;

	private const float DragThreshold = 0.1f;
	private const float LongClickSeconds = 0.6f;

	private Rect borders;
	private bool hasBorders;
	private int currentDay;

	private IsoTransform following;

	private bool moving;
	private Vector2 moveFrom;
	private Vector2 moveTo;
	private float moveTime;
	private CallbackVoid moveCallback;

	private bool touching;
	private bool dragging;
	private bool longClickDone;
	private float touchStartTime;
	private Vector2 touchStartPoint;
	private Vector2 lastTouchPoint;
	private IsoTransform touched;

	// Without a camera the position and size are kept here.
	private Vector2 position;
	private float size = 5f;

	private Vector2 cameraPosition
	{
		get
		{
			if (_camera != null)
			{
				Vector3 p = _camera.transform.position;
				return new Vector2(p.x, p.y);
			}
			return position;
		}
		set
		{
			position = clampToBorders(value);
			if (_camera != null)
			{
				Vector3 p = _camera.transform.position;
				_camera.transform.position = new Vector3(position.x, position.y, p.z);
			}
		}
	}

	private float cameraSize
	{
		get { return _camera != null ? _camera.orthographicSize : size; }
		set
		{
			size = value;
			if (_camera != null)
			{
				_camera.orthographicSize = value;
			}
		}
	}

	private float aspect
	{
		get { return _camera != null ? _camera.aspect : (float)Screen.width / Mathf.Max(1, Screen.height); }
	}

	/// <summary>
	/// The part of the map plane the camera shows, in the same units as Isometric.IsoToScreen.
	/// </summary>
	public Rect getCameraSize()
	{
		float height = cameraSize * 2f;
		float width = height * aspect;
		Vector2 c = cameraPosition;
		return new Rect(c.x - width * 0.5f, c.y - height * 0.5f, width, height);
	}

	public void setCameraBorders(Rect border)
	{
		borders = border;
		hasBorders = border.width > 0 && border.height > 0;
		cameraPosition = cameraPosition;
	}

	public void setDay(int dayId)
	{
		currentDay = dayId;
	}

	/// <summary>
	/// A move that is still running when a new one starts is finished at once, so its callback is
	/// never lost.
	/// </summary>
	public void setCameraPosition(Vector3 pos, bool animated, CallbackVoid callback = null)
	{
		finishMove(false);
		Vector2 target = clampToBorders(new Vector2(pos.x, pos.y));
		if (animated && cameraMoveTime > 0)
		{
			moving = true;
			moveFrom = cameraPosition;
			moveTo = target;
			moveTime = 0;
			moveCallback = callback;
		}
		else
		{
			cameraPosition = target;
			if (callback != null)
			{
				callback();
			}
		}
	}

	/// <summary>
	/// The camera keeps the transform in the middle of the view until followTransform(null).
	/// </summary>
	public void followTransform(IsoTransform target)
	{
		following = target;
		if (target != null)
		{
			finishMove(true);
		}
	}

	/// <summary>
	/// Puts the camera on the followed transform now rather than on the next frame.
	/// </summary>
	public void updateFollow(bool immediately)
	{
		if (following == null)
		{
			return;
		}
		Vector3 screen = following.screenPosition;
		if (immediately)
		{
			cameraPosition = new Vector2(screen.x, screen.y);
		}
		else
		{
			Vector2 c = cameraPosition;
			cameraPosition = Vector2.Lerp(c, new Vector2(screen.x, screen.y), Mathf.Clamp01(Time.deltaTime * 5f));
		}
	}

	private void finishMove(bool jumpToEnd)
	{
		if (!moving)
		{
			return;
		}
		moving = false;
		if (jumpToEnd)
		{
			cameraPosition = moveTo;
		}
		CallbackVoid callback = moveCallback;
		moveCallback = null;
		if (callback != null)
		{
			callback();
		}
	}

	private Vector2 clampToBorders(Vector2 p)
	{
		if (!hasBorders)
		{
			return p;
		}
		float halfH = cameraSize;
		float halfW = halfH * aspect;
		p.x = clampAxis(p.x, borders.xMin + halfW, borders.xMax - halfW);
		p.y = clampAxis(p.y, borders.yMin + halfH, borders.yMax - halfH);
		return p;
	}

	/// <summary>
	/// A view wider than the border stays on the border's middle.
	/// </summary>
	private static float clampAxis(float v, float min, float max)
	{
		if (min > max)
		{
			return (min + max) * 0.5f;
		}
		return Mathf.Clamp(v, min, max);
	}

	private IsoTransform pick(Vector2 point)
	{
		IsoTransform best = null;
		int bestOrder = 0;
		foreach (IsoTransform tr in IsoTransform.clickable)
		{
			if (tr == null || !tr.isActiveAndEnabled || !tr.containsPoint(point))
			{
				continue;
			}
			int order = tr.getSortingOrder();
			if (best == null || order > bestOrder)
			{
				best = tr;
				bestOrder = order;
			}
		}
		return best;
	}

	/// <summary>
	/// Touch on the map at a world point; the object under it gets its touch-start handler.
	/// </summary>
	public void onTouchDown(Vector2 point)
	{
		touching = true;
		dragging = false;
		longClickDone = false;
		touchStartTime = Time.time;
		touchStartPoint = point;
		lastTouchPoint = point;
		touched = pick(point);
		if (touched != null && touched.touchStartHandler != null)
		{
			touched.touchStartHandler(touched);
		}
	}

	/// <summary>
	/// Past a small distance the touch becomes a drag that pans the camera and is no tap.
	/// </summary>
	public void onTouchMove(Vector2 point)
	{
		if (!touching)
		{
			return;
		}
		if (!dragging && Vector2.Distance(point, touchStartPoint) > DragThreshold)
		{
			dragging = true;
			endTouchOnObject();
		}
		if (dragging && !ignoreDrag)
		{
			following = null;
			finishMove(false);
			// The camera moves with the finger, so the point under it stays the same.
			cameraPosition = cameraPosition - (point - lastTouchPoint);
			point = lastTouchPoint;
		}
		lastTouchPoint = point;
	}

	/// <summary>
	/// A release that was neither a drag nor a handled long press is a tap on the object.
	/// </summary>
	public void onTouchUp(Vector2 point)
	{
		if (!touching)
		{
			return;
		}
		touching = false;
		IsoTransform tr = touched;
		endTouchOnObject();
		if (!dragging && !longClickDone && tr != null && tr.signalOnClick != null)
		{
			tr.signalOnClick();
		}
	}

	private void endTouchOnObject()
	{
		if (touched != null && touched.touchEndHandler != null)
		{
			touched.touchEndHandler(touched);
		}
		touched = null;
	}

	private void checkLongClick()
	{
		if (touching && !dragging && !longClickDone && touched != null && Time.time - touchStartTime >= LongClickSeconds)
		{
			longClickDone = true;
			if (touched.longClickHandler != null && !touched.longClickHandler(touched))
			{
				// An unhandled long press still ends as a tap.
				longClickDone = false;
			}
		}
	}

	public void zoom(float delta)
	{
		if (ignoreZoom)
		{
			return;
		}
		cameraSize = Mathf.Clamp(cameraSize - delta, minZoom, maxZoom);
		cameraPosition = cameraPosition;
	}

	private Vector2 mouseWorldPoint()
	{
		if (_camera == null)
		{
			return Vector2.zero;
		}
		Vector3 p = _camera.ScreenToWorldPoint(Input.mousePosition);
		return new Vector2(p.x, p.y);
	}

	private void readInput()
	{
		if (_camera == null)
		{
			return;
		}
		if (Input.GetMouseButtonDown(0))
		{
			onTouchDown(mouseWorldPoint());
		}
		else if (Input.GetMouseButton(0))
		{
			onTouchMove(mouseWorldPoint());
		}
		else if (Input.GetMouseButtonUp(0))
		{
			onTouchUp(mouseWorldPoint());
		}
		float wheel = Input.GetAxis("Mouse ScrollWheel");
		if (wheel != 0)
		{
			zoom(wheel * zoomSpeed);
		}
	}

	private void Update()
	{
		readInput();
		checkLongClick();
		if (moving)
		{
			moveTime += Time.deltaTime;
			float t = Mathf.Clamp01(moveTime / cameraMoveTime);
			cameraPosition = Vector2.Lerp(moveFrom, moveTo, Mathf.SmoothStep(0f, 1f, t));
			if (t >= 1f)
			{
				finishMove(true);
			}
		}
		else if (following != null)
		{
			updateFollow(false);
		}
	}
}
