/*
 * Keeps a sibling BoosterButton's quantity in step with BoosterManager: it subscribes on enable,
 * pulls the current count at once, and unsubscribes on disable.
 */
using UnityEngine;
using UnityEngine.Events;

//Auto-update quantity when gets/uses booster.
//If this behaviour is used, "set quantity" should not be used
public class BoosterButtonAutoupdate : MonoBehaviour
{
    private BoosterButton _button;

    private void Awake() {
        this._button = this.GetComponent<BoosterButton> ();
    }

    private void OnEnable()
    {
        BoosterManager.Instance.signalBoosterQuantityChanged.AddListener(updateCount);
        this.updateCount(this._button.booster, BoosterManager.Instance.getBoosterQuantity(this._button.booster));
    }
	

    private void OnDisable()
    {
        BoosterManager.Instance.signalBoosterQuantityChanged.RemoveListener(updateCount);
    }

    private void updateCount(Booster booster, int quantity) {
        // The signal reports every booster, so changes for other boosters are dropped.
        if(booster == this._button.booster) {
            this._button.quantity = quantity;
        }
    }
}
