/*
 * Sets up one day cell of a daily calendar by status: Open gets the past-day background and a
 * check mark, Current gets the current-day background, and any other status gets the future-day
 * background; the last two hide the check mark.
 */
using System;
using UnityEngine;

public class OneDay : MonoBehaviour
{
    public CandyLabel quantity;
    public CandyLabel dayNumer;
    public Transform checkBox;
    public UI2DSprite backSprite;
    public Sprite currentDaySprite;
    public Sprite pastDaySprite;
    public Sprite futureDaySprite;
    public UI2DSprite dayIcon;

    [NonSerialized]
    public SignalBoosterPuchase signalBoosterClick = new SignalBoosterPuchase();

    /// <summary>
    /// Stays Closed until createDay sets a status.
    /// </summary>
    private DayStatus day_status = DayStatus.Closed;

    public enum DayStatus
    {
        Open,
        Current,
        Closed
    }

    public void createDay(DayStatus dayStatus)
    {
        day_status = dayStatus;

        if (day_status == DayStatus.Open)
        {
            backSprite.sprite2D = pastDaySprite;
            checkBox.gameObject.SetActive(true);
        }
        else if (day_status == DayStatus.Current)
        {
            backSprite.sprite2D = currentDaySprite;
            checkBox.gameObject.SetActive(false);
        }
        else
        {
            backSprite.sprite2D = futureDaySprite;
            checkBox.gameObject.SetActive(false);
        }
    }
}
