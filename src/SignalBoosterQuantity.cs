using UnityEngine.Events;

/// <summary>
/// Event carrying a booster and how many of it the player now has.
/// </summary>
public class SignalBoosterQuantity : UnityEvent<Booster, int> {}
