/*
 * Dims the screen with a fading overlay. show activates the object and fades it to targetAlpha
 * over 0.2 s, while hide fades it to zero but leaves it active.
 */
using UnityEngine;

public class BlackOverlay : MonoBehaviour
{
	public bool shownOnCreate;

	[SerializeField] private UTweenable node;
	[SerializeField] private UTweenManager tween;
	
	bool _is_shown = false;

	[System.NonSerialized]
	public SignalVoid signalOnClick = new SignalVoid();

	public float targetAlpha = 0.6f;

	void Awake()
	{
		if (!shownOnCreate)
		{
			this.gameObject.SetActive(false);
		}
		else
		{
			show();
		}
	}

	public void show()
	{
		_is_shown = true;
		this.gameObject.SetActive(true);
		tween.stopAllActions(node);
		tween.runAction(node, UTweenAction.FadeToWidget(0.2f, targetAlpha));
	}
	
	public void hide()
	{
		_is_shown = false;
		tween.stopAllActions(node);
		tween.runAction(node, UTweenAction.FadeToWidget(0.2f, 0f));
	}
	
	public void onClick()
	{
		// hide clears the flag before its fade, so clicks during or after a fade-out are ignored.
		if (_is_shown){
			signalOnClick.Invoke();
		}
	}
	
}
