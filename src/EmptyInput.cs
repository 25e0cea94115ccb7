/// <summary>
/// Input that adds nothing to ShuffleMatch3Input.
/// </summary>
public class EmptyInput : ShuffleMatch3Input
{

}
