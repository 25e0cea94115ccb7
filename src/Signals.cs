/*
 * Defines UnityEvent types for player and friend payloads, plus a Signal<T> that can forward each
 * invocation to another signal.
 */
using UnityEngine.Events;


[System.Serializable]
public class SignalPlayer : UnityEvent<Player>
{
}


[System.Serializable]
public class SignalPlayerShort : UnityEvent<PlayerShort>
{
}


[System.Serializable]
public class SignalSocialFriend : UnityEvent<SocialFriend>
{
}


public class Signal<T> : UnityEvent<T>
{
  public void AddListener(Signal<T> other)
  {
    base.AddListener(new UnityAction<T>(other.Invoke));
  }
}
