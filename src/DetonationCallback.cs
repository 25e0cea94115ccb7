/// <summary>
/// Hook run with a detonation's point, its record and its delay.
/// </summary>
public delegate void DetonationCallback(Point point, FigureDetonation info, int delay);
