/*
 * Runs one flight at a time. fly cancels any earlier flight and starts one coroutine per coin,
 * each delayed by its index times delayBetweenCoins. Each coroutine spawns its coin, moves and
 * shrinks it every frame, then destroys it and reports progress. The coroutines share _landed and
 * _coins. init should come before fly so the depth, sizes and peak are set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Sources.Economics.Coins.UI
{
	/// <summary>
	/// Coins flying one after another from this object, up through maxPos, down to the coins
	/// counter (target), shrinking from startSize to endSize. Each coin that lands raises
	/// signalOnPartOfCoinsFinishedFlying with the share of coins landed so far in percent; the last
	/// reports 100.
	/// </summary>
	public class CoinsFlyAnimation : MonoBehaviour
	{
		public class Params
		{
			public int depth;
			public int startSize;
			public int endSize;
			public Vector2 maxPos;
		}

		public GameObject coinPrefab;
		public Transform target;
		public int coinsCount = 10;
		public float flyDuration = 0.6f;
		public float delayBetweenCoins = 0.05f;

		public SignalInt signalOnPartOfCoinsFinishedFlying = new SignalInt();

		private Params _params = new Params();
		private readonly List<GameObject> _coins = new List<GameObject>();
		private int _landed;

		public void init(Params args)
		{
			_params = args;
		}

		public void fly()
		{
			// Destroys the coins of a previous flight and ends its coroutines, so they can no
			// longer add to _landed after it is reset.
			stop();
			_landed = 0;
			// Keeps at least one coin, so the percent division in flyCoin never divides by zero.
			int count = Mathf.Max(1, coinsCount);
			for (int i = 0; i < count; i++)
				StartCoroutine(flyCoin(i * delayBetweenCoins, count));
		}

		public void stop()
		{
			StopAllCoroutines();
			foreach (GameObject coin in _coins)
			{
				if (coin != null)
					Destroy(coin);
			}
			_coins.Clear();
		}

		private IEnumerator flyCoin(float delay, int count)
		{
			if (delay > 0f)
				yield return new WaitForSeconds(delay);

			GameObject coin = coinPrefab != null ? NGUITools.AddChild(gameObject, coinPrefab) : null;
			UIWidget widget = coin != null ? coin.GetComponent<UIWidget>() : null;
			if (coin != null)
				_coins.Add(coin);
			if (widget != null)
				widget.depth = _params.depth;

			Vector3 start = Vector3.zero;
			Vector3 top = new Vector3(_params.maxPos.x, _params.maxPos.y, 0f);
			// The target is taken into this object's local space, matching localPosition. Without
			// a target the coins end at the peak.
			Vector3 end = target != null ? transform.InverseTransformPoint(target.position) : top;
			float time = 0f;
			while (time < flyDuration)
			{
				time += Time.deltaTime;
				float t = Mathf.Clamp01(time / flyDuration);
				if (coin != null)
				{
					// First half rises to the peak, second half falls to the end. For example, t =
					// 0.75 is halfway from top to end.
					coin.transform.localPosition = t < 0.5f
						? Vector3.Lerp(start, top, t * 2f)
						: Vector3.Lerp(top, end, t * 2f - 1f);
				}
				if (widget != null)
				{
					int size = Mathf.RoundToInt(Mathf.Lerp(_params.startSize, _params.endSize, t));
					widget.width = size;
					widget.height = size;
				}
				yield return null;
			}

			if (coin != null)
			{
				_coins.Remove(coin);
				Destroy(coin);
			}
			_landed++;
			// Integer percent. With 3 coins the reports are 33, 66, 100.
			signalOnPartOfCoinsFinishedFlying.Invoke(_landed * 100 / count);
		}
	}
}
