/*
 * Announces a new high score on a level by placing the player beside the friend they just
 * overtook, and leads into sharing. getBeatInfo works out whether such a friend exists and builds
 * the BeatInfo. createPopUp passes it to init, which copies its fields and fills both panels. The
 * Next button starts the share route once and hides; a close of the popup, or the end of the share
 * route, raises signalCloseClick.
 */
using UnityEngine;
using System.Collections.Generic;

public class BeatFriendPopUp : PopUp {

    public CandyLabel description;
    public CandyButton nextButton;
    public CandyLabel meScore;
    public CandyLabel meNumber;
    public CandyLabel meName;
    public WebSprite mePhotoSprite;
    public CandyLabel opponentScore;
    public CandyLabel opponentNumber;
    public CandyLabel opponentName;
    public WebSprite opponentPhotoSprite;

    public class BeatInfo {
        public LevelInfo level_info;
        public int me_place;
        public FriendScore friend;
    }

    private LevelInfo level_info;
    private int me_place;
    private FriendScore friend;

    [System.NonSerialized]
    public SignalVoid signalCloseClick = new SignalVoid();

    [System.NonSerialized]
    public SignalVoid signalInviteFriends = new SignalVoid();

    [System.NonSerialized]
    public SignalVoid signalShareClick = new SignalVoid();

    private int level_id;

    private void init( BeatInfo info ) {
        level_id = info.level_info.levelId;
        friend = info.friend;
        me_place = info.me_place;
        level_info = info.level_info;

        // Relays the base close signal to signalCloseClick, so openers listen on one signal for
        // both a plain close and the post-share exit.
        signalOnClose.AddListener(onCloseButtonClick);

        initDesign();
    }

    private void initDesign() {
        addMe();
        addBeatedFriend();

        description.text = Translation._("Congratulation! You have a new the high score at level {level_number}", new Dictionary<string, string>() { { "level_number", level_id.ToString() } });

        nextButton.signalOnClick.AddListener(onNextClick);

    }

    void onCloseButtonClick() {
        signalCloseClick.Invoke();
    }

    void Start() {
        title = Translation._("Level {level_number}", new Dictionary<string, string>() { { "level_number", level_id.ToString() } });
    }

    public static void createPopUp(GameScene parent, BeatInfo info, Callback<BeatFriendPopUp> callback) {
        openPopUp<BeatFriendPopUp>(parent, "BeatFriendPopUp", delegate(BeatFriendPopUp popup) {
            popup.init(info);
            callback(popup);
        });
    }

    private bool share_done = false;

    /// <summary>
    /// Returns false for every level, so the level argument is not consulted.
    /// </summary>
    public static bool isTimeToShowPopUp(LevelInfo level) {
        return false;
    }

    /// <summary>
    /// Returns null unless a last high score is stored for the level and some other friend's score
    /// lies between that score (inclusive) and the player's current score (exclusive). The highest
    /// such friend is picked: with a last high of 1000, a current score of 1500 and friends at 1200
    /// and 1400, the 1400 friend wins; a friend at exactly 1500 does not qualify.
    /// </summary>
    public static BeatInfo getBeatInfo(LevelInfo level) {
        if( LevelManager.Instance.hasLastHighScore( level.levelId ) ) {
            int last_high_score = LevelManager.Instance.getLastHighScore( level.levelId );
            List<FriendScore> friends = LevelManager.Instance.getFriendsScoreListByLevelId( level.levelId );
            // Stays 0 if the player is not in the friends list; otherwise it is the player's
            // 1-based position in list order.
            int me_place = 0;
            FriendScore beated_friend = null;

            int place = 1;
            PlayerShort me = Api.Instance.currentPlayer;
            int my_score = LevelManager.Instance.getPlayerScore( me, level.levelId );
            foreach( FriendScore friend in friends ) {
                if( friend.player.isMe ) {
                    me_place = place;
                }

                // On equal scores the earlier friend is kept, because replacing it needs a
                // strictly higher score.
                if( friend.player.isMe == false && friend.score >= last_high_score && friend.score < my_score ) {
                    if( beated_friend != null ) {
                        if( friend.score > beated_friend.score ) {
                            beated_friend = friend;
                        }
                    } else {
                        beated_friend = friend;
                    }
                }

                place++;
            }
            if( beated_friend != null ) {
                return new BeatInfo() {
                    level_info = level,
                    me_place = me_place,
                    friend = beated_friend
                };
            } else {
                return null;
            }
        } else {
            return null;
        }
    }

    private void addMe() {
        Player me = Api.Instance.currentPlayer;
        mePhotoSprite.spriteUrl = me.photo;
        meScore.text = getNormalizedScore(LevelManager.Instance.getPlayerScore(me, level_id));
        meNumber.text = "#" + me_place;
    }

    private void addBeatedFriend() {
        opponentPhotoSprite.spriteUrl = friend.player.photo;
        opponentScore.text = getNormalizedScore(friend.score);
        // The opponent is shown one place below the player rather than at their own list position:
        // me_place 3 gives #4.
        int friend_place = me_place + 1;
        opponentNumber.text = "#" + friend_place;
        opponentName.text = friend.player.name;
    }

    private void share(CallbackSuccess callback) {
        ShareManager.Instance.shareBeatFriend(level_info, friend.player, callback);
    }

    private void onNextClick() {
        // share_done blocks a second share from repeated taps, independent of hideStarted.
        if (share_done || hideStarted) {
            return;
        }

        share_done = true;
        // The route gets share as the action to run and a callback that raises signalCloseClick;
        // hide runs right after without waiting for the route.
        ShareRoute.startShare(parentScene, share, delegate () {
            signalCloseClick.Invoke();
        });
        hide();
    }

    private string getNormalizedScore(int score) {
        return LevelManager.formatScore(score);
    }
}
