/*
 * Monkey hero with one interaction, the hand gesture. Whether it comes from a click on a world
 * object or from a self action, the request builds a HeroAction carrying Action.Hand and a fixed
 * duration. The click version first walks to the object and faces it. performAction maps
 * Action.Hand to the hand animator trigger. While the hero is busy, or for any other category, the
 * callback receives false.
 */
using System.Collections.Generic;
using Isometry;
using UnityEngine;

public class MonkeyHero3D : Hero3D
{
    private static readonly List<ClickActionCategory> heroActions = new List<ClickActionCategory>
        {ClickActionCategory.Hand};

    private static readonly int triggerHand = Animator.StringToHash("hand");
    private static readonly int triggerReset = Animator.StringToHash("reset");
    /// <summary>
    /// Shared by both hand variants, so the gesture lasts 5 whether or not the monkey walks first.
    /// </summary>
    private const float SPECIAL_ANIMATION_DURATION = 5f;
    private static readonly int stateIdleWalking = Animator.StringToHash("Base.idle-walking");

    public override void resetActions()
    {
        // Reset fires only outside idle-walking, so a pending trigger is not left on the animator.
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
            case Action.Hand:
                startActionByTrigger(triggerHand, callback);
                break;
            default:
                callback();
                break;
        }
    }

    public override void onWorldObjectClick(IsoTransform obj, ClickActionCategory action, CallbackSuccess callback = null)
    {
        // A busy hero ignores the click, and the callback, if any, is told false.
        if (!isBusy())
            switch (action)
            {
                case ClickActionCategory.Hand:
                    runHeroActionBoolCallback(getHandAction(obj), callback);
                    break;

                default:
                    if (callback != null) callback(false);
                    break;
            }
        else if (callback != null) callback(false);
    }

    public override void onSelfAction(ClickActionCategory action, CallbackSuccess callback = null)
    {
        if (!isBusy())
            switch (action)
            {
                case ClickActionCategory.Hand:
                    runHeroActionBoolCallback(getHandAction(), callback);
                    break;

                default:
                    if (callback != null) callback(false);
                    break;
            }
        else if (callback != null) callback(false);
    }

    private HeroAction getHandAction(IsoTransform obj)
    {
        return HeroAction_RunAction.approachAndInteract(obj, WalkTargetAction.FaceTarget, Action.Hand,
            SPECIAL_ANIMATION_DURATION);
    }

    private HeroAction getHandAction()
    {
        return HeroAction_RunAction.createWithTime(Action.Hand, SPECIAL_ANIMATION_DURATION);
    }

    public override bool canReactToAction(ClickActionCategory action)
    {
        // Hand is the only category this hero answers, both for clicks and for self actions.
        if (action == ClickActionCategory.Hand)
            return true;

        return false;
    }

    public override List<ClickActionCategory> getSelfPerformingActions()
    {
        return heroActions;
    }
}
