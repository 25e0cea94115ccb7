/*
 * A serializable Unity event type that passes an InnerProduct to its listeners.
 */
using System;
using UnityEngine.Events;

[Serializable]
public class SignalBoosterPuchase : UnityEvent<InnerProduct>
{
}
