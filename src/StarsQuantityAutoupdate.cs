/*
 * Keeps a label in step with TaskManager's star total. Animation mode is counted per request:
 * while any request is open, change signals are dropped and callers move the shown number by hand
 * with addCount and substractCount. When the last request is released, the label snaps back to the
 * fresh total.
 */
using UnityEngine;

public class StarsQuantityAutoupdate : MonoBehaviour {
	public UILabel starsLabel;

	private int animationModeRequests = 0;
	private int starsCount;

	public void enableAnimationMode()
	{
		if (animationModeRequests == 0)
			updateCount(TaskManager.Instance.getStarsQuantity());

		animationModeRequests++;	
	}
    
	public void disableAnimationMode()
	{
		animationModeRequests--;
		
		if (animationModeRequests == 0)
			updateCount(TaskManager.Instance.getStarsQuantity());
	}
	
	public void substractCount(int count)
	{
		if (!starsLabel) 
		{
			return;
		}
		
		starsCount -= count;
		starsLabel.text = starsCount.ToString();
	}

	public void addCount(int count)
    {
		if (!starsLabel)
		{
			return;
		}

		starsCount += count; 
		starsLabel.text = starsCount.ToString();
	}

    void Start()
	{
		updateCount(TaskManager.Instance.getStarsQuantity());
	}

	void OnEnable () 
	{
		TaskManager.Instance.signalStarsChanged.AddListener(updateCount);
	}

	void OnDisable () 
	{
		TaskManager.Instance.signalStarsChanged.RemoveListener(updateCount);
	}

	void updateCount(int count)
	{
		// Signals that arrive during animation mode are dropped, not queued; the fresh total is
		// fetched when the mode ends.
		if (animationModeRequests > 0)
			return;
		
		if (!starsLabel)
		{
			return;
		}

		starsCount = count;		
		starsLabel.text = starsCount.ToString();
	}
}
