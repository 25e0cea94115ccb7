using System.Collections.Generic;
using Isometry;
using UnityEngine;

/// <summary>
/// Speech bubbles over heroes on the map: each dialog shows its phrases one after another over the
/// given transform, each for a time that grows with its length, and then ends. Several dialogs may
/// run at once, for different heroes.
/// </summary>
public class FloatingDialogViewer : MonoBehaviour
{
	public GameObject bubblePrefab;
	public Vector3 bubbleOffset = new Vector3(0f, 1.2f, 0f);
	public float secondsPerPhrase = 1.5f;
	public float secondsPerLetter = 0.05f;
	public float maxSecondsPerPhrase = 6f;

	private class Running
	{
		public SerDialog dialog;
		public IsoTransform target;
		public CallbackSuccess callback;
		public int phrase;
		public float timeLeft;
		public GameObject bubble;
		public CandyLabel label;
	}

	private readonly List<Running> running = new List<Running>();

	/// <summary>
	/// The callback (may be null) gets true once the last phrase has been shown, false when the
	/// dialog is stopped.
	/// </summary>
	public void startDialog(SerDialog dialog, IsoTransform target, CallbackSuccess callback)
	{
		Running r = new Running { dialog = dialog, target = target, callback = callback, phrase = -1 };
		if (bubblePrefab != null)
		{
			r.bubble = NGUITools.AddChild(gameObject, bubblePrefab);
			if (r.bubble != null)
			{
				r.label = r.bubble.GetComponentInChildren<CandyLabel>();
			}
		}
		running.Add(r);
		nextPhrase(r);
	}

	/// <summary>
	/// Ends every dialog at once; their callbacks get false.
	/// </summary>
	public void stopDialogs()
	{
		List<Running> stopped = new List<Running>(running);
		running.Clear();
		foreach (Running r in stopped)
		{
			end(r, false);
		}
	}

	private float phraseSeconds(SerDialogPhrase phrase)
	{
		int letters = phrase.text != null ? phrase.text.Length : 0;
		return Mathf.Min(secondsPerPhrase + letters * secondsPerLetter, maxSecondsPerPhrase);
	}

	private void nextPhrase(Running r)
	{
		r.phrase++;
		if (r.dialog == null || r.dialog.phrases == null || r.phrase >= r.dialog.phrases.Count)
		{
			running.Remove(r);
			end(r, true);
			return;
		}
		SerDialogPhrase phrase = r.dialog.phrases[r.phrase];
		r.timeLeft = phraseSeconds(phrase);
		if (r.label != null)
		{
			r.label.text = phrase.text != null ? Translation._(phrase.text) : "";
		}
		placeBubble(r);
	}

	private void placeBubble(Running r)
	{
		if (r.bubble != null && r.target != null)
		{
			r.bubble.transform.position = r.target.transform.position + bubbleOffset;
		}
	}

	private static void end(Running r, bool success)
	{
		if (r.bubble != null)
		{
			NGUITools.Destroy(r.bubble);
			r.bubble = null;
		}
		CallbackSuccess callback = r.callback;
		r.callback = null;
		if (callback != null)
		{
			callback(success);
		}
	}

	private void Update()
	{
		foreach (Running r in running.ToArray())
		{
			if (!running.Contains(r))
			{
				continue;
			}
			r.timeLeft -= Time.deltaTime;
			if (r.timeLeft <= 0f)
			{
				nextPhrase(r);
			}
			else
			{
				placeBubble(r);
			}
		}
	}

	private void OnDisable()
	{
		stopDialogs();
	}
}
