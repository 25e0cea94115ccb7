/*
 * Lion hero behaviour: each of two click categories on world objects, voice and play, makes the
 * lion walk to the object, face it and play that animation for a fixed time. The relax self action
 * plays one of two relax animations in place, chosen at random. A request made while the hero is
 * busy, or with a category it does not handle, reports false to the callback if one is given.
 * performAction maps each Action value to its animator trigger, and resetActions brings the
 * animator back to idle-walking.
 */
using System.Collections.Generic;
using Isometry;
using UnityEngine;

public class LionHero3D : Hero3D
{
    /// <summary>
    /// Returned as is by getSelfPerformingActions, so every lion shares this one list.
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
        // Skips the reset trigger when idle-walking is already active, since an unconsumed trigger
        // would stay set.
        if (!isStateActive(State_IdleWalking))
            walkContorller.animator.SetTrigger(Trigger_Reset);
    }

    public override void performAction(Action action, CallbackVoid callback)
    {
        switch (action)
        {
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
            // Actions with no animation here finish immediately.
            default:
                callback();
                break;
        }
    }

    public override void onWorldObjectClick(IsoTransform obj, ClickActionCategory action, CallbackSuccess callback = null)
    {
        // The click category picks the action directly: voice lasts 2 and play lasts 5, and both
        // approach obj and face it first.
        if (!isBusy())
            switch (action)
            {
                case ClickActionCategory.Lion_Voice:
                    runHeroActionBoolCallback(getVoiceAction(obj), callback);
                    break;

                case ClickActionCategory.Lion_Play:
                    runHeroActionBoolCallback(getPlayAction(obj), callback);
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
        // The 2 is the duration passed to HeroAction_RunAction along with the voice action.
        return HeroAction_RunAction.approachAndInteract(obj, WalkTargetAction.FaceTarget, Action.AnimalVoice, 2f);
    }

    private HeroAction getPlayAction(IsoTransform obj)
    {
        return HeroAction_RunAction.approachAndInteract(obj, WalkTargetAction.FaceTarget, Action.AnimalPlay, 5f);
    }

    private HeroAction getRelaxAction()
    {
        // Range(0, 2) yields 0 or 1, roughly half each: 1 gives relax1 for 2.1, and 0 gives relax2
        // for 2.3.
        if (Random.Range(0, 2) > 0)
            return HeroAction_RunAction.createWithTime(Action.Relax1, 2.1f);

        return HeroAction_RunAction.createWithTime(Action.Relax2, 2.3f);
    }

    public override bool canReactToAction(ClickActionCategory action)
    {
        // Lists both click categories handled in onWorldObjectClick; the relax self action is not
        // included.
        if (action == ClickActionCategory.Lion_Play || action == ClickActionCategory.Lion_Voice)
            return true;

        return false;
    }

    public override List<ClickActionCategory> getSelfPerformingActions()
    {
        return lionActions;
    }
}
