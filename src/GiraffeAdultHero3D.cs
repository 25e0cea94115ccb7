/*
 * Drives the adult giraffe's one interaction, eating. When the hero is not busy, a click on a
 * world object or a self action builds a HeroAction carrying Action.Eat and a fixed duration, and
 * runs it through runHeroActionBoolCallback. performAction maps Action.Eat to the eat animator
 * trigger. A busy hero or an unmatched category reports false to the callback, if one is given.
 */
using System.Collections.Generic;
using Isometry;
using UnityEngine;

public class GiraffeAdultHero3D : Hero3D
{
    /// <summary>
    /// Self actions offered for this hero; getSelfPerformingActions returns this same static list
    /// to every caller.
    /// </summary>
    private static readonly List<ClickActionCategory> heroActions = new List<ClickActionCategory>
        {ClickActionCategory.GiraffeAdultEat};

    private static readonly int triggerEat = Animator.StringToHash("eat");
    private static readonly int triggerReset = Animator.StringToHash("reset");
    /// <summary>
    /// Duration given to both eat variants, so eating beside an object and eating in place take the
    /// same time.
    /// </summary>
    private const float SPECIAL_ANIMATION_DURATION = 4.15f;
    private static readonly int stateIdleWalking = Animator.StringToHash("Base.idle-walking");

    public override void resetActions()
    {
        // Fires reset only when the base layer is not already in idle-walking, because a Unity
        // trigger stays set until a transition consumes it.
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

        case Action.Eat:
            startActionByTrigger(triggerEat, callback);
            break;
            
            // Unknown actions complete at once, so the caller is not left waiting.
            default:
                callback();
                break;
        }
    }

    public override void onWorldObjectClick(IsoTransform obj, ClickActionCategory action, CallbackSuccess callback = null)
    {
        // A busy hero refuses the click: no action starts, and the callback, if given, gets false.
        if (!isBusy())
            switch (action)
            {
                case ClickActionCategory.GiraffeAdultEat:
                    runHeroActionBoolCallback(getEatAction(obj), callback);
                    break;

                default:
                    if (callback != null) callback(false);
                    break;
            }
        else if (callback != null)
            callback(false);
    }

    public override void onSelfAction(ClickActionCategory action, CallbackSuccess callback = null)
    {
        if (!isBusy())
            switch (action)
            {
                case ClickActionCategory.GiraffeAdultEat:
                    runHeroActionBoolCallback(getEatAction(), callback);
                    break;

                default:
                    if (callback != null) callback(false);
                    break;
            }
        else if (callback != null)
            callback(false);
    }

    private HeroAction getEatAction(IsoTransform obj)
    {
        return HeroAction_RunAction.approachAndInteract(obj, WalkTargetAction.FaceTarget, Action.Eat,
            SPECIAL_ANIMATION_DURATION);
    }

    private HeroAction getEatAction()
    {
        return HeroAction_RunAction.createWithTime(Action.Eat, SPECIAL_ANIMATION_DURATION);
    }

    public override bool canReactToAction(ClickActionCategory action)
    {
        if (action == ClickActionCategory.GiraffeAdultEat)
            return true;

        return false;
    }

    public override List<ClickActionCategory> getSelfPerformingActions()
    {
        return heroActions;
    }
}
