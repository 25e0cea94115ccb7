/*
 * Tiger hero offering one interaction, stretching. A click on a world object walks the tiger to
 * it, makes it face the object and stretch, while the self action stretches in place. Both are
 * HeroActions with the same fixed duration, and performAction maps Action.Stretch to the stretch
 * animator trigger. A busy hero or an unknown category answers false to the callback when one is
 * given.
 */
using System.Collections.Generic;
using Isometry;
using UnityEngine;

public class TigerHero3D : Hero3D
{
    /// <summary>
    /// The single self action, handed out by getSelfPerformingActions as this shared static list.
    /// </summary>
    private static readonly List<ClickActionCategory> heroActions = new List<ClickActionCategory>
        {ClickActionCategory.Stretch};

    private static readonly int triggerStretch = Animator.StringToHash("stretch");
    private static readonly int triggerReset = Animator.StringToHash("reset");
    /// <summary>
    /// Duration used by both stretch variants.
    /// </summary>
    private const float SPECIAL_ANIMATION_DURATION = 6.1f;
    private static readonly int stateIdleWalking = Animator.StringToHash("Base.idle-walking");

    public override void resetActions()
    {
        // Avoids leaving the reset trigger set when the animator already sits in idle-walking.
        if (!isStateActive(stateIdleWalking))
            walkContorller.animator.SetTrigger(triggerReset);
    }

    public override void performAction(Action action, CallbackVoid callback)
    {
        switch (action)
        {
            case Action.ActionClean:
                resetActions();
                callback();
                break;
            case Action.Stretch:
                startActionByTrigger(triggerStretch, callback);
                break;
            // Actions without an animation here complete immediately.
            default:
                callback();
                break;
        }
    }

    public override void onWorldObjectClick(IsoTransform obj, ClickActionCategory action, CallbackSuccess callback = null)
    {
        if (!isBusy())
            switch (action)
            {
                case ClickActionCategory.Stretch:
                    runHeroActionBoolCallback(getStretchAction(obj), callback);
                    break;

                default:
                    if (callback != null) callback(false);
                    break;
            }
        else if (callback != null) callback(false);
    }

    /// <summary>
    /// Same gating as onWorldObjectClick, but the tiger stretches where it stands, with no
    /// approach.
    /// </summary>
    public override void onSelfAction(ClickActionCategory action, CallbackSuccess callback = null)
    {
        if (!isBusy())
            switch (action)
            {
                case ClickActionCategory.Stretch:
                    runHeroActionBoolCallback(getStretchAction(), callback);
                    break;

                default:
                    if (callback != null) callback(false);
                    break;
            }
        else if (callback != null) callback(false);
    }

    private HeroAction getStretchAction(IsoTransform obj)
    {
        return HeroAction_RunAction.approachAndInteract(obj, WalkTargetAction.FaceTarget, Action.Stretch,
            SPECIAL_ANIMATION_DURATION);
    }

    private HeroAction getStretchAction()
    {
        return HeroAction_RunAction.createWithTime(Action.Stretch, SPECIAL_ANIMATION_DURATION);
    }

    public override bool canReactToAction(ClickActionCategory action)
    {
        // Stretch is the only category the tiger reacts to.
        if (action == ClickActionCategory.Stretch)
            return true;

        return false;
    }

    public override List<ClickActionCategory> getSelfPerformingActions()
    {
        return heroActions;
    }
}
