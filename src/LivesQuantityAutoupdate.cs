/*
 * Mirrors LifeManager's life count in a label, subscribing while enabled and redrawing as soon as
 * it is enabled. While unlimited lives are active, it shows an infinity sign instead of the
 * number.
 */
using UnityEngine;

public class LivesQuantityAutoupdate : MonoBehaviour {
	public UILabel countLabel;

	void OnEnable () 
	{
		LifeManager.Instance.signalOnLifeQuantityChanged.AddListener(updateCount);
		updateCount(LifeManager.Instance.lifeQuantity);
	}

	void OnDisable () 
	{
		LifeManager.Instance.signalOnLifeQuantityChanged.RemoveListener(updateCount);
	}

	void updateCount (int count) {
		if (!countLabel) 
		{
			return;
		}

		if (LifeManager.Instance.isUnlimitedLives())
        {
			countLabel.text = "∞";
		}
        else
        {
			countLabel.text = count.ToString();
		}
	}
}
