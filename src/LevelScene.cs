/*
 * Runs one match-3 level as a scene. The static openers load the level's resources and open the
 * scene, and init then builds the board core, wires its win, lose, swipe and bonus signals plus
 * the booster and animation signals, and starts the game. After getBeforeStartLoadingTask, the aim
 * popup (or nothing) leads to onAimGone, which enables touch and tutorials. A loss offers extra
 * moves bought or earned by video; a win plays the piggy and bonus score sequence, which the
 * player can skip. The exitStarted and hide_started flags make the end-level scene open at most
 * once.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using Sources.Economics.PiggyEvent;

public class LevelScene : GameScene
{
	public UI2DSprite spriteBackground;
	public BasicAnimation _animation;
	public MouseInput user_input;
	public SettingsPanel settings_panel;
	public ScorePanel panel;

	public UIPanel scoreZone;
    public UIPanel settingsZone;

    public AudioClip Sound_LevelLose;
    public AudioClip Sound_LevelStart;
    public AudioClip Sound_LevelWin;
    public AudioClip Sound_BackgroundLevel;

	[HeaderAttribute( "Tutorial" )]
	public GameObject tutorialBoosterUsage;
	public GameObject levelTutorialTableMove;
	public GameObject levelTutorialCircle;

	/// <summary>
	/// Arguments for one level run. level is read throughout, so it must be set. startingBoosters
	/// goes to the core, and if it contains Start_Moves5 a moves label is also added. A non-null
	/// customInput replaces the scene's mouse input, and noTaskPopUp skips the opening aim popup.
	/// </summary>
	public class Params
	{
		public List<Booster> startingBoosters = new List<Booster>();
		public UserInput customInput;
        public bool noTaskPopUp;
		public LevelInfo level;
	}

	public UIPanel skipPanel;

	public GGButton tapToSkipButton;

	Params _params;


	public ShuffleMatch3Core manager;

	/// <summary>
	/// Count of extra-moves popups: onLose adds one before each popup, a successful video subtracts
	/// one, and getBuyMovesProduct picks the price tier from it.
	/// </summary>
	int additional_moves_id = 0;


	#region out signals
	[System.NonSerialized]
	public SignalBooster signalBoosterUsed = new SignalBooster();
	#endregion


	/// <summary>
	/// Set by addBonusScore; only onSkipClick checks it, so skipping does not add the bonus a
	/// second time.
	/// </summary>
	bool isBonusScoreAdded;

	/// <summary>
	/// Set once openEndLevel starts; it also refuses move purchases and videos from then on.
	/// </summary>
	bool hide_started = false;
	Discount discount_additional_moves;
	LoseLevelPopUp lose_level_pop_up;
	TableTutorial_BoosterUsage booster_tutorial;

	/// <summary>
	/// Set after a rewarded video succeeds, so the video is offered at most once per level and
	/// later purchases are tagged after-video.
	/// </summary>
	bool _video_shown = false;

	/// <summary>
	/// Called from the scene-open callback right after the scene exists. _params must be set before
	/// the helpers read it, and initTable must run before initScorePanel because the score panel
	/// reads the manager that initTable creates.
	/// </summary>
	void init( Params args )
	{
		_params = args;
		discount_additional_moves = DiscountManager.getAdditionalMovesDiscountForLevel();

		LevelManager.Instance.commitLastHighScore( _params.level.levelId );

		initBackground();
		initSettingsPanel();
		initTable();
		initScorePanel();

		manager.startGame();

		PiggyEventManager.Instance.onLevelStart();
		AnalyticsManager.Instance.logOpenLevel( _params.level );
	}

	void initSettingsPanel()
	{
        settings_panel.signalLeaveLevelClick.AddListener( pressedQuitButton );
	}

	void initScorePanel()
	{
        panel.init( manager.game_status, manager.level_info );
        
        _animation.signalAnimationStarted.AddListener(blockUI);
		_animation.signalAnimationFinished.AddListener(unblockUI);
		_animation.signalAnimationFinished.AddListener(startOrStopPulseBooster);

		BoosterManager.Instance.signalBoosterUsed.AddListener(boosterWasUsed);
		BoosterManager.Instance.signalBoosterSelected.AddListener(stopOrPausePulseBooster);
		_animation.signalAnimationStarted.AddListener(hideBoosterTutorial);

		_animation.signalAnimationFinished.AddListener(panel.aims.synchonizeAimScores);

		if (_params.startingBoosters.Contains(Booster.Start_Moves5))
		{
			panel.addAdditionalMovesLabel();
        }
    }

    /// <summary>
    /// Step counters for booster pulsing. These nullable ints stay null until first assigned,
    /// because adding one to a null int? yields null. A booster use sets stepsAfterLastBoosterUsage
    /// to -1 and moves its old value into the previous counter. Each finished animation adds one to
    /// both, and either one reaching 1 can start a pulse.
    /// </summary>
    Booster lastUsedBooster;
    int? previousStepsAfterLastBoosterUsage;
    int? stepsAfterLastBoosterUsage;
    int? stepsWithBoosterOn;

	void boosterWasUsed(Booster booster)
	{
		lastUsedBooster = booster;
		previousStepsAfterLastBoosterUsage = stepsAfterLastBoosterUsage;
		stepsAfterLastBoosterUsage = -1;
    }

	Booster pulsingBooster;
	AnimationPulseBigSmall pulsingBoosterScript;

	/// <summary>
	/// Selecting the booster that is pulsing only pauses its animation; selecting any other booster
	/// removes the pulse entirely.
	/// </summary>
	void stopOrPausePulseBooster(Booster selectedBooster)
	{
		if (selectedBooster != pulsingBooster)
		{
			stopBoosterPulsing();
		}
		else
		{
			pauseBoosterPulsing();
		}
	}

	/// <summary>
	/// Runs on every finished board animation. It advances the step counters and resumes a paused
	/// pulse, then either looks for a booster to start pulsing or checks whether the current pulse
	/// should end.
	/// </summary>
	void startOrStopPulseBooster()
	{
		incrementSteps();
		resumeBoosterPulsing();

		if (pulsingBoosterScript == null)
		{
			checkBoosterOnConditions();
		}
		else
		{
			checkBoosterOffConditions();
		}
	}

	void incrementSteps()
	{
		stepsAfterLastBoosterUsage = stepsAfterLastBoosterUsage + 1;
		previousStepsAfterLastBoosterUsage = previousStepsAfterLastBoosterUsage + 1;
		stepsWithBoosterOn = stepsWithBoosterOn + 1;
	}

	/// <summary>
	/// A pulse can start in two ways. Near the end of a game it picks a random owned booster;
	/// otherwise it re-highlights the last used booster. A pulse is an added AnimationPulseBigSmall
	/// component on the button, and stepsWithBoosterOn restarts at 0.
	/// </summary>
	void checkBoosterOnConditions()
	{
		BoosterButton button = null;

        if (shouldPulseDuringGame())
		{
			BoosterPanel.Pair pair = getRandomAvailableBoosterFromBoostersPanel();
			if (pair != null)
			{
                pulsingBooster = pair.id;
				button = pair.button;
            }
		}
		else if (previousStepsAfterLastBoosterUsage == 1 || stepsAfterLastBoosterUsage == 1)
		{
			// Example: a booster use sets the counter to -1, and the next two finished animations
			// make it 0 and then 1, which selects that booster here.
			pulsingBooster = lastUsedBooster;
			button = panel.boosterPanel.getBoosterButton(pulsingBooster);
        }
        
		if (button != null)
		{
			pulsingBoosterScript = button.gameObject.AddComponent<AnimationPulseBigSmall>();
			stepsWithBoosterOn = 0;
		}
	}

	/// <summary>
	/// stepsWithBoosterOn is 0 when a pulse starts, so the next finished animation makes it 1 and
	/// the pulse stops. It keeps pulsing while a just-used booster's counter is still below 1.
	/// </summary>
	void checkBoosterOffConditions()
	{
        bool changesEverySecondStep = stepsWithBoosterOn != null
            && stepsWithBoosterOn >= 1
            && (stepsAfterLastBoosterUsage == null || stepsAfterLastBoosterUsage >= 1);

        bool shouldShutPulsingOff = changesEverySecondStep;

		if (shouldShutPulsingOff)
		{
			stopBoosterPulsing();
		}
	}

	bool shouldPulseDuringGame()
	{
		// True only when the player's next level is 31 or higher and exactly two moves remain; at
		// 3 or 1 moves this path is not taken.
		bool levelFrom32 = LevelManager.Instance.playerNextLevel >= 31;
        bool only2MovesRemaining = manager.game_status.moves == 2;

        return levelFrom32 && only2MovesRemaining;
	}

	BoosterPanel.Pair getRandomAvailableBoosterFromBoostersPanel()
	{
		List<BoosterPanel.Pair> boosters = panel.boosterPanel.getBoosters();
		if (boosters == null || boosters.Count == 0)
		{
			Debug.LogError("Wrong boosters.");
			return null;
		}

		// Drops boosters the player owns none of, editing the list that getBoosters returned. If
		// nothing remains, there is nothing to pulse and null is returned.
		boosters.RemoveAll(pair => BoosterManager.Instance.getBoosterQuantity(pair.id) <= 0);

		if (boosters.Count == 0)
		{
			return null;
		}

		// Shuffling and then taking the first entry gives a random pick among the owned boosters.
		URandom.shuffleArray(boosters);

		return boosters[0];
	}

	/// <summary>
	/// Stopping destroys the component and clears the field, so the next finished animation goes
	/// back to the start checks. Pause and resume keep the component attached.
	/// </summary>
	void stopBoosterPulsing()
	{
		if (pulsingBoosterScript == null)
		{
			return;
        }

		pulsingBoosterScript.stopPulsing();
		Destroy(pulsingBoosterScript);
		pulsingBoosterScript = null;
	}

	void pauseBoosterPulsing()
	{
		if (pulsingBoosterScript != null)
		{
			pulsingBoosterScript.stopPulsing();
        }
    }

    #region skipping level
    /// <summary>
    /// Shown when a win's aim popup closes, at the top depth so it sits above the level; its button
    /// jumps straight to the final score.
    /// </summary>
    void showSkipPanel()
    {
        skipPanel.gameObject.SetActive(true);
        skipPanel.depth = TopDepth;

        tapToSkipButton.signalOnClick.AddListener(onSkipClick);
    }

    /// <summary>
    /// Shortcut through the win sequence. It adds the bonus unless that has already happened and
    /// sets the score from the core's calculated detonation score. It then removes all remaining
    /// moves, fades the board and raises signalBonusScoreAdded, which reaches onWinBonusScoreAdded
    /// to save the score and leave.
    /// </summary>
    void onSkipClick()
    {
        Debug.Log("[LevelSkip] Tap Here to skip click");

        if (!isBonusScoreAdded)
        {
            addBonusScore();
        }

        int detonations = manager.calculateDetonation.calculatedScore;

        manager.game_status.setScoreToCalculatedScore(detonations);

        int moves = manager.game_status.moves;

        manager.game_status.subtractMoves(moves);
        _animation.fadeInAndDestroyBasicAnimation(delegate {
            manager.signalBonusScoreAdded.Invoke();
        });

        skipPanel.gameObject.SetActive(false);
        piggyBankPanel.gameObject.SetActive(false);
    }
    #endregion

	public void resumeBoosterPulsing()
	{
		if (pulsingBoosterScript != null)
		{
			pulsingBoosterScript.resumePulsing();
        }
    }

	/// <summary>
	/// Runs when the opening aim popup closes, or immediately when noTaskPopUp is set; touch input
	/// is tracked only from here on.
	/// </summary>
	void onAimGone()
	{
		initTutorials();
		user_input.startTrackingTouch();
	}

	/// <summary>
	/// Selection listeners are added on enable and removed on disable. The booster listeners added
	/// in initScorePanel are also removed there, and the core and input are destroyed along with
	/// the scene.
	/// </summary>
	void OnEnable()
	{
		BoosterManager.Instance.signalBoosterSelected.AddListener(onBoosterUsed);
		BoosterManager.Instance.signalInitiateBoosterBuyPopUp.AddListener(onOpenBuyBoosterPopUp);
	}

	void OnDisable()
	{
		BoosterManager.Instance.signalBoosterSelected.RemoveListener(onBoosterUsed);
		BoosterManager.Instance.signalInitiateBoosterBuyPopUp.RemoveListener(onOpenBuyBoosterPopUp);
		BoosterManager.Instance.signalBoosterUsed.RemoveListener(boosterWasUsed);
		BoosterManager.Instance.signalBoosterSelected.RemoveListener(stopOrPausePulseBooster);

		manager.destroy();
		user_input.destroy();
	}

	#region Initialize
	/// <summary>
	/// Builds the core from the level and starting boosters and hands it the animation object sized
	/// to the table wrap widget. The input source is the custom input from Params if one is given,
	/// otherwise the scene's mouse input.
	/// </summary>
	void initTable()
	{
		manager = ShuffleMatch3Core.createGame(_params.level, _params.startingBoosters);
		_animation.algorithm = manager.algorithm;
		_animation.debug_info_levelId = _params.level.levelId;
		UIWidget wrap = _animation.tableWrap;
		_animation.setContentSize(new Size(wrap.width, wrap.height));

		manager.gameRunner.setAnimation(_animation);

		if (_params.customInput != null)
			manager.algorithm.setUserInput(_params.customInput);
		else
			manager.algorithm.setUserInput(user_input);

		manager.signalWin.AddListener(onWin);
		manager.signalLose.AddListener(onLoseVoid);
		manager.signalSwipe.AddListener(onSwipe);
		manager.signalLoseNoMoves.AddListener(onLoseNoMoves);
		manager.signalBonusScoreAdded.AddListener(onWinBonusScoreAdded);
	}
	#endregion

	#region Events
	/// <summary>
	/// The close listener is attached inside the popup's creation callback, so onClose runs when
	/// that popup closes.
	/// </summary>
	void showAimLevelPopUp( LevelEndType type, CallbackVoid onClose )
	{
		AimLevelPopUp.createPopUp( this, new AimLevelPopUp.Params(_params.level, type), delegate( AimLevelPopUp popup )
		{
			popup.signalOnClose.AddListener(delegate() {
				onClose();
			});
		});
	}

	/// <summary>
	/// Ignored while the scene is inactive. Closing the win popup leads to onLevelWin, which starts
	/// the piggy and bonus sequence.
	/// </summary>
	void onWin()
	{
		if (isActive)
		{
			blockUI();
			showAimLevelPopUp( LevelEndType.WinLevel, onLevelWin );
			SoundManager.playEffect( Sound_LevelWin );

			logAimFinishStatistics();
		}
	}

	/// <summary>
	/// Quit flow: touch tracking stops, and closing the quit popup goes to openQuitEndLevel.
	/// </summary>
	void pressedQuitButton()
	{
        settings_panel.hideSettingsPanel();
		blockUI();
		SoundManager.playEffect(Sound_LevelLose);
		if (manager != null)
			user_input.stopTrackingTouch();
		showAimLevelPopUp( LevelEndType.Quit, openQuitEndLevel );        
    }    

	public void hideBoosterTutorial()
	{
		if (booster_tutorial != null)
		{
			booster_tutorial.hide();
			booster_tutorial = null;
		}
	}

	/// <summary>
	/// No tutorial is shown when no_booster_tutorial is set, for starting boosters, or for Shuffle.
	/// The reference is kept so hideBoosterTutorial can close it when the next animation starts.
	/// </summary>
	void showBoosterTutorial(Booster booster_id)
	{
		if (no_booster_tutorial)
			return;

		if (BoosterManager.Instance.isStartingBooster(booster_id))
			return;

		if (booster_id == Booster.Shuffle)
			return;

		booster_tutorial = TableTutorial_BoosterUsage.showUsageTutorial(this, booster_id);
	}

	/// <summary>
	/// A level tutorial runs only for levels listed in Tutorials and only when this level is the
	/// player's next level, so replaying a passed level shows none. The runner decides whether it
	/// is time.
	/// </summary>
	void initTutorials()
	{
		int level_id = _params.level.levelId;
		if (Tutorials.ContainsKey(level_id))
		{
			if (LevelManager.Instance.playerNextLevel != level_id)
				return;

			LevelTutorialRunner tutorial_runner = Tutorials[level_id];
			if (tutorial_runner.isTimeForTutorial(this))
				tutorial_runner.startTutorial(this);
		}
	}

	/// <summary>
	/// Bound to animation start and used by the end popups. Blocking also pauses the booster pulse,
	/// which startOrStopPulseBooster resumes after the animation.
	/// </summary>
	public void blockUI()
	{
        settings_panel.blockPanel();
		panel.disableBoosters();
		pauseBoosterPulsing();
	}

	public void unblockUI()
	{
        settings_panel.unBlockPanel();
		panel.enableBoosters();
	}
	#endregion

	#region when you lose
	void onLoseVoid()
	{
		onLose();
	}

	/// <summary>
	/// Price tier from the lose count. On the first popup the discounted product is used if a
	/// discount exists, otherwise AdditionalMoves. A count of 2 gives AdditionalMoves2, 3 gives
	/// AdditionalMoves3, and 4 or more gives AdditionalMoves4.
	/// </summary>
	InnerProduct getBuyMovesProduct() {
		if (discount_additional_moves != null && additional_moves_id == 1) {
			return discount_additional_moves.product;
		}

		InnerProduct product = ProductId.AdditionalMoves;
		if (additional_moves_id == 2) {
			product = ProductId.AdditionalMoves2;
		} else if (additional_moves_id == 3) {
			product = ProductId.AdditionalMoves3;
		} else if (additional_moves_id >= 4) {
			product = ProductId.AdditionalMoves4;
		}

		return product;
	}

	/// <summary>
	/// Each loss while the scene is active shows the extra-moves popup. Example: the first loss
	/// makes the count 1, which offers the discount and, if no video was watched yet and one is
	/// available, a video. A second loss makes it 2, with neither offered.
	/// </summary>
	void onLose( bool noAdditionalMoves = false )
	{
		if( isActive )
		{
			blockUI();
			SoundManager.playEffect(Sound_LevelLose);

			LoseLevelPopUp.Params diParams = new LoseLevelPopUp.Params();

			additional_moves_id++;

			if( additional_moves_id == 1 )
			{
				diParams.discount = discount_additional_moves;

				if( !_video_shown && PaymentsManager.Instance.isRewardedVideoAvailableForPlayerToGetSteps() )
					diParams.watchVideo = true;
			}

			diParams.moves_product = getBuyMovesProduct();
			diParams.level = _params.level;
			diParams.game_status = manager.game_status;
			diParams.noAdditionalMoves = noAdditionalMoves;

			AnalyticsManager.Instance.logNoMoreMoves(_params.level.levelId, additional_moves_id);

            LoseLevelPopUp.createPopUp( this, diParams, delegate( LoseLevelPopUp popup )
			{
				lose_level_pop_up = popup;

                popup.signalOnClose.AddListener( onCloseExtraMovesWindow );
				popup.signalOnUseMoves.AddListener( onExtraMovesClick );
				popup.signalOnWatchVideo.AddListener( onWatchVideoClick );
			} );
		}
	}

	/// <summary>
	/// The position string tags the purchase as before or after a watched video. On success the
	/// popup hides, the UI unblocks and 5 moves are added; on failure the popup's restart is
	/// called.
	/// </summary>
	void onExtraMovesClick()
	{
		InnerProduct product = getBuyMovesProduct();
		string position = "before-video";
		if (_video_shown) {
			position = "after-video";
		}

		BuyInnerProductRoute.Params routeParams = new BuyInnerProductRoute.Params( RefererCategory.AdditionalMovesPopUp, position );
		routeParams.immediateTransaction = true;

		// Once the level has started leaving, no purchase is started.
		if (hide_started)
			return;

		buyInnerProductRoute.startBuyInnerProductRoute( product, routeParams, delegate( bool success )
		{
			if ( success )
			{
				lose_level_pop_up.hide();
				unblockUI();
				manager.gameRunner.addAdditionalMoves( 5 );
			}
			else
			{
				lose_level_pop_up.restart();
			}
		} );
	}

	/// <summary>
	/// A successful video grants 3 moves and lowers the lose count by one. The next loss therefore
	/// repeats the first tier: count 1 again, with the discount but no video, since _video_shown is
	/// now true.
	/// </summary>
	void onWatchVideoClick()
	{
		if (hide_started)
			return;
		
		RewardedAds.Instance.showVideo( delegate(bool success )
		{
			if ( success )
			{
				lose_level_pop_up.hide();
				unblockUI();
				manager.gameRunner.addAdditionalMoves( 3 );
				_video_shown = true;
				additional_moves_id--;
			}
			else
			{
				lose_level_pop_up.restart();
			}
		} );
	}
	#endregion

	#region when you don't lose
	void onSwipe()
	{
        settings_panel.hideSettingsPanel();
	}
	#endregion

	/// <summary>
	/// Passes noAdditionalMoves as true to the lose popup.
	/// </summary>
	void onLoseNoMoves()
	{
		if (isActive)
			onLose(true);
	}

	/// <summary>
	/// Shared by the win, quit and lose exits, so only the first of them saves, logs and leaves.
	/// </summary>
	bool exitStarted;
	/// <summary>
	/// hide_started makes a second call do nothing. The end scene is loaded with the end type, the
	/// score (0 unless given) and the level.
	/// </summary>
	void openEndLevel( LevelEndType mode, int score = 0 )
	{
		if (hide_started)
			return;
		hide_started = true;

        LoadingTask task = EndLevelScene.getLoadingTask( new EndLevelScene.Params()
        {
            endType = mode,
            score = score,
            level = _params.level
        } );
        LoadingTaskExecutor.execute( task );
	}

	#region Animation Ended
	/// <summary>
	/// Final win step, reached from the bonus score signal. It logs the win, stores the score with
	/// this level's piggy coins and calls returnLife. It then opens the end scene unless the
	/// tutorial manager redirects elsewhere.
	/// </summary>
	void onWinBonusScoreAdded()
	{
		if (isActive)
		{
			if (exitStarted)
				return;
			
			exitStarted = true;

			logLevelWinStatistics();

			int score = manager.game_status.score;
			int piggyCoins = PiggyEventManager.Instance.getGeneratedPiggyCoinsForLevel();

			LevelManager.Instance.setLevelScore(_params.level.levelId, score, piggyCoins);
			LifeManager.Instance.returnLife();

			if (!TutorialManager.redirectOnLevelWin(_params.level.levelId))
				openEndLevel(LevelEndType.WinLevel, score);
		}
	}
	#endregion

	/// <summary>
	/// Stacks panels above this scene's depth in the order fruit, score zone, score panel,
	/// settings. It then starts the game runner and music and shows the aim popup or goes straight
	/// to onAimGone. Returning null adds no task before the start.
	/// </summary>
	protected override LoadingTask getBeforeStartLoadingTask()
	{
		_animation.fruitPanel.depth = myDepth + 1;
		scoreZone.depth = myDepth + 2;
		_animation.scorePanel.depth = myDepth + 3;
		settingsZone.depth = myDepth + 4;

		manager.gameRunner.startGame();
		SoundManager.playBackgroundMusic(Sound_BackgroundLevel);
		
		if(!_params.noTaskPopUp)
		{
			showAimLevelPopUp(LevelEndType.OpenLevel, onAimGone);
			SoundManager.playEffect(Sound_LevelStart);
		}
		else
		{
			onAimGone();
		}

		return null;
	}

	void onBoosterUsed( Booster booster_id )
	{
		if( BoosterManager.Instance.isStartingBooster( booster_id ) )
			return;

		signalBoosterUsed.Invoke( booster_id );

		showBoosterTutorial( booster_id );

		manager.boosters.useBooster( booster_id );
	}

	void onOpenBuyBoosterPopUp(Booster booster_id)
	{
		BuyBoosterRoute.Params routeParams = new BuyBoosterRoute.Params( RefererCategory.LevelScene, string.Empty );

		buyBoosterRoute.startBuyBoosterRoute(booster_id, routeParams, delegate(bool success) {
		} );
	}

    #region Piggy Event related
    [HeaderAttribute( "Piggy Event" )]
    public UIPanel piggyBankPanel;
    public GameObject piggyBankIcon;
    public GameObject piggyCoinsHolder;
    public UTweenable piggyBankNode;

    /// <summary>
    /// Reached from the piggy sequence or from the skip button.
    /// </summary>
    void addBonusScore()
    {
        panel.showLevelEndCoins();
        manager.gameRunner.addBonusScore();
        isBonusScoreAdded = true;
    }

    void onPiggyAnimationEnd()
    {
        panel.fadeInLeftPanels(addBonusScore);
    }

    /// <summary>
    /// Start of the win sequence: the piggy bank plays only if this level produced piggy coins,
    /// then the left panels fade in and the bonus is added. The moves panel may hide from now on,
    /// and it hides at once when no moves remain.
    /// </summary>
    void onAnimationEnd()
    {
        int piggyCoins = PiggyEventManager.Instance.getGeneratedPiggyCoinsForLevel();
        if (piggyCoins > 0)
        {
            showPiggyBankAnimation(piggyCoins, onPiggyAnimationEnd);
        }
        else
        {
            onPiggyAnimationEnd();
        }

        panel.canHideMovesPanel = true;

        if (manager.game_status.moves == 0)
        {
           panel.hideMovesPanel(0);
        }
    }

    void onLevelWin()
    {
        onAnimationEnd();
        showSkipPanel();
    }

    /// <summary>
    /// Drops the piggy bank from above the screen to the centre, pops in the coin counter, pulses
    /// the bank, drops it below the screen, then hides the panel and calls callback. Example: a
    /// screen height of 1000 and a sprite height of 200 give a radius of 700, so the bank starts at
    /// y 700 and ends at -700, off screen both times.
    /// </summary>
    void showPiggyBankAnimation(int piggyCoins, CallbackVoid callback)
    {
        float screenHeight = SafeAreaScreen.height;

        UI2DSprite piggySprite = piggyBankIcon.gameObject.GetComponent<UI2DSprite>();
        float spriteRadius = screenHeight / 2 + piggySprite.height;

        float nodeStartPosition = spriteRadius;
        float nodeEndPosition = -spriteRadius;

        CandyLabel coinsLabel = piggyCoinsHolder.GetComponentInChildren<CandyLabel>();
        UTweenable piggyCoinsHolderNode = piggyCoinsHolder.GetComponent<UTweenable>();

        coinsLabel.text = NumbersFormat.formatLongNumber(piggyCoins);

        piggyBankNode.setPosition(new Vector2(piggyBankNode.getPosition().x, nodeStartPosition));
        piggyCoinsHolder.SetActive(false);

        piggyBankPanel.gameObject.SetActive(true);
        piggyBankPanel.depth = TopDepth;

        Vector2 piggyBankPosition = piggyBankNode.getPosition();

        UTweenAction moveTo = UTweenAction.Ease(Easing.EaseOut, UTweenAction.MoveTo(0.5f, new Vector2(piggyBankPosition.x, 0)));

        UTweenAction initializeCoinsCircle = UTweenAction.CallFunc(delegate() {
            UI2DSprite localPiggyCoinSprite = piggyCoinsHolder.gameObject.GetComponent<UI2DSprite>();
            localPiggyCoinSprite.alpha = 0;
            piggyCoinsHolderNode.setScale(new Vector2(0.5f, 0.5f));

            piggyCoinsHolder.SetActive(true);

            _animation.tween.runAction(piggyCoinsHolderNode, UTweenAction.FadeToWidget(0.4f, 1f), 0);
            // The counter fades in over 0.4 s while scaling from 0.5 up to 1.2 and back to 1;
            // these tweens run alongside the main chain.
            _animation.tween.runAction(piggyCoinsHolderNode, UTweenAction.Ease(Easing.EaseOut, UTweenAction.ScaleTo(0.3f, 1.2f)).then(UTweenAction.Ease(Easing.EaseIn, UTweenAction.ScaleTo(0.3f, 1f))), 0);
        });

        UTweenAction moveCoinsCircleUpDown = UTweenAction.Ease(Easing.EaseOut, UTweenAction.ScaleTo(0.6f, 1.2f)).then(UTweenAction.Ease(Easing.EaseIn, UTweenAction.ScaleTo(0.8f, 1f)));

        UTweenAction moveDown = UTweenAction.Ease(Easing.EaseIn, UTweenAction.MoveTo(0.5f, new Vector2(piggyBankPosition.x, nodeEndPosition)));

        UTweenAction callbackTime = UTweenAction.CallFunc( delegate() {
            piggyBankPanel.gameObject.SetActive(false);
            callback();
        });
      
        // Chained on the bank node: 0.5 s in, the counter pop, a 1.4 s scale pulse, 0.5 s out,
        // then the callback.
        _animation.tween.runAction(piggyBankNode, moveTo.then(initializeCoinsCircle).then(moveCoinsCircleUpDown).then(moveDown).then(callbackTime), 0);
    }

    #endregion

    void openQuitEndLevel()
	{
		if (exitStarted)
			return;
		
		exitStarted = true;

		openEndLevel( LevelEndType.Quit );
		AnalyticsManager.Instance.logLevelLose( _params.level, AnalyticsManager.LoseType.Quit );
	}

	void onCloseExtraMovesWindow()
	{
		if (exitStarted)
			return;
		
		exitStarted = true;

		openEndLevel( LevelEndType.LoseLevel );
		AnalyticsManager.Instance.logLevelLose( _params.level, AnalyticsManager.LoseType.NoMoves );
	}

	public void prepareTutorialOverlay( TableRenderer tableRenderer, List<Point> points )
	{
		tableRenderer.createInvertedTable( _params.level.table, _animation.cell_size, points, spriteBackground, _animation );
	}

	public void prepareTutorialOverlayForBoosterUsage( TableRenderer tableRenderer, IEnumerable<Point> points, UI2DSprite boosterSprite )
	{
		tableRenderer.createInvertedTableForBoosterUsage( _params.level.table, _animation.cell_size, points, spriteBackground, _animation, boosterSprite );
	}
	
	void initBackground()
	{
		spriteBackground.sprite2D = _params.level.collection.levelResources.getTexture( _params.level.background );
	}
    
	void logAimFinishStatistics()
	{
		LevelInfo level = _params.level;

		if (level.levelId == 1)
		{
			FirstSession.logFirstSessionStep( FirstSessionEvent.Level1_FinishAim );
        }
        else if (level.levelId == 2)
        {
            FirstSession.logFirstSessionStep(FirstSessionEvent.Level2_FinishAim);
        }
    }

	void logLevelWinStatistics()
	{
		LevelInfo level = _params.level;
		AnalyticsManager.Instance.logLevelWin( level );

		if (level.levelId == 1)
		{
			FirstSession.logFirstSessionStep( FirstSessionEvent.Level1_Win );
        }
	}

	#region Static
	/// <summary>
	/// Short waits surround unloading the parallax resources and loading this level's collection;
	/// the second arguments add up to 100.
	/// </summary>
	static LoadingTask getPreloadLoadingTask( Params args )
	{
		LoadingTaskList list = new LoadingTaskList();

		list.addTask( new WaitLoadingTask(0.3f), 20 );
		list.addTask( LevelManager.Instance.unloadParallaxResources( args.level.collection ), 10 );
		list.addTask( LevelManager.Instance.loadLevelResources( args.level.collection ), 50 );
		list.addTask( new WaitLoadingTask(0.3f), 20 );

		return list;
	}

	static void loadSceneSync( Params args )
	{
		LevelInfo li = args.level;
		li.collection.levelResources.loadSync();
	}
	/// <summary>
	/// Loads the level resources synchronously and opens the scene without the preload list or the
	/// loading screen.
	/// </summary>
	public static void openSceneSync( Params args, GameScene.Callback<LevelScene> callback )
	{
		loadSceneSync( args );

		LoadingTask task = LevelScene.getLoadingTask( args, callback );
		LoadingTaskExecutor.execute( task );
	}

	/// <summary>
	/// The open callback calls init before any caller callback, so the scene is already set up when
	/// that callback runs.
	/// </summary>
	static LoadingTask getLoadingTask( Params args, GameScene.Callback<LevelScene> sceneCallback = null )
	{
		return GameScene.getOpenSceneLoadingTask<LevelScene>( "LevelScene", delegate( LevelScene scene )
		{
			scene.init( args );
			if( sceneCallback != null )
				sceneCallback( scene );
		}, null );
	}

	/// <summary>
	/// Runs the preload and the scene opening as one list inside the loading scene, with 80 and 20
	/// as their second arguments.
	/// </summary>
	public static void openScene( Params args )
	{
		LoadingTaskList list = new LoadingTaskList();
		LoadingTask preload = LevelScene.getPreloadLoadingTask( args );
		LoadingTask task = LevelScene.getLoadingTask( args );
		list.addTask( preload, 80 );
		list.addTask( task, 20 );

		LoadingScene.executeLoadingTaskInteractive( list );
	}
	#endregion

	#region level tutorials
	[System.NonSerialized]
	public bool no_booster_tutorial = false;

	/// <summary>
	/// Level tutorials keyed by level id; a level missing from this table has no level tutorial.
	/// </summary>
	private static readonly Dictionary<int, LevelTutorialRunner> Tutorials = new Dictionary<int, LevelTutorialRunner>() {
		{ 1, LevelTutorial_HowToPlay.Tutorial() },
        { 2, LevelTutorial_FruitLine.Tutorial() },
		{ 3, LevelTutorial_Jelly.Tutorial() },
		{ 4, LevelTutorial_FruitBomb.Tutorial() },
        { 5, LevelTutorial_FruitSuper.Tutorial() },
		{ 6, LevelTutorial_TaskRollOut.Tutorial() },
		{ 9, LevelTutorial_BoosterBomb.Tutorial() },
		{ 11, LevelTutorial_taskShell.Tutorial() },
		{ 13, LevelTutorial_Beton.Tutorial() },
		{ 14, LevelTutorial_BoosterStripes.Tutorial() },
		{ 19, LevelTutorial_TaskFindUnder.Tutorial() },
		{ 24, LevelTutorial_TaskBeeHoney.Tutorial() },
		{ 28, LevelTutorial_Boss.Tutorial() },
		{ 31, LevelTutorial_FruitCreator.Tutorial() }
    };
    #endregion
}
