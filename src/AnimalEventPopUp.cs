/*
 * Offers the flamingo event with a countdown to the grow-up event's end; a Play click raises
 * signalOnPlayClick for the opener and then hides the popup.
 */
using UnityEngine;

public class AnimalEventPopUp : PopUp {
    public BackwardTimer backwardTimer;
    public CandyButton playButton;

    public SignalVoid signalOnPlayClick = new SignalVoid();
    
    public static void createPopUp (GameScene parent, PopUp.Callback<AnimalEventPopUp> callback) {

        openPopUp<AnimalEventPopUp>(parent, "AnimalEventPopUp", delegate(AnimalEventPopUp popup) {
            popup.init();
            callback(popup);
        });
    }

    void init()
    {
        title = Translation._("Flamingo Story");
        this.backwardTimer.startTimer(GrowUpEventManager.Instance.growUpEventEnd);
        this.playButton.signalOnClick.AddListener(this.onPlayClick);
    }

    void onPlayClick() {
        // Ignores clicks once hiding has begun, so repeated taps do not raise the signal again.
        if (hideStarted) {
            return;
        }
        signalOnPlayClick.Invoke();
        hide();
    }
}
