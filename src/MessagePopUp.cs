/*
 * A generic message dialog that other pop-ups reuse by opening a different prefab design with a
 * Params object. createPopUp opens the design, runs Init to copy the Params texts onto whichever
 * optional labels and buttons the prefab has, and then hands the pop-up to the caller's callback.
 * Start wires the close signal and the optional continue, yes and no buttons to handlers. Each
 * handler runs the matching Params callback and then hides the pop-up.
 */
using UnityEngine;

public class MessagePopUp : PopUp
{
    /// <summary>
    /// Every field is optional. A null text leaves the prefab's own text in place, and a null
    /// callback is skipped when its action happens.
    /// </summary>
    public class Params
    {
        public string title;
        public string message;
        public string secondaryMessage;

        public string buttonTitle;

        public CallbackVoid onClose;
        public CallbackVoid onButtonClick;
        public CallbackVoid onYes;
        public CallbackVoid onNo;
    }

    /// <summary>
    /// A design may leave any of these references empty; Start and Init check each one for null
    /// before using it.
    /// </summary>
    [Header("MessagePopUp config (Optional)")]
    public CandyButton continueButton;
    public CandyButton yesButton;
    public CandyButton noButton;
    public UILabel label;
    public UILabel secondaryLabel;

    /// <summary>
    /// ReferralFriendPopUp spawns its photo from this slot, so designs used that way must assign
    /// it.
    /// </summary>
    public ChildPrefab childPrefab;

    private Params _params;

    void Start()
    {
        signalOnClose.AddListener(onClose);

        if (continueButton != null)
        {
            continueButton.signalOnClick.AddListener(onButtonClick);
        }

        if (yesButton != null)
        {
            yesButton.signalOnClick.AddListener(onYesClick);
        }

        if (noButton != null)
        {
            noButton.signalOnClick.AddListener(onNoClick);
        }
    }

    void Init(Params config)
    {
        _params = config;

        if (_params.title != null)
        {
            title = _params.title;
        }

        if (_params.message != null && label != null)
        {
            // Uses a CandyLabel on the same object when there is one, and otherwise writes the
            // plain UILabel text.
            var lbl = label.GetComponent<CandyLabel>();
            if (lbl != null)
                lbl.text = _params.message;
            else
                label.text = _params.message;
        }

        if (_params.secondaryMessage != null && secondaryLabel != null)
        {
            CandyLabel lbl = secondaryLabel.GetComponent<CandyLabel>();
            if (lbl != null)
                lbl.text = _params.secondaryMessage;
            else
                secondaryLabel.text = _params.secondaryMessage;
        }

        if (_params.buttonTitle != null && continueButton != null)
        {
            continueButton.buttonText = _params.buttonTitle;
        }
    }

    public void onClose()
    {
        // Does nothing once hiding has begun, so a repeated close or press while the pop-up hides
        // does not run the callback again.
        if (hideStarted == false)
        {
            // The caller's callback runs before hide is started.
            if (_params.onClose != null)
            {
                _params.onClose();
            }
            hide();
        }
    }

    public void onButtonClick()
    {
        if (hideStarted == false)
        {
            if (_params.onButtonClick != null)
            {
                _params.onButtonClick();
            }
            hide();
        }
    }

    public void onYesClick()
    {
        if (hideStarted == false)
        {
            if (_params.onYes != null)
            {
                _params.onYes();
            }
            hide();
        }
    }

    public void onNoClick()
    {
        if (hideStarted == false)
        {
            if (_params.onNo != null)
            {
                _params.onNo();
            }
            hide();
        }
    }

    public static void createPopUp(GameScene parent,
                                   string design,
                                   Params popup_params,
                                   Callback<MessagePopUp> callback = null)
    {
        openPopUp<MessagePopUp>(parent, design, delegate (MessagePopUp popup)
        {
            // Init runs before the caller's callback, so the callback already sees the filled
            // labels and the stored Params.
            popup.Init(popup_params);

            if (callback != null)
            {
                callback(popup);
            }
        });
    }
}
