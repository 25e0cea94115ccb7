/*
 * Lets the player pick starting boosters before a level. createStartingBoosterPanel takes the
 * offered boosters, starts from BoosterManager's active list without any that have zero quantity,
 * binds the first three buttons to the first three boosters and their quantities, and draws the
 * check marks. After that, each click unselects a selected booster, selects one that is in stock
 * or asks to buy one that is not. In every case the booster id is signalled as an int.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StartingBoosterPanel : MonoBehaviour
{
    [System.NonSerialized]
    public SignalInt signalBoosterDeactivated = new SignalInt();
    [System.NonSerialized]
    public SignalInt signalBoosterActivated = new SignalInt();
    [System.NonSerialized]
    public SignalInt signalBuyBooster = new SignalInt();

    [Header("StartingBoosterPanel config")]
    public List<BoosterButton> boosterButtons;

    /// <summary>
    /// getSelectedBoosters returns this list itself, so callers see later clicks.
    /// </summary>
    private List<Booster> active_boosters = new List<Booster>();
    private List<Booster> boosters = new List<Booster>();

    public BoosterButton getBoosterButton(Booster id)
    {
        foreach (BoosterButton button in this.boosterButtons)
        {
            if (button.booster == id)
            {
                return button;
            }
        }
        return null;
    }

    /// <summary>
    /// For a booster that is out of stock, only the buy signal is sent; the booster is not added to
    /// the selection here.
    /// </summary>
    public void onBoosterClick(Booster booster)
    {
        int id = (int)booster;

        if (active_boosters.Contains(booster))
        {
            active_boosters.Remove(booster);

            signalBoosterDeactivated.Invoke(id);
        }
        else if (BoosterManager.Instance.getBoosterQuantity(booster) > 0)
        {
            active_boosters.Add(booster);

            signalBoosterActivated.Invoke(id);
        }
        else
        {
            signalBuyBooster.Invoke(id);
        }

        updateBoosterSelection();
    }

    private void updateBoosterSelection()
    {
        // Buttons are matched to boosters by index, so boosterButtons must be at least as long as
        // the offered list.
        for (int i = 0; i < boosters.Count; i++)
        {
            Booster booster = boosters[i];
            if (active_boosters.Contains(booster))
            {
                boosterButtons[i].setCheckboxChecked(true);
            }
            else
            {
                boosterButtons[i].setCheckboxChecked(false);
            }
        }
    }

    public List<Booster> getSelectedBoosters()
    {
        return active_boosters;
    }

    public void uncheckAll()
    {
        active_boosters.Clear();
        updateBoosterSelection();
    }

    public void createStartingBoosterPanel(List<Booster> startingBoosters)
    {
        boosters = startingBoosters;
        active_boosters = BoosterManager.Instance.getActiveBoosters();

        // The loop walks startingBoosters, so removing from active_boosters does not disturb it.
        // An active booster with zero quantity is dropped and its box starts unchecked.
        for (int i = 0; i < startingBoosters.Count; i++)
        {
            Booster booster = startingBoosters[i];
            Boolean active = active_boosters.Contains(booster);
            if (active)
            {
                if (BoosterManager.Instance.getBoosterQuantity(booster) == 0)
                {
                    //если активного бустера нет в наличии
                    active_boosters.Remove(booster);
                }
            }
        }

        // слушаем нажатия
        boosterButtons[0].signalOnClick.AddListener(delegate (Booster id)
        {
            // The id passed by the button is ignored, and each handler uses its fixed index, so
            // the offered list needs at least three entries.
            onBoosterClick(startingBoosters[0]);
        });

        boosterButtons[1].signalOnClick.AddListener(delegate (Booster id)
        {
            onBoosterClick(startingBoosters[1]);
        });

        boosterButtons[2].signalOnClick.AddListener(delegate (Booster id)
        {
            onBoosterClick(startingBoosters[2]);
        });

        // Quantities are read once here and are not refreshed after clicks.
        boosterButtons[0].booster = startingBoosters[0];
        boosterButtons[0].quantity = BoosterManager.Instance.getBoosterQuantity(startingBoosters[0]);

        boosterButtons[1].booster = startingBoosters[1];
        boosterButtons[1].quantity = BoosterManager.Instance.getBoosterQuantity(startingBoosters[1]);

        boosterButtons[2].booster = startingBoosters[2];
        boosterButtons[2].quantity = BoosterManager.Instance.getBoosterQuantity(startingBoosters[2]);

        updateBoosterSelection();
    }
}
