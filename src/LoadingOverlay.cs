/*
 * Loading spinner with a show counter. Only the first show activates the object, lifts the panel
 * to the top depth, starts an endless rotation of the inner part, scales the outer ring up and
 * shows the dark overlay. Only the hide that brings the counter back to zero fades the overlay and
 * shrinks the ring, and then cooldown stops the tweens and deactivates everything.
 */
using UnityEngine;

public class LoadingOverlay : MonoBehaviour
{
	[SerializeField]
	private UTweenManager tween;
	[SerializeField] private UTweenable loadingInner;
	[SerializeField] private UTweenable loadingOuter;
	[SerializeField] private UIPanel panel;
	[SerializeField] private BlackOverlay overlay;

	int shown = 0;

	void Awake()
	{
		if (shown == 0)
		{
			this.gameObject.SetActive(false);
		}

        loadingOuter.setScale(new Vector2(0f, 0f));
	}

	public void show()
	{
		if (this != null)
		{
			this.gameObject.SetActive(true);
		}

		// If any serialized reference is missing, the object is still activated but the counter
		// does not change.
		if (this.loadingOuter == null || this.tween == null || this.panel == null || this.overlay == null)
		{
			return;
		}

		if (shown == 0)
		{
			this.gameObject.SetActive(true);
			this.loadingOuter.gameObject.SetActive(true);
			this.tween.stopAllActions(loadingInner);
            this.tween.stopAllActions(loadingOuter);
			this.panel.depth = GameScene.TopMostDepth;

			this.tween.runAction(loadingInner, UTweenAction.RepeatForever(UTweenAction.Ease(Easing.EaseInOut, UTweenAction.RotateBy(2.0f, 810))));
			this.tween.runAction(loadingOuter, 
				UTweenAction.Ease(Easing.EaseOutBack, UTweenAction.ScaleTo(0.8f, 1f)));

			this.overlay.show();
		}
		shown++;
	}

	public void hide()
	{
		if (shown == 0)
		{
			return;
		}

		shown--;
		if (shown < 0)
		{
			shown = 0;
		}

		if (shown == 0) 
		{
			overlay.hide();
			this.tween.stopAllActions(loadingOuter);
			this.tween.runAction(loadingOuter, 
				UTweenAction.Ease(Easing.EaseOutBack, UTweenAction.ScaleTo(0.3f, 0f))
				            .then(UTweenAction.CallFunc(cooldown)));
		}
	}

	void cooldown()
	{
		// A show that arrives during the shrink raises the counter, so the spinner is left
		// running.
		if (shown == 0)
		{
			this.tween.stopAllActions(loadingInner);
            this.tween.stopAllActions(loadingOuter);
            
            loadingOuter.setScale(new Vector2(0f, 0f));
            
			this.gameObject.SetActive(false);
			this.loadingOuter.gameObject.SetActive(false);
		}
	}
}
