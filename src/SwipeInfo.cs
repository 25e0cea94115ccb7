/// <summary>
/// A swap of two neighbouring cells: the cell dragged from (swipe) and the cell dragged onto (to).
/// </summary>
public class SwipeInfo
{
	public Point swipe;
	public Point to;
	public Cell swipeCell;
	public Cell toCell;
}
