/*
 * Shows the reward for a finished day, coins and two boosters, revealed by a staged scale-up
 * animation. create passes Params to init, which starts the tweens and fills the labels from the
 * FinishDayAction's gift. Only when Continue is clicked is that action queued with
 * ApiPendingActions, after which the popup hides.
 */
using System.Collections.Generic;
using UnityEngine;

public class CompleteDayPopUp : PopUp {
    [Header("Components")]
    public CandyButton continueButton;
    public UTweenable titleItem;
    public UTweenable item1;
    public UTweenable item2;
    public UTweenable item3;
    public CandyLabel dayTitle;
    public CandyLabel coinsQuantity;
    public UI2DSprite booster1;
    public CandyLabel booster1_quantity;
    public UI2DSprite booster2;
    public CandyLabel booster2_quantity;
    [SerializeField]
    private UTweenManager tween;

    private Params args;

    public List<Sprite> possibleBoosterSprites = new List<Sprite>();

    //events
    [System.NonSerialized]
    public SignalVoid signalContinueClick = new SignalVoid();

    private void init( Params my_params) {
        args = my_params;

        // Every item starts at zero scale, so it stays invisible until its delayed tween runs.
        item1.setScale(Vector2.zero);
        item2.setScale(Vector2.zero);
        item3.setScale(Vector2.zero);
        titleItem.setScale(Vector2.zero);

        tween.runAction(titleItem, UTweenAction.DelayTime(0.1f).then(UTweenAction.Ease(Easing.EaseOutBack, UTweenAction.ScaleTo(1.4f, 1))), 0);
        // Delays of 1.4, 2.1 and 2.8 seconds bring the three items in one after another, 0.7
        // seconds apart, after the title starts at 0.1.
        tween.runAction(item1, UTweenAction.DelayTime(1.4f).then(UTweenAction.Ease(Easing.EaseOutBack, UTweenAction.ScaleTo(0.7f, 1))), 0);
        tween.runAction(item2, UTweenAction.DelayTime(2.1f).then(UTweenAction.Ease(Easing.EaseOutBack, UTweenAction.ScaleTo(0.7f, 1))), 0);
        tween.runAction(item3, UTweenAction.DelayTime(2.8f).then(UTweenAction.Ease(Easing.EaseOutBack, UTweenAction.ScaleTo(0.7f, 1))), 0);

        // Expects at least two boosters in the gift. The first two keys in dictionary enumeration
        // order fill the two slots, and each Booster value cast to int indexes
        // possibleBoosterSprites, so that list must follow the enum's order.
        List<Booster> keys = new List<Booster>(my_params.action.gift.boosters.Keys);
        booster1.sprite2D = this.possibleBoosterSprites[(int)keys[0]];
        booster1_quantity.text = "x" + my_params.action.gift.boosters[keys[0]];
        booster2.sprite2D =  this.possibleBoosterSprites[(int)keys[1]];
        booster2_quantity.text = "x" + my_params.action.gift.boosters[keys[1]];

        coinsQuantity.text = my_params.action.gift.coins.ToString();
        continueButton.signalOnClick.AddListener(onContinueButtonClick);
    }

    private void onContinueButtonClick() {
        ApiPendingActions.Instance.addAction(args.action);

        hideInitiated();
    }

    public static void create(GameScene parent, Params my_params, PopUp.Callback<CompleteDayPopUp> callback = null)
    {
        openPopUp<CompleteDayPopUp>( parent, "CompleteDayPopUp", delegate(CompleteDayPopUp popup) {
            popup.init( my_params );
            if( callback != null ) {
                callback( popup );
            }
        } );
    }

    public class Params
    {
        public FinishDayAction action;
    }
}
