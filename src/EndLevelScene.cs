/*
 * Plays the screen shown after a level ends and then leaves it, either back to the map or straight
 * into a retry. On a win it may first show a beat-friend popup; on a non-win it may first show a
 * starter-booster hint. Each of these popups ends in openLevelResult, which plays the win
 * animation on a win or opens the level popup otherwise. The popup's next and close buttons, and
 * the end of the win animation, open the map at the player's next level. Retry spends a life, or
 * goes to the map with the lives popup when none is left.
 */
using System.Collections.Generic;
using UnityEngine;


public class EndLevelScene : GameScene
{
    // for designers
    public UI2DSprite spriteBackground;
    public AudioClip Sound_Background;

    /// <summary>
    /// Hidden by init and shown only from onWinLevel, so it is not visible during a loss.
    /// </summary>
    public WinModeEndLevelScene winMode;



    LevelInfo level_info;
    LevelEndType level_end_type;
    LevelPopUp level_popup;

    Params _params;

    //-----------------------------------------------

    void init(Params args)
    {
        _params = args;
        level_info = args.level;
        level_end_type = args.endType;

        hideWinMode();
        initBackground();
        
        SoundManager.playBackgroundMusic(Sound_Background);
    }

    void createGUI()
    {
        // The beat-friend popup is tried only on a win and the booster hint only on other end
        // types; if neither applies the result is shown directly.
        if (level_end_type == LevelEndType.WinLevel &&
            BeatFriendPopUp.isTimeToShowPopUp(level_info))
            openBeatFriendPopUp();
        else if (BoosterManager.Instance.shouldShowStarterBoosterHint() && level_end_type != LevelEndType.WinLevel)
            openHintForStarterBoostersPopUp();
        else
            openLevelResult();
    }

    void openLevelResult()
    {
        if (level_end_type == LevelEndType.WinLevel)
            onWinLevel();
        else
            openLevelPopUp();
    }

    void hideWinMode()
    {
        UIPanel panel = winMode.gameObject.GetComponent<UIPanel>();
        // Alpha is zeroed as well as deactivating the object, so enabling it later starts fully
        // transparent.
        panel.alpha = 0;

        winMode.gameObject.SetActive(false);
    }

    protected override void onStartFullyVisible()
    {
        createGUI();
    }

    void openHintForStarterBoostersPopUp()
    {
        var recommendedBooster = BoosterManager.Instance.getMaxStartingBooster();
        var args = new HintForStarterBoostersPopUp.Params();
        args.recommendedBooster = recommendedBooster;
        args.signalOnUseBooster.AddListener(() =>
        {
            // Choosing the booster makes it the active starting booster before the result flow
            // continues; closing continues without changing boosters.
            BoosterManager.Instance.setActiveBoosters(new List<Booster> { recommendedBooster });
            openLevelResult();
        });
        args.signalOnClose.AddListener(openLevelResult);
        HintForStarterBoostersPopUp.createPopUp(this, args);
    }

    void openBeatFriendPopUp()
    {
        var args = BeatFriendPopUp.getBeatInfo(level_info);
        // When there is no beat info the popup is skipped and the result shows at once.
        if (args != null)
        {
            BeatFriendPopUp.createPopUp(this, args, (BeatFriendPopUp popup) =>
            {
                popup.signalCloseClick.AddListener(onBeatCloseClick);
                // Sharing, closing and inviting all end in openLevelResult, so the player always
                // reaches the result screen.
                popup.signalShareClick.AddListener(onShareBeatClick);
                popup.signalInviteFriends.AddListener(onInviteFriendsClick);

            });
        }
        else
        {
            openLevelResult();
        }

    }

    void openLevelPopUp()
    {
        var args = new LevelPopUp.Params();
        args.level = level_info;
        args.mode = level_end_type;
        args.score = _params.score;

        LevelPopUp.createPopUp(this, args, (LevelPopUp openedLevelPopup) =>
        {
            openedLevelPopup.signalRetryClick.AddListener(onPopUpRetryClick);
            openedLevelPopup.signalOnClose.AddListener(onPopUpCloseClick);
            openedLevelPopup.signalNextClick.AddListener(onPopUpNextClick);
            // Kept so a retry can read the boosters selected in this popup.
            level_popup = openedLevelPopup;
        });
    }

    void onWinLevel()
    {
        var args = new WinModeEndLevelScene.Params
        {
            score = _params.score,
            winModeDepth = myDepth + 1,
            uiZoneDepth = myDepth + 2,
            animationDepth = myDepth + 3,
            levelId = level_info.levelId
        };
        // The end of the win animation behaves like pressing next and opens the map at the
        // player's next level.
        winMode.signalAnimationEnd.AddListener(onPopUpNextClick);
        winMode.gameObject.SetActive(true);
        winMode.init(args);
    }

    void onInviteFriendsClick()
    {
        InviteFriends.showInviteFriends(this, () => { openLevelResult(); });
    }

    void onBeatCloseClick()
    {
        openLevelResult();
    }

    void onShareBeatClick()
    {
        openLevelResult();
    }

    void initBackground()
    {
        spriteBackground.sprite2D = _params.level.collection.levelResources.getTexture(_params.level.background);
    }

    void onPopUpRetryClick()
    {
        openDirectLevel(_params.level, level_popup.selectedBoosters);
    }

    void onPopUpCloseClick()
    {
        // Closing the level popup is treated the same as next, returning to the map.
        onPopUpNextClick();
    }

    void onPopUpNextClick()
    {
        var next_level_id = LevelManager.Instance.playerNextLevel;
        openLevelOnMap(next_level_id);
    }


    //---------------------------------

    void openDirectLevel(LevelInfo level, List<Booster> boosters)
    {
        // useLife reports whether a life was spent; if none remain, the map opens with the lives
        // popup instead of the level.
        bool score_left = LifeManager.Instance.useLife();
        if (score_left)
            LevelScene.openScene(new LevelScene.Params { level = level, startingBoosters = boosters });
        else
            openLevelOnMapWithShowLife();
    }

    void openLevelOnMapWithShowLife()
    {
        var args = new ChooseLevelScene.Params();
        args.showLifePopUp = true;
        LevelManager.Instance.openActiveCollection(args);
    }

    void openLevelOnMap(int level_id)
    {
        var args = new ChooseLevelScene.Params();
        args.showNextLevel = true;
        args.nextLevelId = level_id;
        // Marks a win so the map's launch routes know the player has just won a level.
        args.hasJustWonLevel = (level_end_type == LevelEndType.WinLevel);

        int level_collection_id = LevelManager.Instance.getLevelCollectionId(level_id);

        // The player's next level opens the active collection; any other level opens the
        // collection that contains it.
        if (level_id == LevelManager.Instance.playerNextLevel)
        {
            LevelManager.Instance.openActiveCollection(args);
        }
        else
        {
            LevelManager.Instance.openCollectionById(level_collection_id, args);
        }
    }

    //-----------------------------------------------

    public class Params
    {
        public LevelInfo level;
        public LevelEndType endType;
        public int score;
    }

    public static LoadingTask getLoadingTask(Params args)
    {
        return getOpenSceneLoadingTask<EndLevelScene>("EndLevelScene", delegate (EndLevelScene scene)
        {
            scene.init(args);
        });
    }

}
