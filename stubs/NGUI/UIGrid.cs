// Stand-in for NGUI's UIGrid: lays its children's transforms out in cells of cellWidth x cellHeight, maxPerLine to a line; draws nothing.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public delegate void OnReposition();

	public enum Arrangement
	{
		Horizontal,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = false;
	public OnReposition onReposition;

	// The children in hierarchy order, without the inactive ones when hideInactive is set.
	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform child in transform)
		{
			if (!hideInactive || child.gameObject.activeSelf) list.Add(child);
		}
		return list;
	}

	// Row by row (Horizontal) or column by column (Vertical), from the grid's origin to the right and down.
	public virtual void Reposition()
	{
		List<Transform> list = GetChildList();
		for (int i = 0; i < list.Count; ++i)
		{
			int along = maxPerLine > 0 ? i % maxPerLine : i;
			int across = maxPerLine > 0 ? i / maxPerLine : 0;
			Transform t = list[i];
			Vector3 pos = t.localPosition;
			if (arrangement == Arrangement.Horizontal) t.localPosition = new Vector3(cellWidth * along, -cellHeight * across, pos.z);
			else t.localPosition = new Vector3(cellWidth * across, -cellHeight * along, pos.z);
		}
		if (onReposition != null) onReposition();
	}

	protected virtual void Start()
	{
		Reposition();
	}
}
