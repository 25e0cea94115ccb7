/*
 * Runs a daily bonus wheel in two clicks on one button. The first click spins the wheel; when the
 * spin ends, the button comes back as "Get reward" and the prize area shows the gift. The second
 * click grants the gift through DailyBonusManager, flies the prize icons toward the scene's
 * buttons, and hides the popup a second later. The sector and its gift are fixed in init, before
 * any spin. The popup cannot be dismissed once the spin has begun.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyBonusPopUp : PopUp
{
	public CandyButton startButton;
    public Wheel wheel;

    public Transform prizeZone;
    public DailyBonusPrize mainPrize;

    public UTweenManager tween;

    public Transform jackpotZone;

    private bool is_process_end = false;
    private bool is_wheel_started = false;
    private int sector;
    private BonusGift gift;
    /// <summary>
    /// Holds every prize slot that was filled in onWheelEnd, so onGetRewardClick can animate each
    /// of them.
    /// </summary>
    private readonly List<DailyBonusPrize> prizes = new List<DailyBonusPrize>();

    [NonSerialized]
    [Header("DailyBonusPopUp config")]
	public SignalVoid signalGetRewardClick = new SignalVoid();

    public List<Sprite> prizeIcons = new List<Sprite>();
	/// <summary>
	/// Each value is an index into prizeIcons. Boosters are cast straight to this enum, so their
	/// numeric values select the icon slots.
	/// </summary>
	public enum PrizeIcons {
		Booster_Bomb = 0,
		Booster_Stripes,
		Booster_Shuffle,
		Booster_Swipe,
		Booster_Start_Moves5,
		Booster_Start_BombStripe,
		Booster_Start_Super,
		Coins,
		Lives
	}

    public AudioClip soundOnPrize;
	public SignalVoid signalOnGiftReceived = new SignalVoid();

	public List<DailyBonusPrize> jackpotList = new List<DailyBonusPrize>();

	private void init()
	{
		title = Translation._("Daily Bonus");
		startButton.signalOnClick.AddListener(onStartClick);
        // The sector is chosen before the wheel spins, and the wheel is told which one to land on.
        sector = DailyBonusManager.Instance.getDailyBonusSector();
        gift = DailyBonusManager.Instance.getSectorGift(sector);
        wheel.category = sector;
        wheel.signalOnAnimationStarted.AddListener(onWheelStart);
        wheel.signalOnWheelEnd.AddListener(onWheelEnd);
		prizeZone.gameObject.SetActive(false);
	}

	private void onStartClick()
	{
		// is_wheel_started is set only by the wheel's start signal, not here. After that, the
		// button is hidden until the spin ends.
		if (!is_wheel_started)
        {
            wheel.startWheelAnimation();
            signalOnGiftReceived.Invoke();
        }
		else if (!is_process_end)
		{
			onGetRewardClick();
			// This fires on both clicks. initDailyBonusButton hides the scene's wheel button on
			// the first one.
			signalOnGiftReceived.Invoke();
		}
	}

	private void blockPopUp()
    {
        // Once the spin starts, the popup can close neither from the overlay nor from the close
        // button, so the reward flow has to finish.
        hideOnBlackOverlayClick = false;
        popUpBackground.hideCloseButton();
    }

    private void onWheelStart()
    {
        is_wheel_started = true;
        startButton.gameObject.SetActive(false);
        blockPopUp();
    }

    private void onWheelEnd()
    {
        startButton.buttonText = Translation._("Get reward");
		startButton.gameObject.SetActive(true);

        wheel.hideWheel();

        prizeZone.gameObject.SetActive(true);
        mainPrize.gameObject.SetActive(false);
        jackpotZone.gameObject.SetActive(false);

        if (gift != null)
        {
            // More than one booster counts as a jackpot. jackpotList slot 0 takes the coins, slot
            // 1 the lives, and slots 2 and up the boosters in key order, so jackpotList needs two
            // more entries than there are boosters.
            if (gift.boosters.Count > 1)
            {
                jackpotZone.gameObject.SetActive(true);
                showCoinsReward(jackpotList[0], gift.coins);
                showLivesReward(jackpotList[1], gift.unlimitedLivesTime);

                List<Booster> gifted_boosters = new List<Booster>(gift.boosters.Keys);
                for (int i = 0; i < gifted_boosters.Count; i++)
                {
                    showBoosterReward(jackpotList[i + 2], gifted_boosters[i], gift.boosters[gifted_boosters[i]]);
                }
            }
            else
            {
                mainPrize.gameObject.SetActive(true);
                // A single prize shows the coins if there are any. Otherwise it shows only the
                // first booster, because of the break. If there are no coins and no boosters,
                // mainPrize stays visible but is never filled.
                if (gift.coins > 0)
                {
                    showCoinsReward(mainPrize, gift.coins);
                }
                else
                {
                    foreach (KeyValuePair<Booster, int> pair in gift.boosters)
                    {
                        Booster booster = pair.Key;
                        int quantity = pair.Value;
                        showBoosterReward(mainPrize, booster, quantity);
                        break;
                    }
                }
            }
            SoundManager.playEffect(soundOnPrize);
        }
    }

    private void showCoinsReward(DailyBonusPrize target, int quantity)
    {
        // Outside ChooseLevelScene, flyTo stays null.
        ChooseLevelScene chooseLevel = (parentScene as ChooseLevelScene);
        Transform target_place = null;
        if (chooseLevel != null)
        {
            target_place = chooseLevel.coinsButton.transform;
        }
        showReward(target, PrizeIcons.Coins, "x" + quantity, target_place);
    }

    private void showBoosterReward(DailyBonusPrize target, Booster booster, int quantity)
    {
        ChooseLevelScene chooseLevel = (parentScene as ChooseLevelScene);
        Transform target_place = null;
        if (chooseLevel != null)
        {
            target_place = chooseLevel.playButton.transform;
        }
        showReward(target, (PrizeIcons) booster, "x" + quantity, target_place);
    }

    private void showLivesReward(DailyBonusPrize target, long lives_duration)
    {
        ChooseLevelScene chooseLevel = (parentScene as ChooseLevelScene);
        Transform target_place = null;
        if (chooseLevel != null)
        {
            target_place = chooseLevel.livesButton.transform;
        }
        // Treats the duration as milliseconds and truncates to whole hours. For example, 7,200,000
        // gives 2, shown as "2h", and 5,400,000 gives 1.
        long hours = lives_duration / 1000L / 3600L;
        string lifes_text = Translation._("{hours}h", new Dictionary<string, string> {{"hours", hours.ToString()}});
        showReward(target, PrizeIcons.Lives, lifes_text, target_place);
    }

    private void showReward(DailyBonusPrize target, PrizeIcons icon, string quantity, Transform flyTo)
    {
        int index = (int) icon;
        Sprite icon_avatar = null;
        // An index past the end of prizeIcons leaves the sprite null instead of throwing.
        if (index < prizeIcons.Count)
        {
            icon_avatar = prizeIcons[index];
        }
        target.flyTo = flyTo;
        target.setIcon(icon_avatar, quantity);
        prizes.Add(target);
    }

    private void shareWin(CallbackSuccess callback)
    {
        if (gift != null)
            ShareManager.Instance.shareWinPrize(gift.title, callback);
        else
            callback(false);
    }


	private void onGetRewardClick()
	{
        // Set first, so a repeated click in onStartClick cannot grant the reward twice.
        is_process_end = true;
        if (gift != null)
            DailyBonusManager.Instance.getDailyBonusReward(gift);

		foreach (DailyBonusPrize prize in prizes)
		{
			prize.showFlyAnimation(tween, 1f);
		}
		startButton.gameObject.SetActive(false);
        // The one-second wait matches the one-second fly animation started above.
        EachSecond.waitSeconds(1f, delegate
        {
			hideInitiated();
		});
	}

	private void onGetButtonClick()
	{
		if (is_process_end)
		{
			signalGetRewardClick.Invoke();
			hide();
		}
	}

	public static void createPopUp(GameScene parent, Callback<DailyBonusPopUp> callback)
	{
		PopUp.openPopUp<DailyBonusPopUp>(parent, "DailyBonusPopUp", delegate(DailyBonusPopUp popup)
		{
			popup.init();
			callback(popup);
		});
	}

	public static void initDailyBonusButton(ChooseLevelScene scene)
	{
		// Outside bonus time, the wheel button is hidden and gets no listener.
		if (DailyBonusManager.Instance.isDailyBonusTime())
		{
			scene.wheelButton.signalOnClick.AddListener(delegate
			{
				createPopUp(scene, delegate(DailyBonusPopUp popup)
				{
					popup.signalOnGiftReceived.AddListener(delegate {
						scene.wheelButton.gameObject.SetActive(false);
					});
				});
			});
		}
		else
		{
			scene.wheelButton.gameObject.SetActive(false);
		}
	}

}
