using System;
using UnityEngine;

/// <summary>
/// The big dialog at the bottom of the map: one phrase at a time with the speaking hero's
/// picture and name; a tap shows the next phrase and the dialog ends after the last one.
/// </summary>
public class MainDialogViewer : MonoBehaviour
{
	public UIPanel panel;
	public GameObject content;
	public UI2DSprite heroImage;
	public CandyLabel heroName;
	public CandyLabel phraseText;
	public GGButton nextButton;

	[NonSerialized]
	public SignalVoid signalOnDialogStarted = new SignalVoid();
	[NonSerialized]
	public SignalVoid signalOnDialogFinished = new SignalVoid();

	private SerDialog dialog;
	private int phraseIndex;
	private CallbackSuccess callback;

	public int depth
	{
		set
		{
			if (panel != null)
			{
				panel.depth = value;
			}
		}
	}

	private void Awake()
	{
		if (nextButton != null)
		{
			nextButton.signalOnClick.AddListener(showNextPhrase);
		}
		NGUITools.SetActive(content, false);
	}

	/// <summary>
	/// A dialog still showing is ended first, its callback getting false. A dialog without phrases
	/// ends at once.
	/// </summary>
	public void startDialog(SerDialog newDialog, CallbackSuccess onFinished)
	{
		if (dialog != null)
		{
			finishDialog(false);
		}
		dialog = newDialog;
		callback = onFinished;
		phraseIndex = 0;
		NGUITools.SetActive(content, true);
		signalOnDialogStarted.Invoke();
		showPhrase();
	}

	/// <summary>
	/// The tap handler: moves on to the next phrase, or ends the dialog after the last one.
	/// </summary>
	public void showNextPhrase()
	{
		if (dialog == null)
		{
			return;
		}
		phraseIndex++;
		showPhrase();
	}

	private void showPhrase()
	{
		if (dialog.phrases == null || phraseIndex >= dialog.phrases.Count)
		{
			finishDialog(true);
			return;
		}
		SerDialogPhrase phrase = dialog.phrases[phraseIndex];
		MDialogHero hero = MDialogHerosHolder.Instance != null && phrase.heroId != null
			? MDialogHerosHolder.Instance.getHero(phrase.heroId)
			: null;
		if (heroImage != null)
		{
			heroImage.sprite2D = hero != null ? hero.getSpriteForPhrase(phrase) : null;
		}
		if (heroName != null)
		{
			heroName.text = hero != null && hero.heroName != null ? Translation._(hero.heroName) : "";
		}
		if (phraseText != null)
		{
			phraseText.text = phrase.text != null ? Translation._(phrase.text) : "";
		}
	}

	private void finishDialog(bool success)
	{
		dialog = null;
		NGUITools.SetActive(content, false);
		CallbackSuccess onFinished = callback;
		callback = null;
		signalOnDialogFinished.Invoke();
		if (onFinished != null)
		{
			onFinished(success);
		}
	}
}
