/*
 * Serializable UnityEvent carrying an int, so Unity can serialise it.
 */
using System;
using UnityEngine.Events;

[Serializable]
public class SignalInt : UnityEvent<int> {}
