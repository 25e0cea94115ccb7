/// <summary>
/// Animation states the core itself plans (StateChange.state).
/// </summary>
public static class CoreStates
{
	public const int ShowScore = 1;
	public const int Swipe = 2;
	public const int SwipeBack = 3;
	public const int FallDown = 4;
	public const int Appear = 5;
	public const int AimCollected = 6;
	public const int LayerAdded = 7;
	public const int LayerRemoved = 8;
	public const int FruitChanged = 9;
	public const int Shuffle = 10;
}
