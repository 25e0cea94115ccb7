/*
 * Lets the player pick one of three decor variants for a map group, previewing each pick live on
 * the map. init resolves the three variant server ids to state names, whose list order is the
 * button index, then selects the button for the group's current state and wires the buttons. Yes
 * reports the chosen state's server id through Params.callback; No restores the state saved at
 * init.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChooseDecorPopUp : PopUp
{
    [HeaderAttribute("ChooseDecorPopUp config")]
    public List<ChooseDecorOneItem> decors;
    public GGButton yesButton;
    public GGButton noButton;

    string state_before;
    readonly List<string> states = new List<string>();
    Params _args;

    string serverIdToState(int server_id)
    {
        return _args.task.getStateByServerId(server_id);
    }

    /// <summary>
    /// A state not in the list maps to button 0, the same as the first variant; if two variants
    /// resolve to the same state, IndexOf returns the earlier index.
    /// </summary>
    int getButtonId(string state)
    {
        int i = states.IndexOf(state);
        if (i >= 0)
        {
            return i;
        }

        return 0;
    }

    int stateToServerId(string state)
    {
        int btn_id = getButtonId(state);

        if (btn_id == 0)
        {
            return _args.variants.serverId1;
        }
        else if (btn_id == 1)
        {
            return _args.variants.serverId2;
        }
        else if (btn_id == 2)
        {
            return _args.variants.serverId3;
        }

        return _args.variants.serverId1;
    }

    void init(Params args)
    {
        _args = args;
        // Saved before any preview so No can restore it.
        state_before = _args.group.currentState;

        states.Add(serverIdToState(args.variants.serverId1));
        states.Add(serverIdToState(args.variants.serverId2));
        states.Add(serverIdToState(args.variants.serverId3));

        yesButton.signalOnClick.AddListener(onYesClick);
        // In new mode there is no way to decline, so the No button is hidden.
        if (_args.newMode)
        {
            noButton.gameObject.SetActive(false);
        }
        else
        {
            noButton.signalOnClick.AddListener(onNoClick);
        }

        int btn_to_activate = getButtonId(state_before);
        changeMapDecor(btn_to_activate);

        for (int i = 0; i < decors.Count; i++)
        {
            // Copy of the loop index, so each click handler keeps its own button number.
            int btn_i = i;
            decors[i].signalOnClick.AddListener(delegate ()
            {
                changeMapDecor(btn_i);
            });

            // states holds three entries, so decors must not list more than three items.
            string str = _args.group.getStateIconSprite(states[i]);
            decors[i].setDecorSprite(MapConfig.Instance.mapSprites.getValue(str));
        }
    }

    void onYesClick()
    {
        logDecorFinished();
        _args.callback(stateToServerId(_args.group.currentState));
        hideInitiated();
    }

    void onNoClick()
    {
        logDecorFinished();

        setCurrentState(state_before);
        hideInitiated();
    }

    void logDecorFinished()
    {
        SerTask task = _args.task;

        if (task != null && task.taskId == 3)
        {
            FirstSession.logFirstSessionStep(FirstSessionEvent.Task3_DecoreChoosen);
        }
    }

    void setCurrentState(string state)
    {
        // Skips the transition when the group is already in that state.
        if (_args.group.currentState != state)
        {
            _args.group.transitToState(state, true);
        }
    }

    void changeMapDecor(int new_i)
    {
        for (int i = 0; i < decors.Count; i++)
        {
            if (i == new_i)
            {
                decors[i].setSelected(true);
            }
            else
            {
                decors[i].setSelected(false);
            }
        }

        // The map changes immediately on each selection; the server id is only reported on Yes.
        setCurrentState(states[new_i]);
    }

    public static void createPopUp(GameScene parent, Params args, PopUp.Callback<ChooseDecorPopUp> callback)
    {
        PopUp.openPopUp<ChooseDecorPopUp>(parent, "ChooseDecorPopUp", delegate (ChooseDecorPopUp popup)
        {
            popup.init(args);
            callback(popup);
        });
    }

    public delegate void Callback(int applied_server_id);

    public class Params
    {
        public SerGroup group;
        public SerTask task;
        public SerTaskAction variants;
        public bool newMode;
        public Callback callback;
    }
}
