/*
 * Lets the player edit their display name: init wires OK, sets the placeholder and prefills the
 * input with the current name, and OK queues a nickname change as a pending API action before
 * hiding.
 */
using UnityEngine;

public class ChangePlayerNamePopUp : PopUp
{
    [Header("ChangePlayerNamePopUp config")]

    public CandyButton okButton;
    public UILabel searchPlaceholder;
    public UIInput searchInput;

    void Start()
    {
        title = Translation._("Change Name");
    }

    void onButtonClick()
    {
        ChangeNicknameAction action = new ChangeNicknameAction();
        action.nickname = searchInput.value;

        ApiPendingActions.Instance.addAction(action);
        hideInitiated();
    }

    void init()
    {
        okButton.signalOnClick.AddListener(onButtonClick);
        searchPlaceholder.text = Translation._("Your Name");
        searchInput.value = Api.Instance.currentPlayer.dialogName;
    }

    public static void createPopUp(GameScene parent, CallbackVoid onCloseCallback = null)
    {
        PopUp.openPopUp<ChangePlayerNamePopUp>(parent, "ChangePlayerNamePopUp", delegate (ChangePlayerNamePopUp popup)
        {
            popup.init();

            // The optional callback is tied to signalOnClose rather than to the OK button, and
            // nothing is attached when it is null.
            if (onCloseCallback != null)
            {
                popup.signalOnClose.AddListener(delegate ()
                {
                    onCloseCallback();
                });
            }
        });
    }
}
