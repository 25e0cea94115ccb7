/*
 * One collection card on the road map. It shows the index, the level range, the city title, star
 * progress and up to three friend photos, and raises signalCollectionClick with the collection id
 * when tapped. For collections not yet opened, the button is disabled and the flag sprite is left
 * unset; RoadPanel reads is_opened to choose where to scroll.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RoadOneCollection : MonoBehaviour
{
    public GGButton meButton;
    public CandyLabel collectionTitle;
    public CandyLabel starsTitle;
    public CandyLabel collectionIndexTitle;
    public CandyLabel collectionLevelsFromTo;
    public UI2DSprite collectionSprite;

    [NonSerialized]
    [Header("CupFriendPopUp config")]
    public SignalInt signalCollectionClick = new SignalInt();
    public List<WebSprite> friendPhotos = new List<WebSprite>();

    [NonSerialized]
    public bool is_opened;
    public List<Transform> transformFriendPhotos = new List<Transform>();
    RoadInfo info;

    void onCollectionClick()
    {
        signalCollectionClick.Invoke(info.collection_id);
    }

    /// <summary>
    /// Needs a UIDragScrollView on the same object so that dragging the card scrolls the list.
    /// </summary>
    public void setScrollView(UIScrollView scrool_view)
    {
        UIDragScrollView comp = gameObject.GetComponent<UIDragScrollView>();
        comp.scrollView = scrool_view;
    }

    public void createRoadOneCollection(RoadInfo road_item, List<PlayerShort>[] friends_collection)
    {
        info = road_item;
        is_opened = LevelManager.Instance.isCollectionOpened(road_item.collection_id);
        meButton.signalOnClick.AddListener(onCollectionClick);
        meButton.isEnabled = is_opened;

        collectionIndexTitle.text = road_item.collection_id.ToString();
        // For example, levels 1 and 15 show as "1-15".
        collectionLevelsFromTo.text = road_item.first_level.ToString() + '-' + road_item.last_level.ToString();

        if (is_opened)
            collectionSprite.sprite2D = LevelManager.Instance.getCollectionFlag(road_item.collection_id);

        collectionTitle.text = Translation._(road_item.city);
        starsTitle.text = road_item.cur_stars.ToString() + '/' + road_item.max_stars.ToString();

        // friends_collection is indexed directly by collection id, and slots 0 to 2 need entries
        // in both photo lists. With one friend, only slot 0 is shown.
        var photos_list = friends_collection[road_item.collection_id];
        for (int i = 0; i < 3; ++i)
        {
            if (i < photos_list.Count)
            {
                transformFriendPhotos[i].gameObject.SetActive(true);
                friendPhotos[i].spriteUrl = photos_list[i].photo;
            }
            else
            {
                transformFriendPhotos[i].gameObject.SetActive(false);
            }
        }
    }
}
