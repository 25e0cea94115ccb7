/*
 * Shows a coin reward with an icon and message. createPopUp calls init with Params before the
 * caller's callback; init fills the label, text and icon and wires Claim, which starts hiding the
 * pop-up.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChestCoinsPopUp : PopUp
{
    [HeaderAttribute("ChestCoinsPopUp config")]
    public List<Sprite> iconsList = new List<Sprite>();
    public CandyButton claimButton;
    public CandyLabel coinsLabel;
    public UI2DSprite mainIcon;
    public CandyLabel mainText;

    [System.NonSerialized]
    public SignalVoid signalClaimClick = new SignalVoid();

    void init(Params my_params)
    {
        title = string.Empty;
        coinsLabel.text = my_params.coins_quantity.ToString();
        claimButton.signalOnClick.AddListener(onClaimButtonClick);

        // Chest and any unmatched text type show the same treasure message; only Shipment differs.
        if (my_params.textType == ChestCoins_Text.Chest)
        {
            mainText.text = Translation._("Hi, my friend! You have just found a treasure! There are a lot of coins for you!");
        }
        else if (my_params.textType == ChestCoins_Text.Shipment)
        {
            mainText.text = Translation._("Hi, my friend. Thanks for your shipment. It is your reward.");
        }
        else
        {
            mainText.text = Translation._("Hi, my friend! You have just found a treasure! There are a lot of coins for you!");
        }

        // An icon type past the end of iconsList falls back to index 0: with two sprites, an icon
        // value of 3 shows sprite 0.
        int iconNum = (int)my_params.iconType;
        if (iconNum >= iconsList.Count)
        {
            iconNum = 0;
        }

        mainIcon.sprite2D = iconsList[iconNum];
    }

    void onClaimButtonClick()
    {
        hideInitiated();
    }

    public static void createPopUp(GameScene parent, Params my_params, PopUp.Callback<ChestCoinsPopUp> callback)
    {
        PopUp.openPopUp<ChestCoinsPopUp>(parent, "ChestCoinsPopUp", delegate (ChestCoinsPopUp popup)
        {
            popup.init(my_params);
            callback(popup);
        });
    }

    /// <summary>
    /// Carries the reward settings, read once by init.
    /// </summary>
    public class Params
    {
        public ChestCoins_Text textType;
        public ChestCoins_Icon iconType;
        /// <summary>
        /// Stays 1000 when the caller leaves it unset.
        /// </summary>
        public int coins_quantity = 1000;
    }
}
