/*
 * Shared popup frame: it sets the title, plays optional open and close sounds, and turns close
 * clicks into signalOnClose.
 */
using UnityEngine;

public class PopUpBackground : MonoBehaviour
{
    public UILabel popUpTitle;
    public AudioClip soundOnOpen;
    public AudioClip soundOnClose;
    public SignalVoid signalOnClose = new SignalVoid();
    public Sprite popupBackgroundBig;
    public Sprite popupBackgroundSmall;

    /// <summary>
    /// Write-only, and ignored when no title label is assigned.
    /// </summary>
    public string title
    {
        set
        {
            if (popUpTitle != null)
            {
                popUpTitle.text = value;
            }
        }
    }

    public void onCloseClick()
    {
        signalOnClose.Invoke();
    }

    public void show()
    {
        if (soundOnOpen != null)
            SoundManager.playEffect(soundOnOpen);
    }

    public void hide()
    {
        if (soundOnClose != null)
            SoundManager.playEffect(soundOnClose);
    }

    /// <summary>
    /// Hides the first UIButton found on this object or its children, which the frame treats as its
    /// close button.
    /// </summary>
    public void hideCloseButton()
    {
        UIButton closeButton = gameObject.GetComponentInChildren<UIButton>();

        if (closeButton != null)
        {
            closeButton.gameObject.SetActive(false);
        }
    }
}
