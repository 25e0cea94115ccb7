/*
 * Dimming backdrop that fades in on Start and out on hide. Start takes the alpha set on the node
 * as its target, drops it to 0 and fades back to it over 0.15. hide fades to 0 without destroying
 * anything.
 */
using UnityEngine;

public class TutorialOverlay : MonoBehaviour {

    public UTweenable node;
    public AnchorFullScreen anchor;

    UTweenManager _tween;
    UTweenManager tween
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

    /// <summary>
    /// The 0.8 default is replaced in Start whenever node is set.
    /// </summary>
    float targetAlpha = 0.8f;

    public UIPanel uipanel
    {
        get
        {
            return GetComponent<UIPanel>();
        }
    }

    public void setDepth(int depth)
    {
        uipanel.depth = depth;
    }
    
    public void hide()
    {
        tween.runAction(node, UTweenAction.FadeToWidget(0.15f, 0));
    }

	void Start ()
    {
		if(node != null)
        {
            targetAlpha = node.getAlphaWidget();
            node.setAlphaWidget(0);
            tween.runAction(node, UTweenAction.FadeToWidget(0.15f, targetAlpha));
        }
	}
}
