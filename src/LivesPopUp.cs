/*
 * Shows the lives popup, whose layout, title and buttons depend on the current lives state.
 * createPopUp works out the mode in priority order: unlimited, then full, then whether a rewarded
 * video is available. Each action has a list of buttons because each layout has its own copies. A
 * click raises the matching signal and hides the popup, and clicks after hiding has started are
 * ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class LivesPopUp : PopUp
{
	public enum Mode
    {
        Full,
        Unlimited,
        NotFullVideo,
        NotFullNoVideo
    }

    [Serializable]
    public class Layout : MultipleLayouts<Mode>
    {
    }

    [Header("LivesPopUp config")]
    public List<CandyButton> askFriendsButtons;
    public List<CandyButton> refillButtons;
    public List<CandyButton> rewardButtons;
    public List<CandyButton> inviteFriendsButtons;
    public Layout layoutModes;
    public CallbackVoid hookRefillLives;
    [NonSerialized]
    public SignalVoid signalAskLivesClick = new SignalVoid();
	[NonSerialized]
    public SignalVoid signalRefillLivesClick = new SignalVoid();
	[NonSerialized]
	public SignalVoid signalShowRewardedClick = new SignalVoid();
	[NonSerialized]
	public SignalVoid signalInviteFriendsClick = new SignalVoid();

	public override void Awake()
	{
		// Set before base.Awake runs, so the base setup reads the changed value.
		popUpHolder.forceFadeIn = false;
		base.Awake();
	}

	private void Start()
	{
		foreach (CandyButton askFriendsButton in askFriendsButtons)
		{
			askFriendsButton.signalOnClick.AddListener(onAskFriendsClick);
		}
		foreach (CandyButton refillButton in refillButtons)
		{
			// Every refill button shows the coin price of LifeManager's refill product.
			InnerProduct refillLivesProduct = LifeManager.Instance.refillLivesProduct;
			refillButton.setCoinsQuantity(refillLivesProduct.coinsPrice);
			refillButton.signalOnClick.AddListener(onRefillClick);
		}
		foreach (CandyButton rewardButton in rewardButtons)
		{
			rewardButton.signalOnClick.AddListener(onRewardedClick);
		}
		foreach (CandyButton inviteFriendsButton in inviteFriendsButtons)
		{
			inviteFriendsButton.signalOnClick.AddListener(onInviteFriendsClick);
		}
	}

    private void onAskFriendsClick()
    {
        if (!hideStarted)
        {
            signalAskLivesClick.Invoke();
            hide();
        }
    }

    private void onRefillClick()
    {
        if (!hideStarted)
        {
            // A hook set by the caller replaces the refill signal, so only one of the two runs.
            if (hookRefillLives != null)
            {
                hookRefillLives();
            }
            else
            {
                signalRefillLivesClick.Invoke();
            }
            hide();
        }
    }

	private void onRewardedClick()
	{
		if (!hideStarted)
		{
			signalShowRewardedClick.Invoke();
			hide();
		}
	}

	public void onInviteFriendsClick()
	{
		if (!hideStarted)
		{
			signalInviteFriendsClick.Invoke();
			hide();
		}
	}

    private void setMode(Mode mode)
    {
        if (mode == Mode.Full)
        {
            title = Translation._("Get more lives");
        }
        else if (mode == Mode.Unlimited)
        {
            title = Translation._("Lives");
        }
        else
        {
            title = Translation._("Get more lives");
        }
        // Switching layoutModes shows the button set that belongs to this mode.
        layoutModes.layout = mode;
    }

    private static Mode getCurrentMode()
    {
        LifeManager instance = LifeManager.Instance;
        // Unlimited lives take priority over a full life count when both are true.
        if (instance.isUnlimitedLives())
        {
            return Mode.Unlimited;
        }
        if (instance.isFullLife())
        {
            return Mode.Full;
        }
        if (PaymentsManager.Instance.isLiteRewardedVideoAvailableForPlayer())
        {
            return Mode.NotFullVideo;
        }
        return Mode.NotFullNoVideo;
    }

    public static void createPopUp(GameScene parent, Callback<LivesPopUp> callback)
    {
        PopUp.openPopUp<LivesPopUp>(parent, "LivesPopUp", delegate(LivesPopUp popup)
        {
            // The mode is set before the caller's callback, so the caller sees the final layout.
            popup.setMode(getCurrentMode());
            callback(popup);
        });
    }
}
