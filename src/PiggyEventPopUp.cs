/*
 * Shows the piggy bank pop-up, whose layout follows the PiggyEventManager state: a pending reward,
 * a full bank, enough coins to buy, or the initial state. createPopUp opens the prefab and runs
 * init, which picks the mode, shows the coin count, starts the event countdown and fills in the
 * price. In reward mode, a coin fly animation starts once the pop-up is fully visible. Each batch
 * of arriving coins moves part of the piggy amount onto the coin counter, and the last batch
 * empties it and closes the pop-up.
 */
using System.Collections;
using Sources.Economics;
using Sources.Economics.Coins.UI;
using Sources.Economics.PiggyEvent;
using Sources.DeveloperTools.StateLayout;
using Sources.common.analytics;
using UnityEngine;

public class PiggyEventPopUp : PopUp
{
    [StateLayoutEnum]
    public enum Mode
    {
        InitialMode,
        CanBuyMode,
        FullMode,
        RewardMode
    }

    [Header("PiggyEventPopUp config")]
    public PiggyEventBar piggyEventBar;
    public CandyLabel timerLabel;
    public CandyLabel coinsLabel;
    public CandyButton okButton;
    public CandyButton purchaseButton;

    public GameObject guiCoins;
    public UI2DSprite guiCoinsSprite;

    public CoinsQuantityAutoupdate coinsQuantity;
    public CoinsFlyAnimation coinsFlyAnimation;

    public UIPanel animationZone;

    public StateLayout stateLayout;

    public SignalVoid signalPurchasePiggyBankClick = new SignalVoid();

    /// <summary>
    /// Holds the piggy coins still to be moved onto coinsQuantity. It is set from the manager when
    /// the animation starts and reduced by each addCoinsOneTime call.
    /// </summary>
    private int scoreToAddDuringAnimation;

    void Start()
    {
        // Puts the animation panel one depth above this pop-up so the flying coins draw on top of
        // it.
        animationZone.depth = myDepth + 1;
        okButton.signalOnClick.AddListener(onOkClick);
        purchaseButton.signalOnClick.AddListener(onPurchaseClick);
        guiCoins.gameObject.SetActive(false);
    }

    protected override void onPopUpFullyVisible()
    {
        var mode = getCurrentMode();
        if (mode == Mode.RewardMode)
        {
            launchCoinsFlyAnimation();
        }
    }

    void onOkClick()
    {
        // In reward mode, OK also stops the coin animation and unhooks its listener before hiding.
        var mode = getCurrentMode();
        if (mode == Mode.RewardMode)
        {
            onRewardModeClose();
        }
        else
        {
            hideInitiated();
        }
    }

    void onRewardModeClose()
    {
        coinsFlyAnimation.stop();
        // With the listener removed, later coin batches no longer start addCoins once the close
        // has begun.
        coinsFlyAnimation.signalOnPartOfCoinsFinishedFlying.RemoveListener(onPartOfCoinsFinishedFlying);
        hideInitiated();
    }

    void onPurchaseClick()
    {
        if (hideStarted == false)
        {
            signalPurchasePiggyBankClick.Invoke();
            AnalyticsManager.Instance.logPiggyBankEvent(PiggyBankAnalyticsEvents.BuyOutPressed);
            
            hide();
        }
    }

    void updatePurchaseLabel()
    {
        var ip = ProductId.priceById("piggy_bank");
        if (ip != null)
        {
            purchaseButton.labelText = ip.ToString();
        }
    }

    void updatePiggyCoins(int coinsAmount)
    {
        coinsLabel.text = NumbersFormat.formatLongNumber(coinsAmount);
    }

    void setTimer()
    {
        var timer = this.timerLabel.GetComponent<BackwardTimer>();
        if (timer != null)
        {
            var pm = PiggyEventManager.Instance;
            // An expiration of 0 is passed when the event is not active.
            long expiration = 0;
            if (pm.isPiggyEventActive())
            {
                expiration = pm.piggyEventEnd;
            }
            timer.startTimer(expiration);
        }
    }

