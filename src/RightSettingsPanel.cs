/*
 * Runs the settings panel on the right side of the menu. Start wires the buttons that are always
 * present and shows a shortened player id. createSettingsPanel can run many times: it shows either
 * the social log-in or log-out button from the auth state, adds the help, rate and rename
 * listeners only on its first run, and refreshes the notifications label. Social clicks go out
 * through signalLogIn and signalLogOut for other code to handle. The other buttons open popups or
 * routes on GameScene.activeScene.
 */
using Sources.Managers.PushNotifications;
using UnityEngine;
using UnityEngine.UI;

/**
 * Класс для управления всплывающей панелью с правой стороны в MenuScene
 */

public class RightSettingsPanel : MonoBehaviour
{
    [Header("RightSettingsPanel config")]
    public LoadingOverlay loading;
    public ChooseLevelScene scene;
    public CandyButton socialLogIn;
    public CandyButton socialLogOut;
    public GGButton helpButton;
    public GGButton rateButton;
    public GGButton changeNameButton;
    public GGButton languageSettingsButton;
    public GGButton resetButton;
    public GGButton likeButton;
    public CandyLabel idLabel;
    public GGButton switchNotificationsButton;
    public CandyLabel switchNotificationsLabel;

    public SignalVoid signalLogOut = new SignalVoid();
    public SignalVoid signalLogIn = new SignalVoid();

    private static CallbackVoid vn;
    private static CallbackVoid vo;

    /// <summary>
    /// Set on the first createSettingsPanel call so later calls skip adding the help, rate and
    /// rename listeners again.
    /// </summary>
    private bool panelListenersAdded;

    void Start()
    {
        if (socialLogOut != null)
            socialLogOut.signalOnClick.AddListener(onSocialLogOut);
        if (socialLogIn != null)
            socialLogIn.signalOnClick.AddListener(onSocialLogIn);
        // The like button uses the same handler as helpButton, so both open the game group.
        likeButton.signalOnClick.AddListener(onHelpClick);
        languageSettingsButton.signalOnClick.AddListener(onLanguageClick);
        resetButton.signalOnClick.AddListener(onResetProgress);
        switchNotificationsButton.signalOnClick.AddListener(onSwitchNotificationsClick);
        // Substring(0, 8) needs a playerId of at least eight characters; a shorter id throws
        // ArgumentOutOfRangeException.
        idLabel.text = "My ID: " + Api.Instance.currentPlayer.playerId.Substring(0, 8);
    }

    void onSocialLogOut()
    {
        signalLogOut.Invoke();
    }

    private void onSocialLogIn()
    {
        signalLogIn.Invoke();
    }

    void onRateClick()
    {
        RateGamePopUp.markRated();
        // открыть приложение в маркете
        IsPackageInstalled.openStore(GameConfig.PackageId, IsPackageInstalled.OpenMode.Review);
    }

    void onHelpClick()
    {
        LikeMiniRoute.openGameGroup();
    }

    void onChangeNameClick()
    {
        ChangePlayerNamePopUp.createPopUp(GameScene.activeScene, null);
    }

    void onLanguageClick()
    {
        LanguageSettingPopUp.createPopUp(GameScene.activeScene);
    }

    void onResetProgress()
    {
        ResetProgressRoute.startResetProgressRoute(GameScene.activeScene, () =>
        {
        });
    }

    void onSwitchNotificationsClick()
    {
        // When offline, only the no-internet popup appears; the notification state and label stay
        // unchanged.
        if (!ApiOnline.isOnline)
        {
            NoInternetPopUp.createWithCancel(GameScene.activeScene, () => { }, null);
        }
        else
        {
            // ON means enabled and ready, so a click turns it off. In every other case the click
            // tries to turn it on.
            if (PushNotificationsManager.isPushNotificationsEnabledAndReady())
            {
                PushNotificationsManager.setPushNotificationsEnabled(false);
            }
            else // оповещения отключены
            {
                // включаем оповещения, если они выключены
                if (!PushNotificationsManager.isPushNotificationsEnabled())
                {
                    PushNotificationsManager.setPushNotificationsEnabled(true);
                }

                // ask to start all necessary registration processes
                if (!PushNotificationsManager.isPushNotificationsPermissionsSetUp())
                {
                    PushPermissionRoute.askPushPermissions(true, scene, () => setNotificationLabelText());
                }
            }
            setNotificationLabelText();
        }
    }

    /**
     * Вывод состояния нотификаций
     */

    private void setNotificationLabelText()
    {
        // Builds the text from two translated parts, for example "Notifications" + ": " + "ON". It
        // shows ON only when notifications are both enabled and ready.
        bool notificationsEnabled = PushNotificationsManager.isPushNotificationsEnabledAndReady();
        switchNotificationsLabel.text = Translation._("Notifications") + ": ";
        switchNotificationsLabel.text += Translation._(notificationsEnabled ? "ON" : "OFF");
    }

    /**
     * Функция для создания панели с правой стороны
     */
    public void createSettingsPanel()
    {
        // показать или скрыть кнопки соц. сетей
        if (socialLogOut != null && socialLogIn != null)
        {
            if (ApiAuth.Instance.isSocialLoggedIn)
            {
                socialLogOut.gameObject.SetActive(true);
                socialLogIn.gameObject.SetActive(false);
            }
            else
            {
                socialLogIn.gameObject.SetActive(true);
                socialLogOut.gameObject.SetActive(false);
            }
        }
        if (!panelListenersAdded)
        {
            panelListenersAdded = true;
            helpButton.signalOnClick.AddListener(onHelpClick);
            rateButton.signalOnClick.AddListener(onRateClick);
            changeNameButton.signalOnClick.AddListener(onChangeNameClick);
        }

        // вывод состояния нотификаций
        setNotificationLabelText();
    }
}
