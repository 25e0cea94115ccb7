/*
 * Builds a tutorial popup from a prefab under a scene or popup layer and applies a TutorialConfig
 * to it. _create instantiates the prefab and stacks its content and optional overlay just above
 * the parent's depth. It also wires the skip and continue buttons to the tutorial's own signals,
 * moves the character panel to the configured height and can mirror the character sprite.
 * createWithConfig adds skip-button visibility and the pointing arrow; the create overloads use a
 * default config. hide destroys the object once the content's hide tween ends.
 */
using UnityEngine;


/// <summary>
/// Each value except NoArrow and Default doubles as an index into GirlY, so the member order must
/// match that array.
/// </summary>
public enum TutorialHintPosition
{
    Top,
    Center,
    Bottom_Center,
    Bottom,
    UpperEdge,
    NoArrow,
    Default = Top
}

public enum TutorialTextBlockDesign
{
    WithContinueButton,
    NoContinueButton
}

public class Tutorial : MonoBehaviour
{
    /// <summary>
    /// Character panel heights indexed by TutorialHintPosition cast to int: Top is 0, Center is 1,
    /// and so on up to UpperEdge at 4; NoArrow has no entry.
    /// </summary>
    private static readonly float[] GirlY = {
        GirlY_Top,
        GirlY_Center,
        GirlY_Bottom_Center,
        GirlY_Bottom,
        GirlY_UpperEdge,
    };

    public TutorialContent content;
    public TutorialOverlay overlay;
    public TableRenderer tableRenderer;

    [System.NonSerialized]
    public SignalVoid signalSkipTutorialClick = new SignalVoid();

    [System.NonSerialized]
    public SignalVoid signalContinueTutorialClick = new SignalVoid();

    const float GirlY_Top = 322;
    const float GirlY_Center = -32;
    const float GirlY_Bottom_Center = -160;
    const float GirlY_Bottom = -200;
    private const float GirlY_UpperEdge = 145;
    
    public string tutorialText
    {
        set
        {
            content.girl.label.text = value;
        }
    }
    
    public void hide()
    {
        if(overlay != null)
        {
            overlay.hide();
        }

        // The object is destroyed from the content's hide callback, after its tween, not
        // immediately.
        content.hide(destroySelf);
    }

    private void destroySelf()
    {
        NGUITools.Destroy(gameObject);
    }

    private static Tutorial _create(GameObject parent, int parent_depth, GameObject tutorial_prefab, TutorialConfig config)
    {
        var tutorial_obj = NGUITools.AddChild(parent, tutorial_prefab);

        var tutorial = tutorial_obj.GetComponent<Tutorial>();

        // Must be set before anything reads content.girl, because that getter picks its prefab
        // from this value the first time it runs.
        tutorial.content.textBlockDesign = config.textBlockDesign;
        
        // Content sits one depth above the overlay, so the text and buttons draw over it.
        tutorial.content.setDepth(parent_depth + 6);

        if(tutorial.overlay != null)
        {
            tutorial.overlay.setDepth(parent_depth + 5);
            tutorial.overlay.anchor.AttachTo(parent);
        }
        tutorial.content.anchor.AttachTo(parent);

        var skip = tutorial.content.skipButton;
        if(skip != null)
        {
            ExtendUnityEvent.AddListener(skip.signalOnClick, tutorial.signalSkipTutorialClick);
        }
        var ok = tutorial.content.girl.continueButton;
         
        if(ok != null)
        {
            
            ExtendUnityEvent.AddListener(ok.signalOnClick, tutorial.signalContinueTutorialClick);

            // The added button on the content root forwards its clicks to the continue button, so
            // tapping anywhere on the content counts as continue.
            if (config.skipOnBlackOverlayClick && tutorial.content != null)
            {
                GGButton overlayButton = tutorial.content.gameObject.AddComponent<GGButton>();
                 
                ExtendUnityEvent.AddListener(overlayButton.signalOnClick, ok.signalOnClick);
            }

            if (config.animateContinueButton)
            {
                ok.gameObject.AddMissingComponent<AnimationPulseBigSmall>();
            }
        }

        var hintPosition = config.hintPosition;
        // Default equals Top, so Top also keeps the prefab height; NoArrow is excluded and would
        // be out of GirlY's range. Center, for example, gives index 1 and y -32.
        if(hintPosition != TutorialHintPosition.Default && hintPosition != TutorialHintPosition.NoArrow)
        {
            var yPos = GirlY[(int)hintPosition];
            var girl_parent = tutorial.content.girlPrefab.parent.transform;
            var hpos = girl_parent.localPosition;
            hpos.y = yPos;
            girl_parent.localPosition = hpos;
        }

        if (config.flipTutorialImage)
        {
            var girlObject = tutorial.content.girl;
            if (girlObject != null && girlObject.heroSprite != null)
            {
                // Toggles only the horizontal mirror and keeps the vertical one: Both and
                // Vertically swap, as do Horizontally and Nothing.
                if (girlObject.heroSprite.flip == UIBasicSprite.Flip.Both)
                    girlObject.heroSprite.flip = UIBasicSprite.Flip.Vertically;
                else if (girlObject.heroSprite.flip == UIBasicSprite.Flip.Vertically)
                    girlObject.heroSprite.flip = UIBasicSprite.Flip.Both;
                else if (girlObject.heroSprite.flip == UIBasicSprite.Flip.Horizontally)
                    girlObject.heroSprite.flip = UIBasicSprite.Flip.Nothing;
                else
                    girlObject.heroSprite.flip = UIBasicSprite.Flip.Horizontally;
            }
        }

        return tutorial;
    }

    public static Tutorial createWithConfig(ISceneLayer scene, GameObject prefab, TutorialConfig config)
    {
        var tutorial = _create(scene.gameObject, scene.myDepth, prefab, config);

        if(!config.showSkip)
        {
            tutorial.content.skipButton.gameObject.SetActive(false);
        }

        if(config.tutorialArrow != null)
        {
            tutorial.content.showTutorialArrow = true;
            tutorial.content.positionTutorialArrow(config.tutorialArrow.arrowPosition, config.tutorialArrow.arrowAngle, config.tutorialArrow.arrowSize);

        }
        else
        {
            tutorial.content.showTutorialArrow = false;
        }

        return tutorial;
    }

    public static Tutorial create(GameScene scene, GameObject tutorial_prefab)
    {
        var config = new TutorialConfig();
        return _create(scene.gameObject, scene.myDepth, tutorial_prefab, config);
    }

    public static Tutorial create(PopUp popup, GameObject tutorial_prefab)
    {
        var config = new TutorialConfig();
        return _create(popup.gameObject, popup.myDepth, tutorial_prefab, config);
    }
}
