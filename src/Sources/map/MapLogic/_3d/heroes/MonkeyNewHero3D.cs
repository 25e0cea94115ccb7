/*
 * Newer monkey hero with four triggered animations: applause, jump, paint and watering. Paint and
 * watering also show a held prop, the paint tool or the watering can. Both props stay visible
 * until resetActions hides them and returns the animator to idle-walking, which ActionClean and
 * Awake both do. Unknown actions complete at once.
 */
using Isometry;
using UnityEngine;

namespace Sources.map.MapLogic._3d.heroes {
    public class MonkeyNewHero3D : Hero3D
    {
        private static readonly int Trigger_Applause = Animator.StringToHash("applause");
        private static readonly int Trigger_Paint = Animator.StringToHash("paint");
        private static readonly int Trigger_Reset = Animator.StringToHash("reset");
        private static readonly int Trigger_Jump = Animator.StringToHash("jump");
        private static readonly int Trigger_Watering = Animator.StringToHash("watering");
        private static readonly int State_IdleWalking = Animator.StringToHash("Base.idle-walking");

        /// <summary>
        /// Props shown by startPaint and startWatering; both must be assigned, since resetActions
        /// uses them without a null check.
        /// </summary>
        public Transform paintTool;
        public Transform wateringCan;


        private void Awake()
        {
            resetActions();
        }

        public override void resetActions()
        {
            paintTool.gameObject.SetActive(false);
            wateringCan.gameObject.SetActive(false);

            // Reset fires only outside idle-walking, so the trigger is not left set.
            if (!isStateActive(State_IdleWalking))
                walkContorller.animator.SetTrigger(Trigger_Reset);
        }

        private void startApplause(CallbackVoid callback)
        {
            startActionByTrigger(Trigger_Applause, callback);
        }

        private void startJump(CallbackVoid callback)
        {
            startActionByTrigger(Trigger_Jump, callback);
        }

        private void startPaint(CallbackVoid callback)
        {
            startActionByTrigger(Trigger_Paint, callback);
            // The tool is shown after the trigger is set, and it is not hidden when the callback
            // runs; only resetActions hides it.
            paintTool.gameObject.SetActive(true);
        }

        private void startWatering(CallbackVoid callback)
        {
            startActionByTrigger(Trigger_Watering, callback);
            wateringCan.gameObject.SetActive(true);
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
                case Action.Paint:
                    startPaint(callback);
                    break;
                case Action.Jump:
                    startJump(callback);
                    break;
                case Action.Watering:
                    startWatering(callback);
                    break;
                // Other actions report completion immediately.
                default:
                    callback();
                    break;
            }
        }
    }
}
