/*
 * Girlfriend hero that only animates on request: ActionClean returns the animator to idle-walking
 * and finishes at once, Applause fires the applause trigger, and any other action completes
 * immediately. Awake resets the animator so the hero starts in its idle state.
 */
using Isometry;
using UnityEngine;

namespace Sources.map.MapLogic._3d.heroes {
    public class GirlfriendHero3D : Hero3D
    {
        private static readonly int Trigger_Reset = Animator.StringToHash("reset");
        private static readonly int Trigger_Applause = Animator.StringToHash("applause");

        private static readonly int State_IdleWalking = Animator.StringToHash("Base.idle-walking");


        public override void resetActions()
        {
            // Setting reset only outside idle-walking keeps an unconsumed trigger from lingering.
            if (!isStateActive(State_IdleWalking))
                walkContorller.animator.SetTrigger(Trigger_Reset);
        }

        private void Awake()
        {
            resetActions();
        }

        private void startApplause(CallbackVoid callback)
        {
            startActionByTrigger(Trigger_Applause, callback);
        }

        public override void performAction(Action action, CallbackVoid callback)
        {
            switch (action)
            {
                case Action.ActionClean:
                    resetActions();
                    callback();
                    break;
                case Action.Applause:
                    startApplause(callback);
                    break;
                // Unhandled actions still call back, so the caller is released.
                default:
                    callback();
                    break;
            }
        }
    }
}
