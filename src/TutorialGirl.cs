/*
 * Animated speech widget used by DialogOverlay. On Start it grows from scale 0.02 to 1 with
 * EaseOutBack over 0.7, and hide shrinks it to 0 over 0.15 before running the optional callback.
 * The tween manager and node components are added lazily on first access.
 */
using UnityEngine;

public class TutorialGirl : MonoBehaviour {

    public UILabel label;
    public CandyButton continueButton;
    public UI2DSprite heroSprite;
    
    UTweenManager _tween;
    UTweenable _node;

    public UTweenManager tween
    {
        get
        {
            if (_tween == null)
            {
                _tween = NGUITools.AddMissingComponent<UTweenManager>(gameObject);
            }
            return _tween;
        }
    }

    public UTweenable node
    {
        get
        {
            if (_node == null)
            {
                _node = NGUITools.AddMissingComponent<UTweenable>(gameObject);
            }
            return _node;
        }
    }
    
    public void hide(CallbackVoid callback = null)
    {
        UTweenAction action = UTweenAction.ScaleTo(0.15f, 0);
        if(callback != null)
        {
            // The callback is chained after the scale, so callers wait for the full shrink.
            action = action.then(UTweenAction.CallFunc(callback));
        }
        tween.runAction(node, action);
    }

    void Start()
    {
        node.setScale(new Vector2(0.02f, 0.02f));
        tween.runAction(node, UTweenAction.Ease(Easing.EaseOutBack, UTweenAction.ScaleTo(0.7f, 1)));
    }
}
