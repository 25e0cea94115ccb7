/*
 * Level button on the map. init stores the level id, labels the button and wires its click. A
 * click logs first-session steps for level 3, raises signalOnLevelClick with the id, runs the
 * one-time hook and hides the tutorial arrow.
 */
using System;
using UnityEngine;

public class PlayButton : MonoBehaviour
{
    public UILabel labelLevelNumber;
    public GGButton button;
    public TutorialArrow arrow;
    public UI2DSprite growUpEventIcon;

    private int id;
    /// <summary>
    /// Cleared after it runs, so it fires on one click only and must be assigned again to run
    /// again.
    /// </summary>
    public CallbackVoid hookOnClick;

    [NonSerialized] public readonly SignalInt signalOnLevelClick = new SignalInt();

    private void onClick()
    {
        logButtonClick();

        // The signal fires before the hook, so its listeners see the click before the hook runs.
        signalOnLevelClick.Invoke(id);
        if (hookOnClick != null)
        {
            hookOnClick();
            hookOnClick = null;
        }

        hideArrow();
    }

    public void hideArrow()
    {
        if (arrow != null)
        {
            arrow.gameObject.SetActive(false);
        }
    }
    
    public void showArrow()
    {
        if (arrow != null)
        {
            arrow.gameObject.SetActive(true);
        }
    }

    public void hideGrowUpEventIcon()
    {
        if (growUpEventIcon != null)
        {
            growUpEventIcon.gameObject.SetActive(false);
        }
    }

    public void showGrowUpEventIcon()
    {
        if (growUpEventIcon != null)
        {
            growUpEventIcon.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Only level 3 logs, and it sends these four first-session events in this order.
    /// </summary>
    private void logButtonClick()
    {
        if (id == 3)
        {
            FirstSession.logFirstSessionStep(FirstSessionEvent.Task2_PopUpOpened_SkipToLevel3);
            FirstSession.logFirstSessionStep(FirstSessionEvent.Task2_Start_SkipToLevel3);
            FirstSession.logFirstSessionStep(FirstSessionEvent.Task2_NextTask_SkipToLevel3);
            FirstSession.logFirstSessionStep(FirstSessionEvent.Level3_PressNextLevel);
        }
    }

    public void init(int level_id)
    {
        id = level_id;
        button.signalOnClick.AddListener(onClick);

        labelLevelNumber.text = level_id.ToString();
        // Arrow visibility follows TutorialManager at the moment init runs. The event icon always
        // starts hidden.
        if (arrow != null)
        {
            if (TutorialManager.isTimeToShowPlayArrow())
            {
                arrow.gameObject.SetActive(true);
            }
            else
            {
                arrow.gameObject.SetActive(false);
            }
        }
        hideGrowUpEventIcon();
    }
}
