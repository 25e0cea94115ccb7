/// <summary>
/// Roll-out record kept on a FigureDetonation: which special is going off and where.
/// </summary>
public class RollOutFigureDetonation
{
	public enum FigureDetonationType
	{
		None,
		Line,
		Bomb,
		SuperFruit
	}

	public FigureDetonationType type = FigureDetonationType.None;
	public PointPtr specialFruitDetonationCenter;

	public void setNewTypeData(FigureDetonationType newType, PointPtr center)
	{
		type = newType;
		specialFruitDetonationCenter = center;
	}

	public void resetTypeData()
	{
		type = FigureDetonationType.None;
		specialFruitDetonationCenter = null;
	}
}
