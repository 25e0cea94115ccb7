/*
 * UnityEvent subclass that passes a long to its listeners.
 */
using UnityEngine.Events;

public class SignalLong : UnityEvent<long> {}
