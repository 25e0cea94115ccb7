/*
 * Sums up a list of life requests or gifts in one row: a translated header that names the first
 * friend and counts the others, plus one photo per available slot. A null or empty list hides the
 * row. Clicks on actionButton are forwarded to signalOnActionClick through the link made in Start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class IncomingMessageRow : MonoBehaviour
{
    public enum MessageType
    {
        Send,
        Accept
    }

    public List<WebSprite> photos;
    public CandyButton actionButton;
    public CandyLabel label;

    public SignalVoid signalOnActionClick = new SignalVoid();

    void Start()
    {
        ExtendUnityEvent.AddListener(actionButton.signalOnClick, signalOnActionClick);
    }

    public void updateList(MessageType type, List<SocialRequests.ObjectRequest> list)
    {
        if (list == null || list.Count == 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            // Marks the case of several friends and selects the plural header patterns.
            bool blur = false;
            string name = string.Empty + list[0].friend.firstName;
            // With three friends, the name becomes the translation of "{name} and {others_count}
            // others" with others_count set to 2.
            if (list.Count > 1)
            {
                blur = true;
                string translationPattern = "{name} and {others_count} others";
                var dict = new Dictionary<string, string>();
                dict.Add("name", name);
                dict.Add("others_count", (list.Count - 1).ToString());
                name = Translation._(translationPattern, dict);
            }

            string header = null;
            {
                // Both keys carry the same text, so the singular and plural patterns each find
                // their placeholder.
                var dict = new Dictionary<string, string>();
                dict.Add("name", name);
                dict.Add("names", name);

                if (type == MessageType.Accept)
                {
                    if (blur)
                    {
                        header = Translation._("{names} gave you a life!", dict);
                    }
                    else
                    {
                        header = Translation._("{name} gave you a life!", dict);
                    }
                }
                else
                {
                    if (blur)
                    {
                        header = Translation._("{names} asked for help. Send life?", dict);
                    }
                    else
                    {
                        header = Translation._("{name} asked for help. Send life?", dict);
                    }
                }
            }

            label.text = header;

            // Slots past the end of the list are hidden: with 2 friends and 3 slots, slots 0 and 1
            // get photos and slot 2 is hidden. Null slots are skipped.
            int numberOfPhotos = Math.Min(list.Count, photos.Count);
            for (int i = 0; i < numberOfPhotos; i++)
            {
                WebSprite photo = photos[i];
                if (photo != null)
                {
                    photo.gameObject.SetActive(true);
                    photo.spriteUrl = list[i].friend.photo;
                }
            }
            for (int i = numberOfPhotos; i < photos.Count; i++)
            {
                WebSprite photo = photos[i];
                if (photo != null)
                {
                    photo.gameObject.SetActive(false);
                }
            }
        }
    }
}
