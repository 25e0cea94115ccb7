/*
 * Starts an endless RotateBy action on its GameObject at Start, looped with RepeatForever through
 * a tween manager; the manager and tweenable come from NGUITools.AddMissingComponent, which reuses
 * existing components or adds them.
 */
using UnityEngine;

public class RotateForever : MonoBehaviour
{
    #region Component Members
    private UTweenManager _tween;

    private UTweenManager tween
    {
        get 
        { 
            if (_tween == null) 
                _tween = NGUITools.AddMissingComponent<UTweenManager>(this.gameObject);
            return _tween;
        }  
    }

    private UTweenable _node;

    private UTweenable node
    {
        get 
        {
            if (_node == null) 
                _node = NGUITools.AddMissingComponent<UTweenable>(this.gameObject);
            return _node;
        }  
    }
    #endregion

    private void Start()
    {
        tween.runAction(node, UTweenAction.RepeatForever(UTweenAction.RotateBy(4f, 360f)), 0);
    }
}
