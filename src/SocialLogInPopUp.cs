/*
 * Shows a log-in prompt with skip and log-in buttons. Each button raises its own signal and then
 * hides the pop-up. Closing is forwarded to signalSkip, so subscribers treat it as a skip.
 * createPopUp opens the SocialLogIn design and passes the pop-up straight to the callback.
 */
using UnityEngine;

public class SocialLogInPopUp : PopUp
{
    [Header("SocialLogInPopUp config")]
    public CandyButton skipButton;
    public CandyButton logInButton;

    public SignalVoid signalLogIn = new SignalVoid();

    public SignalVoid signalSkip = new SignalVoid();

    void Start()
    {
        title = Translation._("Log In");
        signalOnClose.AddListener(signalSkip);
        skipButton.signalOnClick.AddListener(onSkipClick);
        logInButton.signalOnClick.AddListener(onLoginClick);
    }

    public void onSkipClick()
    {
        // Ignored once hiding has started, so a repeated press does not raise the signal again.
        if (hideStarted == false)
        {
            signalSkip.Invoke();
            hide();
        }
    }

    public void onLoginClick()
    {
        if (hideStarted == false)
        {
            signalLogIn.Invoke();
            hide();
        }
    }

    public static void createPopUp(GameScene parent,
                                   Callback<SocialLogInPopUp> callback)
    {
        PopUp.openPopUp<SocialLogInPopUp>(parent, "SocialLogIn", callback);
    }
}
