/*
 * Zebra hero behaviour: clicking its aviary object (category ZebraAvairy) makes the zebra walk up
 * and face the object, then either call out or play, chosen at random. The relax self action plays
 * one of two relax animations in place. While the hero is busy, or for any other category, the
 * callback gets false. performAction maps each Action value to an animator trigger, and
 * ActionClean resets the animator to idle-walking before completing.
 */
using System.Collections.Generic;
using Isometry;
using UnityEngine;

public class ZebraHero3D : Hero3D
{
    /// <summary>
    /// Self action list handed out by getSelfPerformingActions; every zebra shares this one static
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
        // Reset is set only when idle-walking is not current, because a trigger persists until it
        // is consumed.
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
            // Any other action completes at once, so its caller is not left waiting.
            default:
                callback();
                break;
        }
    }

    public override void onWorldObjectClick(IsoTransform obj, ClickActionCategory action, CallbackSuccess callback = null)
    {
        // While the hero is busy nothing starts, and a supplied callback is told false.
        if (!isBusy())
            switch (action)
            {
                case ClickActionCategory.ZebraAvairy:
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
        // Random.value lies between 0 and 1: a draw of 0.8 gives voice with duration 2, and a draw
        // of 0.2 gives play with duration 5.
        if (Random.value > .5f)
            return getVoiceAction(obj);
        return getPlayAction(obj);
    }

    private HeroAction getRelaxAction()
    {
        // The int overload of Random.Range excludes 2, so it returns 0 or 1: 1 leads to relax1 for
        // 2.1, and 0 leads to relax2 for 2.3.
        if (Random.Range(0, 2) > 0)
            return HeroAction_RunAction.createWithTime(Action.Relax1, 2.1f);

        return HeroAction_RunAction.createWithTime(Action.Relax2, 2.3f);
    }

    public override bool canReactToAction(ClickActionCategory action)
    {
        // Only ZebraAvairy is reported, the one category onWorldObjectClick accepts.
        if (action == ClickActionCategory.ZebraAvairy)
            return true;

        return false;
    }

    public override List<ClickActionCategory> getSelfPerformingActions()
    {
        return lionActions;
    }
}
