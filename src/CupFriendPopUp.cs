/*
 * Tells the player who leads a city among their friends, naming either the player or the winning
 * friend. createPopUp calls init to store the friend and city and set the photo. Start then builds
 * the title and message from them and wires OK to hide.
 */
using UnityEngine;

public class CupFriendPopUp : PopUp {

    public CandyLabel decription;
    public GGButton okButton;
    public WebSprite friendPhotoSprite;

    //events
    [System.NonSerialized]
    [Header("CupFriendPopUp config")]
    public SignaInnerProduct signalBoosterClick = new SignaInnerProduct();

    private string city_title = string.Empty;
    private FriendScore winner_friend = null;

    private void init( FriendScore winnerFriend, string cityTitle ) {
        winner_friend = winnerFriend;
        city_title = cityTitle;

        friendPhotoSprite.spriteUrl = winnerFriend.player.photo;
    }

    /// <summary>
    /// Relies on init having stored winner_friend, which is dereferenced below without a null
    /// check.
    /// </summary>
    void Start() {
        title = Translation._( city_title );
        okButton.signalOnClick.AddListener( onOkClick );

        string text = string.Empty;

        string city = Translation._( city_title );

        // is_me switches between congratulating the player and naming the friend to beat; both
        // texts use the translated city.
        if (winner_friend.is_me) {
            text = Translation._("You are the champion in the city {city}. You have collected more stars than your friends.", new System.Collections.Generic.Dictionary<string, string>() { { "city" , city } });
        } else {
            text = Translation._("{name} is the champion in the city {city}. Collect more stars to become the champion!", new System.Collections.Generic.Dictionary<string, string>() { { "name" , winner_friend.player.name}, { "city" , city } });
        }

        decription.text = text;

    }

    void onOkClick() {
        hide();
    }

    public static void createPopUp (GameScene parent, FriendScore winner_friend, string city_title, PopUp.Callback<CupFriendPopUp> callback) {
        openPopUp<CupFriendPopUp>( parent, "CupFriendPopUp", delegate( CupFriendPopUp popup ) {
            popup.init( winner_friend, city_title );
            callback(popup);
        } );
    }

}
