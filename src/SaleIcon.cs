/*
 * Shows a sale button on the level screen. Start forwards clicks from the object's GGButton to its
 * own signalOnClick. passInfo subscribes that signal to open the sale's pop-up and shows the sale
 * title and countdown.
 */
using UnityEngine;

public class SaleIcon : MonoBehaviour {
    private GGButton button;
    public readonly SignalVoid signalOnClick = new SignalVoid();
    public CandyLabel titleLabel;
    public BackwardTimer timerScript;

    void Start () {
        attachListener();
	}

    private void attachListener () {
        button = GetComponent<GGButton>();
        // Without a GGButton on the same object, the icon logs an error and a press never raises
        // its click signal.
        if (button == null) {
            Debug.LogError("button is null");
            return;
        }
        button.signalOnClick.AddListener(() => {
            signalOnClick.Invoke();
        });
    }

    public void passInfo(ChooseLevelScene scene, Sale sale) {
        var saleInfo = sale.info;
        if (saleInfo == null) {
            Debug.LogError("saleInfo is null");
            return;
        }
        // Each passInfo call adds another listener.
        signalOnClick.AddListener(() => {
            saleInfo.createPopUp(scene, sale);
        });
        titleLabel.text = saleInfo.title;
        timerScript.startTimer(sale.endTime);
    }

    public void hide() {
        this.gameObject.SetActive(false);
    }
}
