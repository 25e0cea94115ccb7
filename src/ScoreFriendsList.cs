/*
 * Fills a level's friend score list from LevelManager with one row per entry, passing the row's
 * 0-based index as its place. It then repositions the grid and centers the scroll view on the
 * player's own row, if there is one.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScoreFriendsList : MonoBehaviour
{
    [Header("ScoreFriendsList config")]
    public GameObject oneItemPrefab;
    public UIGrid itemList;
    /// <summary>
    /// This object must also carry a UIScrollView, which is fetched when centering.
    /// </summary>
    public UIPanel scrollView;

    private int level_id;
    public SignalVoid signalInviteFriendsClick = new SignalVoid();

    public void createScrollFriendList(int levelId)
    {
        ScoreOneFriend open_row = null;
        level_id = levelId;
        List<FriendScore> scoreList = LevelManager.Instance.getFriendsScoreListByLevelId(level_id);

        for (int i = 0; i < scoreList.Count; ++i)
        {
            FriendScore info = scoreList[i];

            GameObject instance = NGUITools.AddChild(itemList.gameObject, oneItemPrefab);
            ScoreOneFriend oneitem = instance.GetComponent<ScoreOneFriend>();
            oneitem.createRow(info, i);

            // If several rows are marked as the player, the last one is centered.
            if (info.is_me)
                open_row = oneitem;
        }
        itemList.Reposition();
        if (open_row != null)
        {
            scrollView.GetComponent<UIScrollView>().centerOn(open_row.transform);
        }
    }
}
