/*
 * Makes its GameObject pulse without end by chaining the scaleToLarger and scaleBackToNormal
 * actions with then, wrapping them in RepeatForever and handing the loop to a tween manager. The
 * manager and tweenable are looked up lazily and added when missing. Stopping and resuming change
 * fields on the two shared action objects rather than calling the manager.
 */
using UnityEngine;

public class AnimationPulseBigSmall : MonoBehaviour
{
    #region Components
    private UTweenManager _tween;
    /// <summary>
    /// Returns the cached manager, otherwise one already on the GameObject, otherwise a newly added
    /// one, so callers never get null.
    /// </summary>
    private UTweenManager tween
    {
        get 
        { 
            if (_tween == null) 
            {
                _tween = GetComponent<UTweenManager>();
                if (_tween == null)
                {
                    _tween = gameObject.AddComponent<UTweenManager>();
                }
            }
            
            return _tween;
        }  
    }

    private UTweenable _node;
    private UTweenable node
    {
        get 
        {
            if (_node == null)
            {
                _node = GetComponent<UTweenable>();
                if (_node == null)
                {
                    _node = gameObject.AddComponent<UTweenable>();
                }
            }
            
            return _node;
        }  
    }

    #endregion

    private UTweenAction bigSmallAction;

    /// <summary>
    /// These two instances are reused by every run, so changes made by stopPulsing and
    /// resumePulsing carry into the next runAnimation.
    /// </summary>
    private readonly UTweenAction scaleToLarger = UTweenAction.ScaleTo(0.9f, 1.05f);
    private readonly UTweenAction scaleBackToNormal = UTweenAction.ScaleTo(0.9f, 1.0f);

    void Start()
    {
        runAnimation();
    }

    private void runAnimation()
    {
        this.bigSmallAction = UTweenAction.RepeatForever(
            scaleToLarger.then(
                scaleBackToNormal));
            
        tween.runAction(node, bigSmallAction, 0);
    }

    public void stopPulsing()
    {
        // Only clears _repeateForever on the shared second step; the manager is not called here.
        scaleBackToNormal._repeateForever = false;
    }

    public void resumePulsing()
    {
        // Both _nextAction fields are reset to null before runAnimation chains the same instances
        // again with then.
        scaleBackToNormal._nextAction = null;
        scaleToLarger._nextAction = null;
        runAnimation();
    }
}
