/*
 * Lets the player pick social friends to invite, to ask for lives, or to send lives to; the Mode
 * chosen in init sets the title, the friend source, the button icon and the request sent. init
 * also wires the picker's select-all state to the checkbox. The action button sends one request
 * through RequestsManager for the selected ids and hides the popup at once. signalOnInviteFinished
 * fires when the request's callback runs, or at once if nobody was selected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FriendListPopUp : PopUp
{
    public enum Mode
    {
        InviteFriends,
        AskLives,
        SendLives
    }
    
    public FriendsPicker friends_picker;
    [Header("FriendListPopUp config")]
    public UIPanel scrollViewPanel;
    public CandyButton friendButton;
    public GGButton selectAllButton;
    public UIToggle selectAllCheckBox;
    public UILabel searchPlaceholder;
    public UIInput searchInput;

    private bool invite_sent = false;

    [NonSerialized]
    public SignalVoid signalOnInviteFinished = new SignalVoid();

    public List<Sprite> buttonSprites = new List<Sprite>();

    private List<SocialFriend> friends = new List<SocialFriend>();
    private Params _params;

    private void Start()
    {
        // Draws the friend list's scroll panel above the popup panel.
        scrollViewPanel.depth = myDepth + 1;
    }

    public void onSearch()
    {
        // Filters the picker on every call, using the input's current text.
        friends_picker.filterFriends(searchInput.value);
    }

    public void initFriends()
    {
        friends_picker.initFriends(friends);
    }

    /// <summary>
    /// Each mode maps to one RequestsManager call. Its completion only runs the given callback; the
    /// popup may already be hidden by then.
    /// </summary>
    private void performDefaultAction(List<string> ids, CallbackVoid callback)
    {
        if (_params.mode == Mode.AskLives)
        {
            RequestsManager.Instance.askForLives(ids, delegate
            {
                callback();
            });
        }
        else if (_params.mode == Mode.SendLives)
        {
            RequestsManager.Instance.sendLives(ids, delegate
            {
                callback();
            });
        }
        else if (_params.mode == Mode.InviteFriends)
        {
            RequestsManager.Instance.inviteFriends(ids, delegate
            {
                callback();
            });
        }
    }

    private void onButtonClick()
    {
        // A click is handled at most once, and not at all after hiding has started.
        if (hideStarted || invite_sent)
        {
            return;
        }
        invite_sent = true;
        CallbackVoid performDefaultActionFinish = createInviteFinish();
        List<SocialFriend> selectedFriends = friends_picker.getSelectedFriends();
        if (selectedFriends.Count > 0)
        {
            performDefaultAction(getFriendsIds(selectedFriends), performDefaultActionFinish);
        }
        else
        {
            performDefaultActionFinish();
        }
        // The popup hides without waiting for the request to finish.
        hide();
    }

    private void init(Params args)
    {
        _params = args;
        title = Translation._("Invite friends");
        if (_params.mode == Mode.AskLives)
        {
            title = Translation._("Ask for Lives");
            friends = FriendsManager.Instance.askLivesFriends;
            // buttonSprites needs three entries: 0 for invite, 1 for ask and 2 for send.
            friendButton.rightIconPlace.sprite2D = buttonSprites[1];
            friendButton.buttonText = Translation._("Ask Friends");
        }
        else if (_params.mode == Mode.SendLives)
        {
            title = Translation._("Send Lives");
            friends = FriendsManager.Instance.sendLivesFriend;
            friendButton.rightIconPlace.sprite2D = buttonSprites[2];
            friendButton.buttonText = Translation._("Send Lives");
        }
        else
        {
            // Any mode other than AskLives or SendLives gets the invite setup.
            friends = FriendsManager.Instance.invitableFriends;
            friendButton.rightIconPlace.sprite2D = buttonSprites[0];
            friendButton.buttonText = Translation._("Send");
        }
        initFriends();
        friends_picker.signalSelectAllChanged.AddListener(onSelectAllChanged);
        selectAllButton.signalOnClick.AddListener(selectAll);
        friendButton.signalOnClick.AddListener(onButtonClick);
        searchPlaceholder.text = Translation._("Search a friend");
    }

    private CallbackVoid createInviteFinish()
    {
        return delegate
        {
            signalOnInviteFinished.Invoke();
        };
    }

    private static List<string> getFriendsIds(List<SocialFriend> friends)
    {
        List<string> list = new List<string>();
        foreach (SocialFriend friend in friends)
        {
            list.Add(friend.id);
        }
        return list;
    }

    private void selectAll()
    {
        friends_picker.selectAll();
    }

    public void onSelectAllChanged(int checked_val)
    {
        // Any positive value ticks the checkbox; zero or a negative value clears it.
        if (checked_val > 0)
        {
            selectAllCheckBox.value = true;
        }
        else
        {
            selectAllCheckBox.value = false;
        }
    }

    public static void createPopUp(GameScene parent, Params args, Callback<FriendListPopUp> callback)
    {
        PopUp.openPopUp<FriendListPopUp>(parent, "FriendListPopUp", delegate(FriendListPopUp popup)
        {
            popup.init(args);
            callback(popup);
        });
    }

    public class Params
    {
        public Mode mode;
    }
}
