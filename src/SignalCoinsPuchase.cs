/*
 * A serializable Unity event type that passes a CoinsPurchase to its listeners.
 */
using UnityEngine.Events;
using System;

[Serializable]
public class SignalCoinsPuchase : UnityEvent<CoinsPurchase>
{
}
