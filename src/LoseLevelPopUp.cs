/*
 * Shows the out-of-moves dialog, which offers more moves for coins, a discounted or last-life
 * offer, a rewarded video, or just closing. init lays out the buttons from Params and starts a
 * countdown in the title. The buttons raise signalOnUseMoves or signalOnWatchVideo, or start
 * hiding; signal_emited limits this to one action until restart clears it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class LoseLevelPopUp : PopUp
{
  /// <summary>
  /// noAdditionalMoves hides every buy option and the video button and leaves only a close button;
  /// discount chooses between the discount layout and the last-life layout.
  /// </summary>
  public class Params
  {
    public LevelInfo level;
    public GameStatus game_status;

    public InnerProduct moves_product;
    public Discount discount;
    public bool noAdditionalMoves;
    public bool watchVideo;
  }

  [Header("LoseLevelPopUp config")]

  public GGButton closePopUpButton;

  public CandyButton buttonPlayOnUnlimitedLives;
  public CandyButton buttonPlayOn;
  public CandyButton buttonPlayOnWithDiscount;
  public CandyButton buttonClose;
  public CandyButton buttonWatchVideo;

  public CandyLabel uLivesLabel;

  public Transform transformButtonPlayUnlimitedLives;
  public Transform transformButtonPlay;
  public Transform transformButtonPlayDiscount;
  public Transform transformButtonClose;

  public CandyLabel mainTitle;

  public CandyLabel mainDescription;


  public Transform specialOffer;
  public Transform lastLifeSticker;

  [System.NonSerialized]
  public SignalVoid signalOnUseMoves = new SignalVoid();

  [System.NonSerialized]
  public SignalVoid signalOnWatchVideo = new SignalVoid();

  /// <summary>
  /// Set by the first button action; restart clears it so the same dialog can accept another
  /// action.
  /// </summary>
  private bool signal_emited;

  private Params _params;

  /// <summary>
  /// Shows 15 down to 0, one step per second, so the title switches to the final text after about
  /// 16 seconds.
  /// </summary>
  private IEnumerator changeTime() {
    for (int i = 0; i <= 15; ++i)
    {
      mainTitle.text = (15 - i).ToString();

      yield return new WaitForSeconds(1f);

    }

    mainTitle.text = Translation._("So close!");
  }

  private void init(Params args)
  {
    _params = args;

    bool moveProductHided = _params.noAdditionalMoves;

    StartCoroutine(changeTime());

    if (_params.discount != null)
      specialOffer.gameObject.SetActive(true);
    else
      specialOffer.gameObject.SetActive(false);

    // NEW UNLIMITED LIVES bar:
    if (closePopUpButton != null)
      closePopUpButton.signalOnClick.AddListener(onCloseClick);

    string descriptionstr = string.Empty;

    AimPart aim_left = _params.game_status.getTotalAimLeft();

    int time = aim_left.remaining;

    AimInfo aim_description = aim_left.aimInfo;

    // Example: 12 remaining uses loseTextSome with no number, and 7 remaining uses loseTextCount
    // with count 7.
    if (time > 10)
      descriptionstr = Translation._(aim_description.loseTextSome);
    else
      descriptionstr = Translation._(aim_description.loseTextCount, new Dictionary<string, string> { { "count", time.ToString() } });

    mainDescription.text = descriptionstr;
    // The close button, the unlimited-lives button and the sticker start hidden; the branches
    // below turn on the ones that apply.
    transformButtonClose.gameObject.SetActive(false);
    transformButtonPlayUnlimitedLives.gameObject.SetActive(false);
    lastLifeSticker.gameObject.SetActive(false);

    if (_params.discount != null && !moveProductHided)
    {
      // The last-life offer shows the unlimited-lives button with a fixed 1h label and the
      // sticker; any other discount shows the discount button.
      if (_params.discount.type == AdditionalMovesDiscount.LastLifeDiscount)
      {
        // последний уровень с шансом бесконечных жизней
        transformButtonPlayUnlimitedLives.gameObject.SetActive(true);
        transformButtonPlay.gameObject.SetActive(false);
        transformButtonPlayDiscount.gameObject.SetActive(false);
        buttonPlayOn.setCoinsQuantity(_params.moves_product.coinsPrice);
        string lives = Translation._("{hours}h", new Dictionary<string, string>{ { "hours", "1" } });
        uLivesLabel.text = lives;
        lastLifeSticker.gameObject.SetActive(true);
      }
      else
      {
        transformButtonPlay.gameObject.SetActive(false);

        transformButtonPlayDiscount.gameObject.SetActive(true);
      }
      
    }
    else if (!moveProductHided)
    {
      //normal button PLAY
      transformButtonPlay.gameObject.SetActive(true);
      transformButtonPlayDiscount.gameObject.SetActive(false);
      buttonPlayOn.setCoinsQuantity(_params.moves_product.coinsPrice);
    }
    else
    {
      //close button
      transformButtonPlay.gameObject.SetActive(false);
      transformButtonPlayDiscount.gameObject.SetActive(false);

      transformButtonClose.gameObject.SetActive(true);
    }
      
    // All three play buttons share onPlayOnClick, so the owner receives the same signalOnUseMoves
    // whichever one is visible.
    if (!moveProductHided)
    {
      buttonPlayOn.signalOnClick.AddListener(onPlayOnClick);
      buttonPlayOnWithDiscount.signalOnClick.AddListener(onPlayOnClick);
      buttonPlayOnUnlimitedLives.signalOnClick.AddListener(onPlayOnClick);
    }
    else
      buttonClose.signalOnClick.AddListener(onCloseClick);

    if (!moveProductHided && _params.watchVideo)
    {
      buttonWatchVideo.gameObject.SetActive(true);
      buttonWatchVideo.signalOnClick.AddListener(onWatchVideoClick);
    }
    else {
      buttonWatchVideo.gameObject.SetActive(false);
    }
  }

  private void onCloseClick()
  {
    if(!signal_emited && !hideStarted) {
      signal_emited = true;
      hideInitiated();
    }
  }

  /// <summary>
  /// Unlike closing, this does not hide the dialog; it only raises the signal for the owner.
  /// </summary>
  private void onPlayOnClick()
  {
    if(!signal_emited) {
      signal_emited = true;
      signalOnUseMoves.Invoke();
    }
  }

  private void onWatchVideoClick() {
    if(!signal_emited) {
      signal_emited = true;
      signalOnWatchVideo.Invoke();
    }
  }

  public void restart()
  {
    signal_emited = false;
  }

  public static void createPopUp(GameScene parent, Params args, Callback<LoseLevelPopUp> callback)
  {
    openPopUp<LoseLevelPopUp>(parent, "LoseLevelPopUp", delegate(LoseLevelPopUp popup)
    {
      popup.init(args);
      callback(popup);
    });
  }
}
