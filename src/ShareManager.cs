/*
 * Tracks the on/off state of the share checkbox and builds social posts for a level win, for
 * beating a friend and for a prize. Each public share method sets title, image and refId.
 * performShare then fills any field still null with a default and passes the post to SocialShare.
 * The lazily created single instance starts with the checkbox off when offline, and relogin
 * discards it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShareManager
{

	bool is_active_checkbox = true;

	int disabled_until = 0;

    private ShareManager()
    {
        if (!ApiOnline.isOnline)
        {
            disableCheckbox();
        }
    }
	// Управление состоянием CheckBox в шаринге

	public bool isActiveCheckBox ()
	{
		// Active only while the flag is on and the temporary block has passed. Example: after
		// disableCheckboxTemporary(30) at 12.7 s, disabled_until is 42, so the box is active again
		// once time passes 42 s.
		return is_active_checkbox && disabled_until < UnityEngine.Time.realtimeSinceStartup;
	}

	public void changeCheckBox ()
	{
		// Toggles the effective state, so a temporarily blocked box turns on and its block is
		// cleared.
		is_active_checkbox = !isActiveCheckBox ();
		if (is_active_checkbox)
			disabled_until = 0;
	}

	public void disableCheckbox ()
	{
		is_active_checkbox = false;
	}

	public void disableCheckboxTemporary (int time_seconds)
	{
		disabled_until = (int) UnityEngine.Time.realtimeSinceStartup + time_seconds;
	}

	public void makeActiveCheckBox ()
	{
		is_active_checkbox = true;
	}

	// Шаринги

	void getRandomDescription (SocialShare.Share share)
	{
		string title = null;
		title = Translation._ ("Build the zoo and rescue animals! A lot of unique levels!");
		share.refId += string.Empty;
		share.description = title;
	}

	void performShare (SocialShare.Share share, CallbackSuccess callback)
	{
		// Only null fields get defaults, so callers can preset any of them.
		if (share.description == null)
			getRandomDescription (share);

		if (share.caption == null)
			share.caption = "Zoo Rescue";

		if (share.url == null)
			share.url = GameConfig.InviteUrl;

		if (share.image == null)
			share.image = "https://cdn.game-studio.example/res/Share/zoorescue.png";
		
		SocialShare.Instance.share (share, callback);
	}

	string getCustomImage (string id)
	{
		return "https://cdn.game-studio.example/res/Share/zoorescue.png";
	}

	string getLevelImage (string id)
	{
		return "https://cdn.game-studio.example/res/Share/zoorescue.png";
	}

	public void shareWinLevel (LevelInfo level, CallbackSuccess callback)
	{
		SocialShare.Share share = new SocialShare.Share ();
		string levelId = level.levelId.ToString ();
		share.image = getLevelImage (levelId);
		share.refId = "win";
		// Translation fills the {level_id} placeholder from the dictionary passed with the text.
		share.title = Translation._ ("I have just won Level {level_id}! What about you?", new Dictionary< string, string >(){{ "level_id", levelId }});

		performShare (share, callback);
	}

	public void shareBeatFriend (LevelInfo level, PlayerShort friend, CallbackSuccess callback)
	{
		SocialShare.Share share = new SocialShare.Share ();
		string levelId = level.levelId.ToString ();
		share.image = getLevelImage (levelId);
		share.refId = "beat";
		share.title = Translation._ ("I have set the new highscore on Level {level_id}! I am better than {name}!", new Dictionary< string, string >(){{ "level_id", levelId }, { "name", friend.name }});

		performShare (share, callback);
	}

	public void shareWinPrize (string prize, CallbackSuccess callback)
	{
		SocialShare.Share share = new SocialShare.Share ();
		share.image = getCustomImage ("ClaimPrize");
		share.refId = "prize";
		share.title = Translation._ ("I have received the gift!") + " " + prize + "!";

		performShare (share, callback);
	}

    private static ShareManager instance;

    /// <summary>
    /// Drops the instance, so the next access builds a new one and rereads the online state.
    /// </summary>
    public static void relogin()
    {
        instance = null;
    }

    public static ShareManager Instance
    {
        get
        {
            if (instance == null)
                instance = new ShareManager();

            return instance;
        }

    }
}
