/*
 * Runs a collapsible settings panel. Opening shrinks the open button while the hidden part grows
 * in after 0.3 s, and closing does the reverse. Both buttons are disabled while this runs, and
 * only the incoming one is re-enabled when its animation ends. A separate block counter lets
 * several callers disable the open button, which comes back only when every block is lifted.
 */
using UnityEngine;

public class SettingsPanel : MonoBehaviour
{
	public UTweenable hiddenPart;
	public GGButton closeButton;
	public GGButton openButton;
	public GGButton quitButton;
	public UTweenable openButtonTweenable;
	public UTweenManager tween;
	
	[System.NonSerialized]
	public SignalVoid signalLeaveLevelClick = new SignalVoid();

	int blocked = 0;

	void Start()
	{
		// Hide settings
		if (hiddenPart != null)
		{
			hiddenPart.setAlphaWidget(0f);
			closeButton.signalOnClick.AddListener(hideSettingsPanel);
			openButton.signalOnClick.AddListener(showOpenSettingPanel);
		}
		
		if (quitButton != null) 
		{
			// signalLeaveLevelClick is itself added as the listener, so a quit click reaches
			// whoever subscribes to it.
			quitButton.signalOnClick.AddListener(signalLeaveLevelClick);
		}
	}
	
	public void hideSettingsPanel()
	{
		if (hiddenPart != null)
		{
			// The hidden part is only scaled to zero and stays active; the open button is
			// re-enabled after its 0.3 s delay and 0.4 s grow.
			closeButton.isEnabled = false;
			openButton.isEnabled = false;
			tween.runAction(openButtonTweenable, UTweenAction.DelayTime(0.3f)
				.then( UTweenAction.Ease(Easing.EaseOutBack, 
						UTweenAction.ScaleTo(0.4f, 1.0f))) 
				    .then(UTweenAction.CallFunc( delegate() {
						openButton.isEnabled = true;
					}))
			             );
			tween.runAction(hiddenPart, 
			                UTweenAction.Ease(Easing.EaseInBack, 
			                                  UTweenAction.ScaleTo(0.4f, 0.0f))
			                );
		}
	}
	
	void showOpenSettingPanel()
	{
		if (hiddenPart != null)
		{
			closeButton.isEnabled = false;
			openButton.isEnabled = false;
			hiddenPart.setAlphaWidget(1f);
			hiddenPart.setScale(new Vector2(0f,0f));
			tween.runAction(hiddenPart, UTweenAction.DelayTime(0.3f)
				.then( UTweenAction.Ease(Easing.EaseOutBack, 
						UTweenAction.ScaleTo(0.4f, 1.0f))) 
				    .then(UTweenAction.CallFunc( delegate() {
						closeButton.isEnabled = true;
					}))
			             );
			
			hiddenPart.gameObject.SetActive(true);
			tween.runAction(openButtonTweenable, 
			                UTweenAction.Ease(Easing.EaseInBack, 
			                                  UTweenAction.ScaleTo(0.4f, 0.0f))
			                );
		}
	}

	public void blockPanel()
	{
		blocked++;
		if (this.openButton != null)
			openButton.isEnabled = false;
	}

	public void unBlockPanel()
	{
		if (blocked > 0)
			blocked--;
		
		if (blocked == 0 && this.openButton != null)
			openButton.isEnabled = true;
	}

	/// <summary>
	/// Write-only: false adds a block and true removes one, so each false needs a matching true
	/// before the open button returns.
	/// </summary>
	public bool isEnabled
	{
		set 
		{
			if (value == true) 
			{
				unBlockPanel();
			}
			else
			{
				blockPanel();
			}
		}
	}

}
