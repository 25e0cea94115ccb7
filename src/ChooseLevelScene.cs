/*
 * Runs the level-map scene: it draws the world, wires the top buttons and the dialog viewers, then
 * plays a fixed chain of launch mini-routes once the scene is fully visible. After that chain it
 * opens the popup that the incoming Params ask for (next level, tasks or lives). Every path that
 * starts a level goes through openLevelPopUp, which checks lives and tutorials. The play click
 * then spends a life before LevelScene opens. Params must be set by init, through getLoadingTask,
 * before onStartFullyVisible reads them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Sources.Managers.PushNotifications;
using Sources.Economics.PiggyEvent.Routes;
using Sources.Economics.PiggyEvent.UI;


public class ChooseLevelScene : GameScene
{
    public AudioClip Sound_Background;

    [Header("TopPanel")]
    public GGButton livesButton;
    public GGButton coinsButton;
    public GGButton starsButton;

    public ChildPrefab saleIconPlace;
    public SaleIcon saleIcon;
    public GGButton inviteFriendButton;
    public TaskIcon taskIcon;

    public UIPanel UIZone;
    public UIPanel RightPanelZone;
    public RightPanel rightPanel;
    public PlayButton playButton;

    [Header("Tutorial")]
    public GameObject levelTutorialCircle;
    public GameObject prefabDialogOverlay;

    [Header("Wheel")]
    public GGButton wheelButton;

    [Header("Piggy Bank")]
    public PiggyEventSticker piggyEventSticker;

    [Header("Map")]
    public MainDialogViewer dialogViewer;
    public TasksActionViewer actionViewer;
    public WorldRenderer worldRenderer;

    public UTweenable uiPanel1;
    public UTweenable uiPanel2;
    public UTweenManager tween;

    [NonSerialized]
    public Params _params;

    /// <summary>
    /// Mini-routes run in this list order by MiniRouteRunner on every launch, before
    /// showLaunchPopUps; moving an entry changes which popup a player sees first.
    /// </summary>
    static readonly List<MiniRoute> Launch_Routes_Order = new List<MiniRoute> {
        DialogsRoute.miniRoute,
        ProcessPendingPaymentsRoute.miniRoute,
        FreeULivesRoute.miniRoute,
        LikeMiniRoute.miniRoute,
        RateMiniRoute.miniRoute,
        InviteFriends.miniRouteInvite,
        ReferralFriend.miniRoute,
        ChooseLevelTutorials.miniRoute,
        PushMiniRoute.miniRoute,
        CrossPromoRoute.miniRoute,
        SalesRoute.miniRoute,
        PiggyEventRoute.miniRoute,
        PiggyEventFinishRoute.miniRoute,
        GrowUpEventRoute.miniRoute,
        InviteFriends.miniRouteLives,
        CustomCrossPromoRoute.miniRoute
    };
    /// <summary>
    /// Static, so it outlives this scene instance: freshStart is true only until the launch chain
    /// has completed once in the process, and reopening the map afterwards passes false.
    /// </summary>
    static bool _route_done = false;
	/// <summary>
	/// One-shot flag: when set, the next openTasksPopUp call is swallowed and the flag resets to
	/// false.
	/// </summary>
	public bool noNextTaskPopUp = false;

    private void inviteFriendsClick()
    {
        InviteFriends.showInviteFriends(this, () => { });
    }

    void init(Params args)
    {
        _params = args;

        cancelConstructionPushIfNecessary();
    }

    private void cancelConstructionPushIfNecessary()
    {
        var level_timers = WorldHolder.Instance.getTimerGroups(Api.Instance.currentPlayer.completedTasks);
        foreach (var timer in level_timers.Values)
        {
            // Covers timers whose finish time is less than 18000000 ahead of TimeUtilsMS.Now,
            // including ones already past, where the difference is negative; timers without a task
            // are skipped because the push is keyed by taskId.
            if (timer.finishedAtTime - TimeUtilsMS.Now < 18000000L &&
                timer.task != null)
                PushNotificationsManager.cancelConstructionPushNotification(timer.task.taskId);
        }
    }

    void showLaunchPopUps()
    {
        // showNextLevel wins over showLifePopUp; if neither is set nothing opens after the launch
        // routes.
        if (_params.showNextLevel)
            afterLevelRoute();
        else if (_params.showLifePopUp)
            onLivesClick();
    }

    void afterLevelRoute()
    {
        // New tasks take priority over the next-level popup, so a player with pending tasks sees
        // the task list instead of the level.
        if (TaskManager.Instance.hasNewTasks())
        {
            openTasksPopUp();
        }
        else
        {
            openNextLevelPopUp();
        }
    }

	void openTasksPopUp()
    {
        if (noNextTaskPopUp)
        {
            noNextTaskPopUp = false;
            return;
        }
        // The task popup opens from the checkDayFinished callback whatever its result is.
        TaskManager.Instance.checkDayFinished((bool res) => 
            TaskPopUp.showTasksPopUp(new TaskPopUp.Params(), this));
    }

    void openNextLevelPopUp()
    {
        var level_id = _params.nextLevelId;
        var level_collection_id = LevelManager.Instance.getLevelCollectionId(level_id);

        if (level_collection_id == 0) //level collection is in progress
        {
            onCollectionInProgressClick();
        }
        else if (level_collection_id != _params.collection.id)
        {
            // When the next level belongs to another collection, that collection is opened after a
            // 0.1 second wait instead of showing a popup here.
            EachSecond.waitSeconds(0.1f, () => 
                LevelManager.Instance.openCollectionById(level_collection_id));
        }
        else
        {
            onLevelClick(level_id);
        }
    }

    void onCollectionInProgressClick()
    {
        InWorkPopUp.create(this, showPromoIfHas);
    }

    void showPromoIfHas()
    {
        CrossPromoRoute.showPromo(this, ()=> {  });
    }

    protected override void onSetSceneDepth(int depth)
	{
		// Each layer sits one step above the previous one, so dialogs draw over task actions, the
		// right panel and the top UI; for example, depth 10 gives UIZone 12, RightPanelZone 13,
		// rightPanel 14, actionViewer 15 and dialogViewer 16.
		UIZone.depth = depth + 2;
		RightPanelZone.depth = depth + 3;
		rightPanel.setDepth(depth + 4);
		actionViewer.depth = depth + 5;
		dialogViewer.depth = depth + 6;
	}


    
    //-----------------------------------------------
    // Startup Methods
    //-----------------------------------------------

    void connectSignals()
    {
		actionViewer.signalOnTaskStarted.AddListener(onDialogStarted);
		actionViewer.signalOnTaskFinished.AddListener(onDialogFinished);
		// Both viewers share the same start and finish handlers, so the top UI fades out for
		// either kind of dialog and fades back in when it ends.
		actionViewer.hookOnTaskFinished = TutorialManager.onTaskFinished;

		dialogViewer.signalOnDialogStarted.AddListener(onDialogStarted);
		dialogViewer.signalOnDialogFinished.AddListener(onDialogFinished);

        rightPanel.settingsPanel.signalLogOut.AddListener(socialLogOut);
        rightPanel.settingsPanel.signalLogIn.AddListener(socialLogIn);
        livesButton.signalOnClick.AddListener(onLivesClick);
        coinsButton.signalOnClick.AddListener(onCoinsClick);
        
        starsButton.signalOnClick.AddListener(onStarsClick);

        inviteFriendButton.signalOnClick.AddListener(inviteFriendsClick);
    }

    LoadingTask getDrawWorldTask()
    {
        return worldRenderer.getDrawAllWorldLoadingTask(Api.Instance.currentPlayer.completedTasks);
    }

    void initButtons()
    {
        initSaleButton();
        playButton.init(LevelManager.Instance.getLastLevelId());
        playButton.signalOnLevelClick.AddListener(onLevelClick);

        TaskPopUp.showTaskIcon(this);
        DailyBonusPopUp.initDailyBonusButton(this);

        // TutorialManager's signal is static and outlives the scene, so OnDisable removes this
        // listener to stop callbacks reaching a disabled scene.
        TutorialManager.signalOnTaskFinished.AddListener(openTasksPopUp);

        piggyEventSticker.init();
    }


    LoadingTask getInitButtonsTask()
    {
        return LoadingTaskSimple.create(delegate (CallbackVoid callback)
        {
            initButtons();
            callback();
        });
    }

    protected override LoadingTask getBeforeStartLoadingTask()
    {
        // Runs synchronously before the loading list starts, so handlers exist before any drawing
        // or button setup can raise signals.
        connectSignals();

        LoadingTaskList task = new LoadingTaskList();
        // World drawing is added before button initialisation, so buttons are set up only after
        // the map is drawn.
        task.addTask(getDrawWorldTask(), 90);
        task.addTask(getInitButtonsTask(), 10);

        return task;
    }

    protected override void onStartFullyVisible()
    {
        showOnLaunch();
        SoundManager.playBackgroundMusic(Sound_Background);
    }

    private void OnDisable()
    {
        TutorialManager.signalOnTaskFinished.RemoveListener(openTasksPopUp);
    }

    void hidePanel(UTweenable panel)
    {
        tween.stopAllActions(panel);
        // Any running fade is stopped first so that a quick hide and show cannot leave two fades
        // fighting over the panel alpha.
        tween.runAction(panel, UTweenAction.FadeToWidget(0.2f, 0f), UTweenProcessType.runOnLaunch);
    }

    void showPanel(UTweenable panel)
    {
        tween.stopAllActions(panel);
        tween.runAction(panel, UTweenAction.FadeToWidget(0.2f, 1), UTweenProcessType.runOnLaunch);
        // Showing the panels also refreshes the task icon's attention state, which may have
        // changed during the dialog.
        taskIcon.refreshTaskAttention();
    }

    public void onDialogStarted()
    {
        hidePanel(uiPanel1);
        hidePanel(uiPanel2);
    }

    public void onDialogFinished()
    {
        showPanel(uiPanel1);
        showPanel(uiPanel2);
    }

    void socialLogOut()
    {
        SocialLoginRoute.logOut(this, (success) =>
        {
            Debug.Log("Log out result=" + success);
        });
    }

    void socialLogIn()
     {
        SocialLoginRoute.start(this, () => { });
    }

    void initSaleButton()
    {
        // With no active sale, any existing icon is hidden and the reference cleared, so later
        // sale-finished callbacks skip it.
        var active_sale = SaleManager.Instance.getActiveSale();
        if (active_sale != null)
            instantiateSaleIcon(active_sale);
        else if (saleIcon != null)
        {
            saleIcon.hide();
            saleIcon = null;
        }
    }

    void instantiateSaleIcon(Sale sale)
    {
        // A sale without info, or an unknown prefab id, yields null and leaves no icon.
        saleIconPlace.prefab = getSaleButtonPrefab(sale);
        if (saleIconPlace.prefab == null)
        {
            Debug.LogError("saleButtonPrefab is null");
            return;
        }

        saleIcon = saleIconPlace.create<SaleIcon>();
        if (saleIcon == null)
        {
            Debug.LogError("saleIcon is null");
            return;
        }
        
        saleIcon.passInfo(this, sale);
        
        // The listener checks saleIcon again because the field may have been cleared before the
        // sale ends.
        SaleManager.Instance.saleFinished.AddListener(() =>
        {
            if (saleIcon != null)
                saleIcon.hide();
        });
    }

    GameObject getSaleButtonPrefab(Sale sale)
    {
        if (sale.info == null)
            return null;

        return GlobalIconStorage.Instance.saleButtons.getExtensionPrefabObject(sale.info.saleButtonPrefabId);
    }
    
    void onLivesClick()
    {
        livesRoute.startShowLifePopUpRoute(delegate (bool success) {
           
        });
    }


    public void hideTutorialArrows()
    {
        if (playButton != null)
        {
            playButton.hideArrow();
        }

        if (taskIcon != null)
        {
            taskIcon.hideArrow();
        }
    }

    public void onTaskPopUpOpened()
    {
        // Uses Unity's overloaded equality, which treats a destroyed scene as null, so callbacks
        // after the scene is gone do nothing.
        if (this != null)
        {
            hideTutorialArrows();
        }
    }

    public void onTaskPopUpClosed(int level)
    {
        // Level 0 means the task popup closed without picking a level; any other value opens that
        // level's popup.
        if (level == 0)
        {	
				if (this != null)
			         {
						// The play-button hint arrow returns only for players whose next level is
						// 5 or lower.
						if ((playButton != null) && (LevelManager.Instance.playerNextLevel <= 5))
						{
						    playButton.showArrow();
						}

						if (taskIcon != null)
						{
						    taskIcon.refreshTaskAttention();
						}
					}

        }
        else
        {
            onLevelClick(level);
        }
    }

    public bool openLevelPopUp(int level_id, LevelPopUp.Params args = null, PopUp.Callback<LevelPopUp> callback = null)
    {
        hideTutorialArrows();

        // Without a life available, the lives route opens instead and false is returned.
        if (LifeManager.Instance.canStartLevel())
        {
            if (args == null)
                args = new LevelPopUp.Params();

            args.level = LevelManager.Instance.getLevelById(level_id);
            args.mode = LevelEndType.OpenLevel;

            // A level id the LevelManager cannot resolve shows the in-work popup and returns
            // false.
            if (args.level == null)
            {
                Debug.LogError("No level");
                InWorkPopUp.create (this, showPromoIfHas);
                return false;
            }

            // In tutorial mode showLevelTutorial is not called at all; otherwise the popup opens
            // only if no level tutorial was shown. True is returned in both cases, even when the
            // tutorial replaced the popup.
            if (args.tutorialMode || !ChooseLevelTutorials.showLevelTutorial(this, level_id))
            {
                LevelPopUp.createPopUp(this, args, (LevelPopUp popup) =>
                {
                    popup.signalPlayClick.AddListener(() =>
                    {
                        // args.level is captured here, so the play click starts the level resolved
                        // above with the boosters chosen in the popup.
                        onPopUpPlayClick(args.level, popup.selectedBoosters);
                    });

                    if (callback != null)
                        callback(popup);
                });
            }

            return true;
        }
        else
        {
            onLivesClick();
            return false;
        }
    }

    public void showGrowUpEvent()
    {
        playButton.showGrowUpEventIcon();
    }

    void onLevelClick(int level_id)
    {
        openLevelPopUp(level_id);
    }

    void onPopUpPlayClick(LevelInfo level, List<Booster> boosters)
    {
        // A life is spent first; LevelScene opens only when the lives route reports success.
        livesRoute.startUseLifeRoute(delegate (bool success) {
            if (success)
                LevelScene.openScene(new LevelScene.Params { level = level, startingBoosters = boosters });
        });
    }

    void onCoinsClick()
    {
        openCoinsPopUp();
    }

    public void onStarsClick()
    {
        StarsPopUp.create(this, () =>
        {
            // Closing the stars popup leads to the popup for the player's last level.
            onLevelClick(LevelManager.Instance.getLastLevelId()); 
        });
    }

    public void onAnimalEventPopUpClick()
    {
        onLevelClick(LevelManager.Instance.getLastLevelId());
    }
    
    

    void openCoinsPopUp(CallbackSuccess callback = null)
    {
        // A no-op callback is used so the buy-coins route always receives a non-null callback.
        if (callback == null)
            callback = (bool success) => { };

        var args = new BuyCoinsRoute.Params(RefererCategory.ChooseLevelScene, string.Empty);

        buyCoinsRoute.startBuyCoinsRoute(args, callback);
    }

    void showOnLaunch()
    {
        // A custom route replaces the whole launch sequence: no mini-routes run, _route_done stays
        // unchanged and showLaunchPopUps is not called.
        if (_params.customRoute != null)
        {
            _params.customRoute(this);
            return;
        }

        var route_params = new MiniRouteParams();
        route_params.freshStart = !_route_done;
        route_params.hasJustWonLevel = _params.hasJustWonLevel;

        // Only after every launch route finishes are the requested popups shown and the route
        // marked done.
        MiniRouteRunner.startMiniRoute(this, route_params, Launch_Routes_Order, delegate () {
            _route_done = true;
            showLaunchPopUps();
        });
    }

    void Update()
    {
        // Escape sends the game to the background instead of leaving the scene.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            IsPackageInstalled.moveGameToBackground();
        }
    }

    protected override void onBeforeDestroy()
    {
        worldRenderer.destroyCompletely();
    }

    //-----------------------------------------------

    public class Params
    {
        public Collection collection;
        public bool showLifePopUp;
        public bool showNextLevel;
        public bool hasJustWonLevel;
        public int nextLevelId;
        public Callback<ChooseLevelScene> customRoute;
    }

    /// <summary>
    /// init runs before the caller's callback, so the callback sees a scene whose _params is
    /// already set and whose construction pushes are already handled.
    /// </summary>
    public static LoadingTask getLoadingTask(Params args, Callback<ChooseLevelScene> sceneCallback = null)
    {
        return getOpenSceneLoadingTask<ChooseLevelScene>("ChooseLevelScene", delegate (ChooseLevelScene scene)
        {
            scene.init(args);
            if (sceneCallback != null)
                sceneCallback(scene);
        });
    }
}
