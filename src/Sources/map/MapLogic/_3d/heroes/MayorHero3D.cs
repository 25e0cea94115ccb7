/*
 * Mayor hero whose ShowPermit action plays the show_permit animation and displays a paper prop.
 * resetActions hides the paper again and returns the animator to idle-walking. Awake runs the
 * reset, so the paper starts hidden.
 */
using Isometry;
using UnityEngine;

namespace Sources.map.MapLogic._3d.heroes {
    public class MayorHero3D : Hero3D
    {
        private static readonly int Trigger_ShowPermit = Animator.StringToHash("show_permit");
        private static readonly int Trigger_Reset = Animator.StringToHash("reset");

        private static readonly int State_IdleWalking = Animator.StringToHash("Base.idle-walking");
        /// <summary>
        /// Paper prop; it must be assigned, since Awake and resetActions use it with no null check.
        /// </summary>
        public Transform paper;


        private void Awake()
        {
            resetActions();
        }

        public override void resetActions()
        {
            paper.gameObject.SetActive(false);

            if (!isStateActive(State_IdleWalking))
                walkContorller.animator.SetTrigger(Trigger_Reset);
        }

        public void showPermit(CallbackVoid callback)
        {
            startActionByTrigger(Trigger_ShowPermit, callback);
            // The paper stays visible until resetActions runs, for example through ActionClean.
            paper.gameObject.SetActive(true);
        }

        public override void performAction(Action action, CallbackVoid callback)
        {
            switch (action)
            {
                case Action.ShowPermit:
                    showPermit(callback);
                    break;
                case Action.ActionClean:
                    resetActions();
                    callback();
                    break;
                default:
                    callback();
                    break;
            }
        }
    }
}
