/*
 * Resizes this object's widget to enclose a UIGrid each time the grid repositions. The width is
 * one cell, the height is one cell per child, and padding is added on each side. The grid is then
 * shifted by half the padding difference, any listed tables are repositioned and the widget's
 * anchors are updated.
 */
using System.Collections.Generic;
using UnityEngine;

public class WidgetSizeFitGrid : MonoBehaviour
{
	// Этот класс подгоняет размер бекграунда под гриду. 
	// Компонент сипится в объект, который прикреплен к родительское объекту. 
	// Сам же бэкграунд - к соседнему

	public UIGrid _grid;
	private UIWidget _widget;

	public List<UITable> notifyTableOnResize;

	public int paddingTop = 0;
	public int paddingBottom = 0;
	public int paddingLeft = 0;
	public int paddingRight = 0;

	UIWidget widget
	{
		get
		{
			if (_widget == null)
			{
				_widget = GetComponent<UIWidget>();
			}
			return _widget;
		}
	}

	void Awake()
    {
		_grid.onReposition += onGridChanged;
	}

	void onGridChanged()
	{
		if (_grid == null)
		{
			return;
		}

		Transform transform = _grid.transform;

		int width = (int)_grid.cellWidth;
		// Example: 100x40 cells with 5 children and paddingTop 20, all other padding 0, give a
		// 100x220 widget, and the grid moves to y = -10.
		int height = (int)(_grid.cellHeight * transform.childCount);

		widget.width = width + paddingLeft + paddingRight;
		widget.height = height + paddingTop + paddingBottom;

		Vector3 localPosition = transform.localPosition;
		// The grid's x and y are overwritten on each call, so any offset it had before does not
		// survive a reposition.
		localPosition.x = (paddingLeft - paddingRight) * 0.5f;
		localPosition.y = (paddingBottom - paddingTop) * 0.5f;
		transform.localPosition = localPosition;

		if (notifyTableOnResize != null)
		{
			foreach (UITable table in notifyTableOnResize)
			{
				if (table != null)
				{
					table.Reposition();
				}
			}
		}

		widget.UpdateAnchors();
	}
}
