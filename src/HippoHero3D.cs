/*
 * Hippo hero behaviour: clicking its aviary object makes the hippo walk up and face it, then
 * either call out or play, picked at random. The relax self action plays one of two relax
 * animations in place. A request is refused with false while the hero is busy or when the category
 * is not one it handles. performAction maps each Action value, such as the ones those HeroActions
 * carry, to its animator trigger. resetActions returns the animator to idle-walking when it has
 * left that state.
 */
using System.Collections.Generic;
using Isometry;
using UnityEngine;

public class HippoHero3D : Hero3D
{
    /// <summary>
    /// Self actions returned by getSelfPerformingActions; every hippo shares this one static
    /// instance.
    /// </summary>
    private static readonly List<ClickActionCategory> lionActions = new List<ClickActionCategory>
        {ClickActionCategory.Self_Relax, ClickActionCategory.Self_Relax};

    private static readonly int Trigger_AnimalVoice = Animator.StringToHash("voice");
    private static readonly int Trigger_Relax1 = Animator.StringToHash("relax1");
    private static readonly int Trigger_Relax2 = Animator.StringToHash("relax2");
    private static readonly int Trigger_Play = Animator.StringToHash("play");
    private static readonly int Trigger_Reset = Animator.StringToHash("reset");
    private static readonly int State_IdleWalking = Animator.StringToHash("Base.idle-walking");

    public override void resetActions()
    {
        if (!isStateActive(State_IdleWalking))
            walkContorller.animator.SetTrigger(Trigger_Reset);
    }

    public override void performAction(Action action, CallbackVoid callback)
    {
        switch (action)
        {
            // Clean resets the animator and completes straight away instead of waiting for an
            // animation.
            case Action.ActionClean:
                resetActions();
                callback();
                break;
            case Action.AnimalVoice:
                startActionByTrigger(Trigger_AnimalVoice, callback);
                break;
            case Action.Relax1:
                startActionByTrigger(Trigger_Relax1, callback);
                break;
            case Action.Relax2:
                startActionByTrigger(Trigger_Relax2, callback);
                break;
            case Action.AnimalPlay:
                startActionByTrigger(Trigger_Play, callback);
                break;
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
                case ClickActionCategory.HippoAviary:
                    // This one category leads to either voice or play; getRandAction makes the
                    // choice.
                    runHeroActionBoolCallback(getRandAction(obj), callback);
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
                case ClickActionCategory.Self_Relax:
                    runHeroActionBoolCallback(getRelaxAction(), callback);
                    break;

                default:
                    if (callback != null) callback(false);
                    break;
            }
        else if (callback != null) callback(false);
    }

    private HeroAction getVoiceAction(IsoTransform obj)
    {
        return HeroAction_RunAction.approachAndInteract(obj, WalkTargetAction.FaceTarget, Action.AnimalVoice, 2f);
    }

    private HeroAction getPlayAction(IsoTransform obj)
    {
        return HeroAction_RunAction.approachAndInteract(obj, WalkTargetAction.FaceTarget, Action.AnimalPlay, 5f);
    }

    private HeroAction getRandAction(IsoTransform obj)
    {
        // Random.value lies between 0 and 1, so each branch has about an even chance: a draw of
        // 0.7 gives voice with duration 2, and 0.3 gives play with duration 5.
        if (Random.value > .5f)
            return getVoiceAction(obj);
        return getPlayAction(obj);
    }

    private HeroAction getRelaxAction()
    {
        // Random.Range with ints excludes the upper bound, so it returns 0 or 1: 1 picks relax1
        // for 2.1, and 0 picks relax2 for 2.3.
        if (Random.Range(0, 2) > 0)
            return HeroAction_RunAction.createWithTime(Action.Relax1, 2.1f);

        return HeroAction_RunAction.createWithTime(Action.Relax2, 2.3f);
    }

    public override bool canReactToAction(ClickActionCategory action)
    {
        // Only the aviary category is accepted, matching onWorldObjectClick; Self_Relax goes
        // through onSelfAction instead.
        if (action == ClickActionCategory.HippoAviary)
            return true;

        return false;
    }

    public override List<ClickActionCategory> getSelfPerformingActions()
    {
        return lionActions;
    }
}
