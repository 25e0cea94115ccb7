// Stand-in for NGUI's UITable: lays its children's transforms out in rows and columns sized by their widgets; draws nothing.
using System.Collections.Generic;
using UnityEngine;

public class UITable : UIWidgetContainer
{
	public enum Direction
	{
		Down,
	}

	public int columns = 0;
	public Direction direction = Direction.Down;
	public Vector2 padding = new Vector2(0f, 0f);
	public bool hideInactive = true;

	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform child in transform)
		{
			if (!hideInactive || child.gameObject.activeSelf) list.Add(child);
		}
		return list;
	}

	// Columns == 0 puts every child in one row. Each column is as wide as its widest child and each row as tall as its tallest.
	public virtual void Reposition()
	{
		List<Transform> list = GetChildList();
		int cols = columns > 0 ? columns : Mathf.Max(list.Count, 1);
		int rows = (list.Count + cols - 1) / cols;
		float[] colWidth = new float[cols];
		float[] rowHeight = new float[rows];
		Vector2[] size = new Vector2[list.Count];
		for (int i = 0; i < list.Count; ++i)
		{
			UIWidget w = list[i].GetComponent<UIWidget>();
			size[i] = w != null ? new Vector2(w.width, w.height) : new Vector2(0f, 0f);
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], size[i].x);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], size[i].y);
		}
		float y = 0f;
		for (int r = 0; r < rows; ++r)
		{
			float x = 0f;
			for (int c = 0; c < cols && r * cols + c < list.Count; ++c)
			{
				int i = r * cols + c;
				Transform t = list[i];
				float cy = y + padding.y + 0.5f * size[i].y;
				t.localPosition = new Vector3(x + padding.x + 0.5f * size[i].x, direction == Direction.Down ? -cy : cy, t.localPosition.z);
				x += colWidth[c] + 2f * padding.x;
			}
			y += rowHeight[r] + 2f * padding.y;
		}
	}

	protected virtual void Start()
	{
		Reposition();
	}
}
