/*
 * Keeps a label in step with CoinsManager's coin total. Animation mode is counted per request:
 * while any request is open, manager updates are dropped and callers move the shown number by hand
 * with addCount and substractCount. When the last request is released, the label snaps back to the
 * real total.
 */
using UnityEngine;

public class CoinsQuantityAutoupdate : MonoBehaviour
{
	public UILabel coinsLabel;
	
	private int animationModeRequests = 0;
	private int coinsCount;

	public void enableAnimationMode()
	{
		// Syncs to the real total before the first request, so manual changes start from the true
		// value.
		if (animationModeRequests == 0)
			updateCount(CoinsManager.Instance.coinsQuantity);

		animationModeRequests++;	
	}
    
	public void disableAnimationMode()
	{
		animationModeRequests--;
		
		if (animationModeRequests == 0)
			updateCount(CoinsManager.Instance.coinsQuantity);
	}
	
	public void substractCount(int count)
	{
		if (!coinsLabel) 
		{
			return;
		}
		
		coinsCount -= count;
		coinsLabel.text = NumbersFormat.formatLongNumber(coinsCount);
	}

	public void addCount(int count)
    {
		if (!coinsLabel)
		{
			return;
		}

		coinsCount += count; 
		coinsLabel.text = NumbersFormat.formatLongNumber(coinsCount);
	}

    void Start()
	{
		updateCount(CoinsManager.Instance.coinsQuantity);
	}
	
	void OnEnable () 
	{
		CoinsManager.Instance.signalOnCoinsUpdated.AddListener(updateCount);
	}

	void OnDisable () 
	{
		CoinsManager.Instance.signalOnCoinsUpdated.RemoveListener(updateCount);
	}

	void updateCount(int count)
	{
		if (animationModeRequests > 0)
			return;
		
		if (!coinsLabel)
		{
			return;
		}

		coinsCount = count;		
		coinsLabel.text = NumbersFormat.formatLongNumber(coinsCount);
	}
}
