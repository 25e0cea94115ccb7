/*
 * Shows one booster as a button: an icon picked from a list by the booster's enum value, a
 * quantity label, and an optional checked state that swaps the counter widgets for a check mark.
 * Clicks on the wrapped GGButton are re-raised through signalOnClick carrying the booster.
 * Unlimited mode freezes the label at ∞ by making the quantity setter a no-op. The factories build
 * it from a ChildPrefab either with a fixed quantity or with BoosterButtonAutoupdate attached to
 * keep the count live.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoosterButton : MonoBehaviour
{
    [SerializeField] private UI2DSprite iconSprite;
    [SerializeField] private UILabel quantityLabel;
    [SerializeField] private List<Sprite> boosterIcons;
    [SerializeField] private Transform checkPlace;
    [SerializeField] private Transform simpleCounterPlace;
    [SerializeField] private Transform quantityPlace;
    [SerializeField] private GGButton button;

    [System.NonSerialized]
    public readonly SignalBooster signalOnClick = new SignalBooster();

    private Booster _booster;
    private int _quantity = 0;

    public bool isUnlimited {
        get {
            return _is_unlimited;
        }
    }
    private bool _is_unlimited;

    /// <summary>
    /// One-way: nothing resets _is_unlimited, and from here on the quantity setter leaves both the
    /// field and the label untouched.
    /// </summary>
    public void makeUnlimited() {
        _is_unlimited = true;
        isEnabled = true;
        this.quantityLabel.text = "∞";
    }

    public Sprite getIcon() {
        // The list must be ordered like the Booster values; a booster whose int value is 2 uses
        // boosterIcons[2], and a shorter list throws.
        return boosterIcons[(int) _booster];
    }

    public Booster booster {
        get {
            return this._booster;
        }
        set {
            this._booster = value;

            this.iconSprite.sprite2D = this.getIcon();
        }
    }

    private bool _is_checked;

    public void setCheckboxChecked(bool is_checked)
    {
        // Returns before storing _is_checked when any of the three places is unassigned, so Start
        // will still hide checkPlace if it is set.
        if (checkPlace == null || simpleCounterPlace == null || quantityPlace == null) {
            return;
        }

        _is_checked = is_checked;
        if (!is_checked)
        {
            checkPlace.gameObject.SetActive(false);
            simpleCounterPlace.gameObject.SetActive(true);
            quantityPlace.gameObject.SetActive(true);
        }
        else
        {
            checkPlace.gameObject.SetActive(true);
            simpleCounterPlace.gameObject.SetActive(false);
            quantityPlace.gameObject.SetActive(false);
        }
    }



    public int quantity {
        get {
            return this._quantity;
        }
        set {
            if (_is_unlimited) {
                return;
            }
            _quantity = value;
            this.quantityLabel.text = this._quantity.ToString();
        }
    }

    private bool _enabled = true;

    public bool isEnabled {
        get {
            return this._enabled;
        }
        set {
            this._enabled = value;
            // The button is optional; without it only the flag changes.
            if(this.button != null) {
                this.button.isEnabled = this._enabled;
            }
        }
    }

    private void onClick(){
        this.signalOnClick.Invoke(this.booster);
    }

    private void Start() {

        if(this.button != null) {
            this.button.signalOnClick.AddListener(onClick);
        }
        // Hides the check mark at start unless setCheckboxChecked(true) already ran, such as right
        // after a factory call.
        if (!_is_checked && checkPlace != null) {
            checkPlace.gameObject.SetActive(false);
        }
    }

    public static BoosterButton createDynamic(ChildPrefab prefab, Booster booster) {
        BoosterButton button = prefab.create<BoosterButton> ();
        button.booster = booster;
        // The added component overwrites quantity on enable and on each change signal, so no
        // quantity is set here.
        button.gameObject.AddComponent<BoosterButtonAutoupdate> ();
        return button;
    }

    public static BoosterButton createStatic(ChildPrefab prefab, Booster booster, int quantity = 1) {
        BoosterButton button = prefab.create<BoosterButton> ();
        button.booster = booster;
        button.quantity = quantity;
        return button;
    }
}
