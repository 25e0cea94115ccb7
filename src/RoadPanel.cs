/*
 * Builds the road of collection cards once and centers the scroll view on the last opened
 * collection. createRoadPanel makes one card per road entry and wires drag scrolling and clicks,
 * which open the collection by id. It then repositions the table.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoadPanel : MonoBehaviour
{
    [Header("RoadPanel config")]
    public GameObject oneItemPrefab;
    public UITable itemList;
    public UIScrollView scrollViewRoad;

    bool is_initialized = false;

    void Start()
    {
    }

    void onCollectionClick(int coll_id)
    {
        LevelManager.Instance.openCollectionById(coll_id, null);
    }
    public void createRoadPanel()
    {
        // Later calls skip the building step, so this stays null and no centering happens on them.
        RoadOneCollection open_collection = null;
        if (!is_initialized)
        {
            is_initialized = true;

            List<PlayerShort>[] friends_collection = LevelManager.Instance.getFriendsOnCollection();
            List<RoadInfo> infos = LevelManager.Instance.getRoadInfo();
            for (int i = 0; i < infos.Count; ++i)
            {
                RoadInfo road_item = infos[i];
                GameObject instance = NGUITools.AddChild(itemList.gameObject, oneItemPrefab);
                RoadOneCollection oneitem = instance.GetComponent<RoadOneCollection>();

                oneitem.createRoadOneCollection(road_item, friends_collection);
                oneitem.setScrollView(scrollViewRoad);
                oneitem.signalCollectionClick.AddListener(onCollectionClick);
                // Overwritten by each opened card, so the last opened card in road order is the
                // one centered.
                if (oneitem.is_opened)
                    open_collection = oneitem;
            }
            itemList.Reposition();
        }
        if (open_collection != null)
            scrollViewRoad.centerOn(open_collection.transform);
    }
}
