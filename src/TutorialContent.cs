/*
 * Visible part of a tutorial: the character text block, the skip button and an optional pointing
 * arrow. The character and the skip button are created lazily from child prefabs on first access,
 * and the character prefab depends on textBlockDesign at that moment. Start pops the skip button
 * in and shows or hides the arrow; hide plays the exit tweens and then calls the given callback.
 */
using UnityEngine;


public class TutorialContent : MonoBehaviour
{
    public AnchorFullScreen anchor;
    public ChildPrefab skipPrefab;
    public ChildPrefab girlPrefab;
    public ChildPrefab girlNoContinuePrefab;
    public bool showTutorialArrow = false;
    public UIWidget tutorialArrow;

    [System.NonSerialized]
    public TutorialTextBlockDesign textBlockDesign;
    
    private TutorialGirl _girl;
    private CandyButton _skipButton;
    private UTweenable _skip_node;

    public CandyButton skipButton
    {
        get
        {
            if(_skipButton == null)
            {
                _skipButton = skipPrefab.create<CandyButton>();
            }

            return _skipButton;
        }
    }

    public TutorialGirl girl
    {
        get
        {
            // Cached after the first call, so changing textBlockDesign afterwards no longer
            // switches prefabs.
            if(_girl == null)
            {
                if( textBlockDesign == TutorialTextBlockDesign.NoContinueButton)
                {
                    _girl = girlNoContinuePrefab.create<TutorialGirl>();
                }
                else
                {
                    _girl = girlPrefab.create<TutorialGirl>();
                }
            }
            return _girl;
        }
    }

    public UTweenable skipNode
    {
        get
        {
            if(_skip_node == null)
            {
                _skip_node = skipButton.gameObject.AddMissingComponent<UTweenable>();
            }
            return _skip_node;
        }
    }
    
    public void setDepth(int depth)
    {
        GetComponent<UIPanel>().depth = depth;
    }

    public void hide(CallbackVoid callback)
    {
        girl.hide();
        // The callback runs at the end of the 0.2-second tween on the skip node, chained after it.
        girl.tween.runAction(skipNode, UTweenAction.ScaleTo(0.2f, 1).then(UTweenAction.CallFunc(callback)));
    }

    public void positionTutorialArrow(Vector2 postion, float angle, float size)
    {
        if(tutorialArrow != null)
        {
            // Only x and y are replaced, so the arrow keeps its z; size sets its height, rounded
            // to whole units.
            var pos = tutorialArrow.transform.localPosition;
            pos.x = postion.x;
            pos.y = postion.y;
            
            tutorialArrow.transform.localPosition = pos;
            tutorialArrow.height = Mathf.RoundToInt(size);
            var arrowScript = tutorialArrow.gameObject.GetComponent<TutorialArrow>();
            arrowScript.angle = angle;
        }    
    }

    void Start()
    {
        var sequence = skipNode;
        // Starts the skip button at 2% scale and eases it up to full size over 0.7 seconds.
        sequence.setScale(new Vector2(0.02f, 0.02f));

        girl.tween.runAction(sequence, UTweenAction.Ease(Easing.EaseOutBack, UTweenAction.ScaleTo(0.7f, 1f)));

        if(tutorialArrow != null)
        {
            tutorialArrow.gameObject.SetActive(showTutorialArrow);
        }
    }
}
