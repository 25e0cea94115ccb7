using System.Collections;
using UnityEngine;

/// <summary>
/// The grow-up event's progress bar: levels passed towards the next gift, and the gift box that
/// flies out of it when a gift comes.
/// </summary>
public class GrowUpEventBar : MonoBehaviour
{
	public class GiftParams
	{
		public GameObject parent;
		public GameObject prefabTableSprite;
		public int giftDepth;
		public Vector3 targetPos;
		public Vector3 maxPos;
		public int size;
	}

	/// <summary>
	/// Share of the gift flight after which signalNearlyEndAnimation comes.
	/// </summary>
	private const float Nearly_End_Part = 0.8f;
	private const float Gift_Pause = 0.4f;

	public UIProgressBar progressBar;
	public CandyLabel progressLabel;
	public Transform giftPlace;

	public SignalVoid signalNearlyEndAnimation = new SignalVoid();
	public SignalVoid signalEndAnimation = new SignalVoid();

	private int _levels;
	private int _gift_number;
	private float _gift_duration = 0.6f;

	/// <summary>
	/// Seconds from the gift's launch to its end, pause included.
	/// </summary>
	public float GiftAnimationDuration
	{
		get { return _gift_duration + Gift_Pause; }
	}

	/// <summary>
	/// Shows the progress of the event as it stands for the given next level.
	/// </summary>
	public void init(int nextLevel)
	{
		init(nextLevel, GrowUpEventManager.Instance.getGiftNumber());
	}

	/// <summary>
	/// Shows the progress before the given level was passed; update then adds the levels passed.
	/// </summary>
	public void init(int levelId, int giftNumber)
	{
		_gift_number = giftNumber;
		int passed = levelId - Api.Instance.currentPlayer.growUpEventLevel;
		_levels = Mathf.Clamp(passed, 0, GrowUpEventManager.Gifts_Count * GrowUpEventManager.Levels_Per_Gift);
		gameObject.SetActive(true);
		refresh();
	}

	public void update(int addedLevels)
	{
		_levels += addedLevels;
		refresh();
	}

	public void show(float duration)
	{
		gameObject.SetActive(true);
		StartCoroutine(fade(duration, 1f));
	}

	public void hide()
	{
		if (gameObject.activeInHierarchy)
			StartCoroutine(fade(0.2f, 0f));
	}

	public void launchGiftAnimation(GiftParams args, float duration)
	{
		_gift_duration = duration;
		GameObject gift = args.prefabTableSprite != null ? NGUITools.AddChild(args.parent, args.prefabTableSprite) : null;
		if (gift != null)
		{
			UIWidget widget = gift.GetComponent<UIWidget>();
			if (widget != null)
			{
				widget.depth = args.giftDepth;
				widget.width = args.size;
				widget.height = args.size;
			}
			if (giftPlace != null)
				gift.transform.position = giftPlace.position;
		}
		StartCoroutine(flyGift(gift, args, duration));
	}

	/// <summary>
	/// The box goes up to maxPos in the first half, down to targetPos in the second; it is removed
	/// after the pause.
	/// </summary>
	private IEnumerator flyGift(GameObject gift, GiftParams args, float duration)
	{
		Vector3 start = gift != null ? gift.transform.localPosition : args.maxPos;
		float time = 0f;
		bool nearly_sent = false;
		while (time < duration)
		{
			time += Time.deltaTime;
			float t = Mathf.Clamp01(time / duration);
			if (gift != null)
			{
				gift.transform.localPosition = t < 0.5f
					? Vector3.Lerp(start, args.maxPos, t * 2f)
					: Vector3.Lerp(args.maxPos, args.targetPos, t * 2f - 1f);
			}
			if (!nearly_sent && t >= Nearly_End_Part)
			{
				nearly_sent = true;
				signalNearlyEndAnimation.Invoke();
			}
			yield return null;
		}
		if (!nearly_sent)
			signalNearlyEndAnimation.Invoke();
		yield return new WaitForSeconds(Gift_Pause);
		if (gift != null)
			Destroy(gift);
		signalEndAnimation.Invoke();
	}

	private IEnumerator fade(float duration, float alpha)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget == null)
			yield break;
		float from = widget.alpha;
		float time = 0f;
		while (time < duration)
		{
			time += Time.deltaTime;
			widget.alpha = Mathf.Lerp(from, alpha, Mathf.Clamp01(time / duration));
			yield return null;
		}
		widget.alpha = alpha;
		if (alpha <= 0f)
			gameObject.SetActive(false);
	}

	/// <summary>
	/// The bar fills towards the next gift: with 3 levels per gift, 4 levels passed show 1/3.
	/// </summary>
	private void refresh()
	{
		int per_gift = GrowUpEventManager.Levels_Per_Gift;
		bool all_given = _gift_number >= GrowUpEventManager.Gifts_Count
			|| _levels >= GrowUpEventManager.Gifts_Count * per_gift;
		int in_step = all_given ? per_gift : _levels % per_gift;
		// The level that completes a step shows the full bar.
		if (!all_given && in_step == 0 && _levels > 0 && _levels / per_gift > _gift_number)
			in_step = per_gift;
		if (progressBar != null)
			progressBar.value = (float)in_step / per_gift;
		if (progressLabel != null)
			progressLabel.text = in_step + "/" + per_gift;
	}
}
