using UnityEngine.Events;

/// <summary>
/// Event carrying the booster that was chosen or used.
/// </summary>
public class SignalBooster : UnityEvent<Booster> {}