    void setMode(Mode mode)
    {
        stateLayout.setState(mode);
        piggyEventBar.init();
        updatePiggyCoins(PiggyEventManager.Instance.piggyCoins);
    }

    void launchCoinsFlyAnimation()
    {
        guiCoins.gameObject.SetActive(true);
        scoreToAddDuringAnimation = PiggyEventManager.Instance.piggyCoins;
        coinsQuantity.enableAnimationMode();
        var flyAnimParams = new CoinsFlyAnimation.Params();
        // Coins start at size 89 and end at the height of the coin counter sprite.
        flyAnimParams.depth = 100;
        flyAnimParams.startSize = 89;
        flyAnimParams.endSize = guiCoinsSprite.height;
        flyAnimParams.maxPos = new Vector2(-250, 100);
        coinsFlyAnimation.init(flyAnimParams);
        coinsFlyAnimation.signalOnPartOfCoinsFinishedFlying.AddListener(onPartOfCoinsFinishedFlying);
        coinsFlyAnimation.fly();
    }

    void onPartOfCoinsFinishedFlying(int progressPercents)
    {
        StartCoroutine(addCoins(progressPercents));
    }

    /// <summary>
    /// Each batch adds two portions a hundredth of a second apart. Only the second portion of the
    /// batch that reports 100 percent is treated as the last coin.
    /// </summary>
    IEnumerator addCoins(int progressPercents)
    {
        yield return new WaitForSeconds(0.01f);
        addCoinsOneTime(false);
        yield return new WaitForSeconds(0.01f);

        bool isLastCoin = progressPercents == 100;
        addCoinsOneTime(isLastCoin);
    }

    void addCoinsOneTime(bool isLastCoin)
    {
        int score;
        if (isLastCoin)
        {
            score = scoreToAddDuringAnimation;
        }
        else
        {
            // A non-final portion takes a tenth of what remains, rounded down. For example, with
            // 1000 coins a batch below 100 percent adds 100 and then 90, leaving 810. The 100
            // percent batch first takes a tenth, and its final portion then takes the whole
            // remainder, so the counter ends up with every coin.
            score = scoreToAddDuringAnimation / 10;
        }

        scoreToAddDuringAnimation -= score;
        coinsQuantity.addCount(score);
        // The piggy label shows the remainder, so it counts down while the counter counts up.
        updatePiggyCoins(scoreToAddDuringAnimation);
        if (isLastCoin)
        {
            StartCoroutine(onLastCoinAdded());
        }
    }

    IEnumerator onLastCoinAdded()
    {
        // Waits 1.5 seconds after the last portion, then leaves animation mode and closes the
        // pop-up.
        yield return new WaitForSeconds(1.5f);
        coinsQuantity.disableAnimationMode();
        onRewardModeClose();
    }

    static Mode getCurrentMode()
    {
        // The checks run in priority order: a pending reward wins over a full bank, and a full
        // bank wins over merely having enough coins.
        var pm = PiggyEventManager.Instance;
        if (pm.hasValidPendingReward())
        {
            return Mode.RewardMode;
        }
        if (pm.hasMaximumPiggyCoins())
        {
            return Mode.FullMode;
        }
        if (pm.hasEnoughPiggyCoins())
        {
            return Mode.CanBuyMode;
        }
        return Mode.InitialMode;
    }

    void init()
    {
        title = Translation._("Piggy Bank");
        setMode(getCurrentMode());
        setTimer();
        updatePurchaseLabel();
    }

    public static void createPopUp(GameScene parent,
        PopUp.Callback<PiggyEventPopUp> callback)
    {
        // init runs before the callback. The callback is invoked without a null check, so callers
        // must pass one.
        openPopUp<PiggyEventPopUp>(parent, "PiggyEventPopUp", delegate (PiggyEventPopUp popup)
        {
            popup.init();
            callback(popup);
        });
    }
}
