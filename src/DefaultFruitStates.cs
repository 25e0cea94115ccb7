/// <summary>
/// Animation states of the standard pieces (StateChange.state), numbered after CoreStates.
/// </summary>
public static class DefaultFruitStates
{
	public const int DetonateNormal = 101;
	public const int DetonateLine = 102;
	public const int DetonateBomb = 103;
	public const int DetonateSuperCenter = 104;
	public const int DetonateSuperReplace = 105;
	public const int DetonateFromSuperRay = 106;
	public const int DetonateFromSuperRadiance = 107;
	public const int DetonateFromSuperPulse = 108;
}
