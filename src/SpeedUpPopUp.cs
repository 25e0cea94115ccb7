/*
 * Shows a dialog for a running timed task. init fills in the task title, hero sprite, countdown
 * and coin cost to finish, and wires the timer and the speed-up button. If the timer runs out
 * while the pop-up is open, the task continues its animation and the pop-up hides. Pressing speed
 * up asks TaskManager to finish the task, and the pop-up hides only when that succeeds.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpeedUpPopUp : PopUp
{
    public class Params
    {
        public TimerInfo timerInfo;
    }

    /// <summary>
    /// Kept from init for the timer and button handlers.
    /// </summary>
    Params args;

    [System.NonSerialized]
    [Header("PurchasePopUp config")]
    public SignalVoid signalSpeedUpClick = new SignalVoid();
    public CandyButton speedUpButton;
    public List<Sprite> taskAllHeroes = new List<Sprite>();
    public CandyLabel taskLabel;
    public TextTimer timerLabel;
    public UI2DSprite taskHeroSprite;

    void init(Params my_params)
    {
        args = my_params;
        title = Translation._("Speed Up");

        taskLabel.text = Translation._(my_params.timerInfo.task.title);

        timerLabel.signalTimeIsUp.AddListener(onTimeIsUp);
        timerLabel.setTimeEnd(my_params.timerInfo.finishedAtTime);

        // The hero sprite is looked up in the map config by the task's hero icon key.
        taskHeroSprite.sprite2D = MapConfig.Instance.tasks.getValue(my_params.timerInfo.task.timerHeroIcon);

        speedUpButton.setCoinsQuantity(my_params.timerInfo.coinsToFinish);

        speedUpButton.signalOnClick.AddListener(onSpeedButtonClick);
    }

    void onTimeIsUp()
    {
        if (hideStarted == false)
        {
            TaskManager.Instance.continueTaskAnimation(args.timerInfo.task, 
                delegate(bool success) 
                {
                    Debug.Log("Task auto competition result" + success);
                });
            hide();
        }
    }

    /// <summary>
    /// This handler has no hideStarted check, and a failed speed-up leaves the pop-up open.
    /// </summary>
    void onSpeedButtonClick()
    {
        TaskManager.Instance.speedUpTask(args.timerInfo.task, args.timerInfo, 
            delegate(bool success)
            {
                if (success)
                {
                    hide();
                }
            });
    }

    public static void createPopUp(GameScene parent,
                                   Params my_params,
                                   Callback<SpeedUpPopUp> callback)
    {
        openPopUp<SpeedUpPopUp>(parent, "SpeedUpPopUp", delegate (SpeedUpPopUp popup)
        {
            popup.init(my_params);

            callback(popup);
        });
    }
}
