/*
 * Parameterless UnityEvent subclass used here for click and end-of-animation signals.
 */
using UnityEngine.Events;

public class SignalVoid : UnityEvent {}
