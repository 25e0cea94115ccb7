using UnityEngine;

/// <summary>
/// The "Some time later..." curtain between two parts of a task: show fades it in and calls back
/// once it covers the map, hide fades it out and calls back once it is gone.
/// </summary>
public class SomeTimeLaterViewer : MonoBehaviour
{
	public GameObject curtain;
	public UIPanel panel;
	public CandyLabel label;
	public float fadeSeconds = 0.5f;
	public float holdSeconds = 1f;

	private float alpha;
	private float targetAlpha;
	private float holdLeft;
	private CallbackVoid callback;
	private bool busy;

	private void Awake()
	{
		NGUITools.SetActive(curtain, false);
		setAlpha(0f);
	}

	public void show(CallbackVoid onShown)
	{
		if (label != null)
		{
			label.text = Translation._("Some time later...");
		}
		NGUITools.SetActive(curtain, true);
		start(1f, holdSeconds, onShown);
	}

	public void hide(CallbackVoid onHidden)
	{
		start(0f, 0f, onHidden);
	}

	/// <summary>
	/// A fade still running is finished first, so its callback is not lost.
	/// </summary>
	private void start(float toAlpha, float hold, CallbackVoid onDone)
	{
		if (busy)
		{
			setAlpha(targetAlpha);
			done();
		}
		targetAlpha = toAlpha;
		holdLeft = hold;
		callback = onDone;
		busy = true;
		if (fadeSeconds <= 0f)
		{
			setAlpha(toAlpha);
		}
	}

	private void setAlpha(float value)
	{
		alpha = value;
		if (panel != null)
		{
			panel.alpha = value;
		}
	}

	private void done()
	{
		busy = false;
		if (targetAlpha <= 0f)
		{
			NGUITools.SetActive(curtain, false);
		}
		CallbackVoid onDone = callback;
		callback = null;
		if (onDone != null)
		{
			onDone();
		}
	}

	private void Update()
	{
		if (!busy)
		{
			return;
		}
		if (alpha != targetAlpha)
		{
			float step = fadeSeconds > 0f ? Time.deltaTime / fadeSeconds : 1f;
			setAlpha(Mathf.MoveTowards(alpha, targetAlpha, step));
			return;
		}
		holdLeft -= Time.deltaTime;
		if (holdLeft <= 0f)
		{
			done();
		}
	}
}
