/*
 * Holds the option objects used to build a tutorial. It also defines an arrow widget that matches
 * its moving part to the size of its rotated part, rocks sideways forever unless disabled, and
 * turns to a set angle.
 */
using UnityEngine;


public class TutorialArrowConfig
{
    public float arrowAngle;
    /// <summary>
    /// Defaults are a height of 50 and a position at the origin; arrowAngle defaults to 0.
    /// </summary>
    public float arrowSize = 50;
    public Vector2 arrowPosition = default(Vector2);
}

public class TutorialConfig
{
    public TutorialHintPosition hintPosition = TutorialHintPosition.Default;
        
    public bool animateContinueButton = false;
    public bool flipTutorialImage = false;
    public bool showSkip = true;
    public bool skipOnBlackOverlayClick = false;

    public TutorialTextBlockDesign textBlockDesign;
    
    public TutorialArrowConfig tutorialArrow;
}

[ExecuteInEditMode]
public class TutorialArrow :  MonoBehaviour
{
    public UTweenManager tween;
    public UTweenable rotate;

    public UTweenable move;
    
    public bool disableAnimation;
    public float animateAmplitude = 0.1f;
    public float angle;

    UIWidget _moveWidget;
    UIWidget moveWidget
    {
        get
        {
            if(_moveWidget == null)
            {
                _moveWidget = move.GetComponent<UIWidget>();
            }
            return _moveWidget;
        }
    }

    void fitSize()
    {
        var moveWidget = this.moveWidget;
        UIWidget rotateWidget = rotate.GetComponent<UIWidget>();
        
        moveWidget.width = rotateWidget.width;
        moveWidget.height = rotateWidget.height;
    }
    
    void Start()
    {
        fitSize();
        if(!disableAnimation)
        {
            // The swing is a share of the widget width: width 150 with amplitude 0.1 moves 15
            // units right and back, taking 0.8 seconds each way.
            var amplitude = new Vector2(moveWidget.width * animateAmplitude, 0);
            var sequence = UTweenAction.RepeatForever(UTweenAction.MoveTo(0.8f, amplitude).then(UTweenAction.MoveTo(0.8f, new Vector2(0, 0))));
            tween.runAction(move, sequence, 0);
        }
        // The angle is applied only here, so it has to be set before Start runs, as
        // positionTutorialArrow does.
        rotate.setRotation(angle);
    }
}
