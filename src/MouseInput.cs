using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's touch on the board. A press on a cell and a drag of half a cell towards a
/// neighbour swipes the two; a press and release without a drag is a click (select a cell, swap
/// with the selected one, or apply an armed booster). Tracking runs only between
/// startTrackingTouch and stopTrackingTouch. A tutorial may allow only some points
/// (setOnlySwipePoints: null allows all, an empty list none).
/// </summary>
public class MouseInput : ShuffleMatch3Input
{
	AnimationInterface boardAnimation;
	bool tracking;
	List<Point> onlySwipePoints;

	Point pressPoint;
	Vector2 pressPosition;
	bool pressed;
	bool swiped;

	public override void init(AnimationInterface newAnimation)
	{
		boardAnimation = newAnimation;
	}

	public override void startTrackingTouch()
	{
		tracking = true;
	}

	public override void stopTrackingTouch()
	{
		tracking = false;
		pressed = false;
	}

	public void setOnlySwipePoints(List<Point> points)
	{
		onlySwipePoints = points == null ? null : new List<Point>(points);
	}

	public void destroy()
	{
		stopTrackingTouch();
		gameManager = null;
		boardAnimation = null;
		onlySwipePoints = null;
	}

	bool isAllowed(Point p)
	{
		return onlySwipePoints == null || onlySwipePoints.Contains(p);
	}

	void Update()
	{
		if (!tracking || gameManager == null || boardAnimation == null)
			return;

		if (Input.GetMouseButtonDown(0))
			onPress(boardPosition(Input.mousePosition));
		else if (pressed && Input.GetMouseButton(0))
			onDrag(boardPosition(Input.mousePosition));
		else if (pressed && Input.GetMouseButtonUp(0))
			onRelease();
	}

	void onPress(Vector2 position)
	{
		pressPoint = boardAnimation.getTouchPoint(position);
		pressPosition = position;
		pressed = true;
		swiped = false;
	}

	/// <summary>
	/// Once the drag is half a cell long along one axis, the neighbour that way is the target.
	/// </summary>
	void onDrag(Vector2 position)
	{
		if (!pressed || swiped)
			return;
		Vector2 delta = position - pressPosition;
		float threshold = cellSize() * 0.5f;
		if (Mathf.Abs(delta.x) < threshold && Mathf.Abs(delta.y) < threshold)
			return;

		swiped = true;
		Point to = Mathf.Abs(delta.x) >= Mathf.Abs(delta.y)
			? new Point(pressPoint.x + (delta.x > 0 ? 1 : -1), pressPoint.y)
			: new Point(pressPoint.x, pressPoint.y + (delta.y > 0 ? 1 : -1));
		if (isAllowed(pressPoint) && isAllowed(to))
			gameManager.input.onSwipe(pressPoint, to);
	}

	void onRelease()
	{
		if (pressed && !swiped && isAllowed(pressPoint))
			gameManager.input.onCellClick(pressPoint);
		pressed = false;
	}

	float cellSize()
	{
		BasicAnimation basic = boardAnimation as BasicAnimation;
		return basic != null && basic.cell_size > 0 ? basic.cell_size : 1f;
	}

	/// <summary>
	/// The screen position in the space of the board's fruit zone (the space getTouchPoint reads).
	/// </summary>
	Vector2 boardPosition(Vector3 screen)
	{
		Camera cam = NGUITools.FindCameraForLayer(gameObject.layer);
		if (cam == null)
			cam = Camera.main;
		Vector3 world = cam != null ? cam.ScreenToWorldPoint(screen) : screen;
		BasicAnimation basic = boardAnimation as BasicAnimation;
		if (basic == null || basic.fruitZone == null)
			return new Vector2(world.x, world.y);
		Vector3 local = basic.fruitZone.transform.InverseTransformPoint(world);
		return new Vector2(local.x, local.y);
	}
}
