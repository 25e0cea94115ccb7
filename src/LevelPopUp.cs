/*
 * Shows the level dialog in one of four layouts, chosen from how the level ended: before play,
 * after a loss, after a win, or after quitting. createPopUp opens the prefab and calls init, which
 * sets the title and background and then hands off to initDesign. initDesign picks the layout,
 * builds the starting booster panel in every case except a win, fills the goal board and wires the
 * one action button for that layout. Play and retry first charge the selected boosters through
 * useSelectedBoosters, and only then raise their signal and hide; next may go through sharing
 * first. _params is set once in init and read by every later step.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelPopUp : PopUp
{
  /// <summary>
  /// Names the layouts held by layoutModes; initDesign maps LevelEndType None, WinLevel, LoseLevel
  /// and Quit onto OpenLevel, WinLevel, LoseLevel and Quit.
  /// </summary>
  public enum Mode
  {
      OpenLevel,
      LoseLevel,
      WinLevel,
      Quit
  }

  public GrowUpEventBar growUpEventBar;

  [Header("LevelPopUp Common config")]
  public Sprite hardLevelBackground;
  public StartingBoosterPanel startingBoosterPanel;

  public Transform transformStartingBooster;
  public Transform tutorialArrow;

  [Header("Mode OpenLevel config")]
  public UI2DSprite openAimIcon;
  public CandyLabel  openAimTitle;
  public CandyLabel  openAimDescription;
  public CandyButton playButton;

  [Header("Mode LoseLevel config")]
  public UI2DSprite loseLevelAimIcon;
  public CandyLabel  loseModeTitle;
  public CandyLabel  loseModeDescription;
  public CandyButton loseRetryButton;

  [Header("Mode WinLevel config")]
  public CandyLabel  winModeTitle;
  public CandyLabel  winModeDescription;
  public CandyButton nextButton;

  [Header("Mode Quit config")]
  public CandyButton quitRetryButton;
  public Transform   transformQuitAimIcon;
  public UI2DSprite  quitLevelAimIcon;
  public CandyLabel  quitModeMainTitle;
  public CandyLabel  quitModeTitle;
  public CandyLabel  quitModeDescription;

  public LevelAimIcon aimIcon;
  public UI2DSprite loseLevelIcon;
  public UI2DSprite quitLevelIcon;
  public Sprite unlimitedLivesIcon;

  [System.NonSerialized]
  public SignalVoid signalPlayClick = new SignalVoid();
  [System.NonSerialized]
  public SignalVoid signalRetryClick = new SignalVoid();
  [System.NonSerialized]
  public SignalVoid signalNextClick = new SignalVoid();
  [System.Serializable]
  public class Layout : MultipleLayouts<Mode>
  {
  }

  public Layout layoutModes;

  /// <summary>
  /// Input for init; a mode of None means the dialog opens before play, and score is shown only in
  /// the win layout.
  /// </summary>
  public class Params
  {
    public LevelInfo level;
    public LevelEndType mode;
    public int score;
    /// <summary>
    /// initDesign sets this to true while the player's next level is at most 5, so false here does
    /// not keep the arrow hidden for early players.
    /// </summary>
    public bool showTutorialArrow = false;
    public bool tutorialMode = false;
  }

  private Params _params;

  /// <summary>
  /// Boosters charged for the coming attempt, replaced by the list useSelectedBoosters passes back;
  /// it is an empty list after a win or when no level can start.
  /// </summary>
  private List<Booster> selected_boosters = new List<Booster>();

  public List<Booster> selectedBoosters
  {
    get { return selected_boosters; }
  }

  /// <summary>
  /// Each flag makes a click act once: share_done for next, and _callback_called for play and
  /// retry; a set _block_pop_up also blocks play and retry.
  /// </summary>
  private bool share_done;
  private bool _block_pop_up;
  private bool _callback_called;

  private delegate void CallbackUsedBoosters(List<Booster> boosters);

  private void init(Params args)
  {
    _params = args;

    showEventBar();

    if (_params.tutorialMode)
      popUpHolder.forceFadeIn = true;

    int lvl = _params.level.levelId;

    bool isHardLevel = LevelManager.Instance.isHardLevel(lvl);

    // Hard levels get their own title text and, when a sprite is assigned, a different holder
    // background; other levels keep the default background.
    if (isHardLevel)
    {
      title = Translation._("Hard Level {level_number}", new Dictionary<string, string>() { { "level_number", lvl.ToString() } });

      if (hardLevelBackground != null)
        popUpHolder.setBackground(hardLevelBackground);
    }
    else
    {
      title = Translation._("Level {level_number}", new Dictionary<string, string>() { { "level_number", lvl.ToString() } });
    }

    // Has to run after _params is stored, because every layout decision in initDesign reads it.
    initDesign();
  }

  private void initDesign()
  {
    // Any other LevelEndType leaves layoutModes.layout as it was.
    if (_params.mode == LevelEndType.None)
      layoutModes.layout = Mode.OpenLevel;
    else if (_params.mode == LevelEndType.WinLevel)
      layoutModes.layout = Mode.WinLevel;
    else if (_params.mode == LevelEndType.LoseLevel)
      layoutModes.layout = Mode.LoseLevel;
    else if (_params.mode == LevelEndType.Quit)
      layoutModes.layout = Mode.Quit;

    if (_params.mode == LevelEndType.WinLevel)
      transformStartingBooster.gameObject.SetActive(false);

    // Boosters are offered before play, after a loss and after a quit, since each of these can
    // lead to a new attempt; a win moves on to the next level, so the panel is hidden.
    if (_params.mode == LevelEndType.None || _params.mode == LevelEndType.LoseLevel || _params.mode == LevelEndType.Quit)
      initStartBoosters();
    else
      transformStartingBooster.gameObject.SetActive(false);

    // Stores default_goal, which later booster toggles fall back to, so it must run before the
    // player can press any booster.
    initGoalBoardDesign();

    // Only the button of the chosen layout gets a listener, so the buttons of the other layouts do
    // nothing.
    if (_params.mode == LevelEndType.None)
    {
      playButton.signalOnClick.AddListener(onPlayClick);
    }
    else if (_params.mode == LevelEndType.LoseLevel)
    {
      loseRetryButton.signalOnClick.AddListener(onRetryClick);
    }
    else if (_params.mode == LevelEndType.Quit)
    {
      quitRetryButton.signalOnClick.AddListener(onRetryClick);
    }
    else if (_params.mode == LevelEndType.WinLevel)
    {
      nextButton.signalOnClick.AddListener(onNextClick);
    }

    // FIRST_SESSION_FUNNEL
    int maxLevel = 5;
    // Example: with playerNextLevel 3 the arrow is shown whatever Params said; with 6 the value
    // passed in decides.
    if (LevelManager.Instance.playerNextLevel <= maxLevel)
      _params.showTutorialArrow = true;

    if (_params.showTutorialArrow)
      tutorialArrow.gameObject.SetActive(true);
    else
      tutorialArrow.gameObject.SetActive(false);

    // NEW UNLIMITED LIVES bar:
    if (LifeManager.Instance.isUnlimitedLives())
    {
      // Under unlimited lives, the loss and quit layouts swap their icon for unlimitedLivesIcon;
      // the open and win layouts keep theirs.
      if (_params.mode == LevelEndType.LoseLevel)
        loseLevelIcon.sprite2D = unlimitedLivesIcon;
      else if (_params.mode == LevelEndType.Quit)
        quitLevelIcon.sprite2D = unlimitedLivesIcon;
    }

    logPopUpOpenEvent();
  }

  #region Level Description

  /// <summary>
  /// A null title or description means the default_goal text should be used, which is how a fresh
  /// DescriptionInfo brings back the level goal.
  /// </summary>
  private class DescriptionInfo
  {
    public string title;
    public string description;
  }

  private DescriptionInfo default_goal;

  /// <summary>
  /// Stores the default texts for the current mode, then shows them by passing an all-null
  /// DescriptionInfo together with the level's goal icon.
  /// </summary>
  private void initGoalBoardDesign()
  {
    default_goal = getGoalDescription();

    setGoalDescription(new DescriptionInfo(), LevelAimIcon.getIcon(_params.level.tasks));
  }

  /// <summary>
  /// The bar's widget starts fully transparent. It fades in over 0.5 seconds only while a grow-up
  /// event runs and the dialog opens before play, and it hides again when the dialog closes; in
  /// every other case its object is switched off. This runs in init before initDesign and reads
  /// _params.mode.
  /// </summary>
  void showEventBar()
  {
    UIWidget widget = growUpEventBar.gameObject.GetComponent<UIWidget>();

    widget.alpha = 0f;

    if (GrowUpEventManager.Instance.isGrowUpEventNow() && _params.mode == LevelEndType.None)
    {
      growUpEventBar.init(LevelManager.Instance.playerNextLevel);
      growUpEventBar.show(0.5f);

      signalOnClose.AddListener(() => growUpEventBar.hide());
    }
    else
      growUpEventBar.gameObject.SetActive(false);
  }

  private string getNormalizedNumber(int number)
  {
    return LevelManager.formatScore(number);
  }

  /// <summary>
  /// Titles and descriptions start as empty strings, not null, so setGoalDescription never replaces
  /// them. Example: a loss gives an empty title and the translated retry message, and a win gives
  /// an empty title and the score formatted by LevelManager.formatScore.
  /// </summary>
  private DescriptionInfo getGoalDescription()
  {
    string title = string.Empty;
    string description = string.Empty;

    LevelEndType mode = _params.mode;
    if (mode == LevelEndType.None)
    {
      title = Translation._("Goal");
      AimPart task = _params.level.tasks.getGeneralAimInfo();
      description = Translation._(task.aimInfo.description);
    }
    else if (mode == LevelEndType.LoseLevel)
      description = Translation._("You will get it next time!");
    else if (mode == LevelEndType.WinLevel)
      description = getNormalizedNumber(_params.score);
    else if (mode == LevelEndType.Quit)
      description = Translation._("You pressed the quit button");

    return new DescriptionInfo { title = title, description = description };
  }

  /// <summary>
  /// Fills only the null fields from default_goal, so booster texts pass through unchanged and an
  /// empty DescriptionInfo turns into the default texts.
  /// </summary>
  private void setGoalDescription(DescriptionInfo description, Sprite sp)
  {
    if (description.title == null)
      description.title = default_goal.title;

    if (description.description == null)
      description.description = default_goal.description;

    updateGoalDescription(description, sp);
  }

  private void updateGoalDescription(DescriptionInfo description, Sprite sp)
  {
    setGoalIcon(sp);

    if (_params.mode == LevelEndType.None)
    {
      openAimTitle.text = description.title;
      openAimDescription.text = description.description;
    }
    else if (_params.mode == LevelEndType.LoseLevel)
    {
      loseModeTitle.text = description.title;
      loseModeDescription.text = description.description;
    }
    else if (_params.mode == LevelEndType.Quit)
    {
      // In quit mode the default text is one message, so it goes into the main title and the aim
      // icon is hidden. Any other text, such as a booster description, uses the title and
      // description labels with the icon shown. The test compares string contents.
      if (description.description == default_goal.description)
      {
        quitModeMainTitle.text = default_goal.description;
        quitModeTitle.text = string.Empty;
        quitModeDescription.text = string.Empty;
        transformQuitAimIcon.gameObject.SetActive(false);
      }
      else
      {
        quitModeTitle.text = description.title;
        quitModeDescription.text = description.description;
        quitModeMainTitle.text = string.Empty;
        transformQuitAimIcon.gameObject.SetActive(true);
      }
    }
    else if (_params.mode == LevelEndType.WinLevel)
    {
      // The win layout shows only the description, which here is the formatted score.
      winModeDescription.text = description.description;
    }
  }

  /// <summary>
  /// Sets the same icon in all three layouts, whichever of them is visible.
  /// </summary>
  private void setGoalIcon(Sprite sp)
  {
    openAimIcon.sprite2D = sp;
    loseLevelAimIcon.sprite2D = sp;
    quitLevelAimIcon.sprite2D = sp;
  }
  #endregion

  #region Starting Boosters

  /// <summary>
  /// The panel raises buy, activate and deactivate with the booster id as an int, which each
  /// handler casts back to Booster.
  /// </summary>
  private void initStartBoosters()
  {
    List<Booster> boosters = BoosterManager.Instance.getStartingBoosters();

    startingBoosterPanel.createStartingBoosterPanel(boosters);
    startingBoosterPanel.signalBuyBooster.AddListener(onBuyBooster);
    startingBoosterPanel.signalBoosterActivated.AddListener(onBoosterActivated);
    startingBoosterPanel.signalBoosterDeactivated.AddListener(onBoosterDeactivated);
  }

  #endregion

  #region Define Action



  /// <summary>
  /// Ignored while blocked, after a play or retry has already gone through, or once hiding has
  /// begun. The retry signal fires inside the booster callback, so it waits until the boosters are
  /// charged; if charging fails, the callback never runs and the dialog stays open.
  /// </summary>
  void onRetryClick()
  {
    if (_block_pop_up || _callback_called || hideStarted)
      return;

    useSelectedBoosters(delegate(List<Booster> boosters)
    {
      selected_boosters = boosters;

      if (_callback_called == false)
      {
        _callback_called = true;
        signalRetryClick.Invoke();
        hide();
      }
    });
  }

  private void shareWin(CallbackSuccess callback)
  {
    ShareManager.Instance.shareWinLevel(_params.level, callback);
  }

  private void afterShare()
  {
    signalNextClick.Invoke();
  }

  /// <summary>
  /// share_done makes this run once. Example: levelId 10 raises signalNextClick at once, while
  /// levelId 11 starts ShareRoute on the parent scene with shareWin and afterShare as its
  /// callbacks. In both cases the dialog starts hiding right away.
  /// </summary>
  void onNextClick()
  {
    if (share_done || hideStarted)
      return;

    share_done = true;

    if (_params.level.levelId < 11)
    {
      // для первых ур-ней не отображаем окно шаринга
      afterShare();
    }
    else
    {
      // NETWORK ISSUE: при отсутствии сети могут "залипать" попапы, поэтому запускаем шаринг не в попапе последнего уровня
      ShareRoute.startShare(parentScene, shareWin, afterShare);
    }

    hide();
  }

  private void hideLoading()
  {
    if (parentScene != null && parentScene.loading != null)
      parentScene.loading.hide();
  }

  /// <summary>
  /// After a win no boosters are charged and the callback gets an empty list. An empty selection
  /// clears the active boosters and calls back at once, then the method carries on, so the callback
  /// may run a second time; the _callback_called checks in the callers let only the first call act.
  /// If no level can start, the callback gets an empty list with nothing charged. Otherwise the
  /// boosters are charged together: on success they become active and are passed on, and on failure
  /// the panel is unchecked and the callback is not called.
  /// </summary>
  private void useSelectedBoosters(CallbackUsedBoosters callback)
  {
    if (_params.mode != LevelEndType.WinLevel)
    {
      List<Booster> boosters_in_panel = startingBoosterPanel.getSelectedBoosters();

      if (boosters_in_panel.Count == 0)
      {
        BoosterManager.Instance.setActiveBoosters(new List<Booster>());
        callback.Invoke(boosters_in_panel);
      }

      if (LifeManager.Instance.canStartLevel() == false)
      {
        callback(new List<Booster>());
        return;
      }

      bool isSuccess = BoosterManager.Instance.useMultipleBoosters(boosters_in_panel);

      if (isSuccess)
      {
        BoosterManager.Instance.setActiveBoosters(boosters_in_panel);
        callback(boosters_in_panel);
      }
      else
        uncheckAllBoosters();
    }
    else
      callback(new List<Booster>());
  }

  /// <summary>
  /// Same guards and flow as onRetryClick, but the play funnel step is logged first, before it is
  /// known whether the boosters can be charged.
  /// </summary>
  void onPlayClick()
  {
    if (_block_pop_up || _callback_called || hideStarted)
      return;

    logPopUpPlayLevelEvent();

    useSelectedBoosters(delegate(List<Booster> boosters)
    {
      selected_boosters = boosters;

      if (_callback_called == false)
      {
        _callback_called = true;
        signalPlayClick.Invoke();
        hide();
      }
    });
  }

  /// <summary>
  /// Shows the activated booster's title and description, with its icon taken from the panel
  /// button, in place of the level goal.
  /// </summary>
  void onBoosterActivated(int booster_id)
  {
    Booster booster_item = (Booster)booster_id;
    BoosterInfo booster =  BoosterManager.Instance.getBoosterDescription(booster_item);

    DescriptionInfo info = new DescriptionInfo();
    info.title = booster.title;
    info.description = booster.description;

    BoosterButton button = startingBoosterPanel.getBoosterButton(booster_item);

    setGoalDescription(info, button.getIcon());
  }

  /// <summary>
  /// Opens the buy route with this dialog as the referer; after a successful purchase the panel's
  /// own click handling runs for that booster.
  /// </summary>
  void onBuyBooster(int booster_id)
  {
    Booster booster_item = (Booster)booster_id;

    BuyBoosterRoute.Params p = new BuyBoosterRoute.Params(RefererCategory.StartLevelPopUp);

    parentScene.buyBoosterRoute.startBuyBoosterRoute(booster_item, p, delegate (bool success)
      {
          if (success)
            startingBoosterPanel.onBoosterClick(booster_item);
      });
  }

  /// <summary>
  /// Any deactivation restores the level goal texts and icon, whatever the id.
  /// </summary>
  void onBoosterDeactivated(int id)
  {
    setGoalDescription(new DescriptionInfo(), LevelAimIcon.getIcon(_params.level.tasks));
  }
  #endregion

  #region Extra

  /// <summary>
  /// In quit mode the selection is left as it is after a failed charge.
  /// </summary>
  private void uncheckAllBoosters()
  {
    if (_params.mode != LevelEndType.Quit)
      startingBoosterPanel.uncheckAll();
  }

  #endregion

  #region Firebase:Analytics = logCustomEvents()

  /// <summary>
  /// Logs only in the before-play layout, and only for levels 2, 4 and 5.
  /// </summary>
  private void logPopUpOpenEvent()
  {
    LevelInfo level = _params.level;

    if (_params.mode == LevelEndType.None)
    {
      if (level.levelId == 2)
      {
        FirstSession.logFirstSessionStep(FirstSessionEvent.Task1_PopUpOpened_UnknownSkip);
        FirstSession.logFirstSessionStep(FirstSessionEvent.Task1_Start_UnknownSkip);
        FirstSession.logFirstSessionStep(FirstSessionEvent.Level2_OpenTutorial_UnkownSkip);
        FirstSession.logFirstSessionStep(FirstSessionEvent.Level2_PopUp_Opened);
      }
      else if (level.levelId == 4)
      {
        FirstSession.logFirstSessionStep(FirstSessionEvent.Level4_PopUp_Opened);
      }
      else if (level.levelId == 5)
      {
        FirstSession.logFirstSessionStep(FirstSessionEvent.Task3_Start_SkipToLevel5);
        FirstSession.logFirstSessionStep(FirstSessionEvent.Task3_DecoreChoosen_SkipToLevel5);
        FirstSession.logFirstSessionStep(FirstSessionEvent.Task3_Nickname_SkipToLevel5);
        FirstSession.logFirstSessionStep(FirstSessionEvent.Level5_PopUp_Opened);
      }
    }
  }

  /// <summary>
  /// Runs on every play press that gets past the guards in onPlayClick; levels not listed here log
  /// nothing.
  /// </summary>
  private void logPopUpPlayLevelEvent()
  {
    LevelInfo level = _params.level;
    if (level.levelId == 2)
      FirstSession.logFirstSessionStep(FirstSessionEvent.Level2_PopUp_PlayPressed);

    else if (level.levelId == 3)
      FirstSession.logFirstSessionStep(FirstSessionEvent.Level3_PressPlayInPopUp);

    else if (level.levelId == 4)
      FirstSession.logFirstSessionStep(FirstSessionEvent.Level4_PopUp_PlayPressed);

    else if (level.levelId == 6)
    {
      FirstSession.logFirstSessionStep(FirstSessionEvent.Task4_Start_SkipToLevel6);
      FirstSession.logFirstSessionStep(FirstSessionEvent.Level6_PopUp_PlayPressed);
    }
    else if (level.levelId == 7)
      FirstSession.logFirstSessionStep(FirstSessionEvent.Level7_PopUp_PlayPressed);

    else if (level.levelId == 8)
      FirstSession.logFirstSessionStep(FirstSessionEvent.Task5_Start_SkipToLevel8);

    else if (level.levelId == 9)
      FirstSession.logFirstSessionStep(FirstSessionEvent.Task6_Start_SkipToLevel9);

    else if (level.levelId == 10)
      FirstSession.logFirstSessionStep(FirstSessionEvent.Task7_Start_SkipToLevel10);

    else if (level.levelId == 11)
      FirstSession.logFirstSessionStep(FirstSessionEvent.Task8_Start_SkipToLevel11);

    else if (level.levelId == 12)
      FirstSession.logFirstSessionStep(FirstSessionEvent.Task9_Start_SkipToLevel12);

    else if (level.levelId == 14)
      FirstSession.logFirstSessionStep(FirstSessionEvent.Task10_Start_SkipToLevel14);
  }

  #endregion

  #region Open PopUp

  /// <summary>
  /// init runs inside the open callback and before the caller's callback, so the caller receives a
  /// popup that is already laid out.
  /// </summary>
  public static void createPopUp(GameScene parent, Params args, Callback<LevelPopUp> callback)
  {
    openPopUp<LevelPopUp>(parent, "LevelPopUp", delegate(LevelPopUp popup)     //@pop-up LevelPopUp
    {
      popup.init(args);
      callback(popup);
    });
  }

  #endregion

}
