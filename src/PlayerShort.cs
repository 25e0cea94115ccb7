/*
 * Holds a basic player profile with JSON round-tripping, plus display-name helpers that pick
 * between a nickname, a social account's first name and the stored name.
 */
using System.Collections.Generic;


public class PlayerShort : JSONSupport
{
    public string playerId;
    private string _name = string.Empty;
    public string photo;
    public int coins;
    public string country;
    public List<int> level;
    public string nickname = string.Empty;
    public string service_id;
    public bool isMe;
    public SocialFriend socialAccount;

    public string name
    {
        get
        {
            // The local player without a social account shows a translated "Me". Because toJSON
            // reads name through this getter, such a player is serialized with that text instead
            // of _name.
            if (isMe && socialAccount == null)
                return Translation._("Me");
            return _name;
        }
        set { _name = value; }
    }

    public override void fromJSON(JSONObject obj)
    {
        playerId = obj.getString("playerId");
        name = obj.getString("name");
        photo = obj.getString("photo");
        coins = obj.getInt("coins");
        country = obj.getString("country");
        level = JSONArray.readInt(obj.getArray("level"));
        nickname = obj.getString("nick");
        service_id = obj.getString("service_id");
        // Older data may use "sid"; toJSON only writes "service_id".
        if (service_id == null)
            service_id = obj.getString("sid");
    }

    public override JSONObject toJSON()
    {
        var obj = new JSONObject();
        obj.set("playerId", playerId);
        obj.set("name", name);
        obj.set("photo", photo);
        obj.set("coins", coins);
        obj.set("country", country);
        obj.set("level", JSONArray.toArray(level));
        obj.set("nick", nickname);
        obj.set("service_id", service_id);
        return obj;
    }

    public bool isNative => socialAccount != null;

    public string dialogName
    {
        get
        {
            // The order is a non-empty nickname, then the social first name, otherwise null, which
            // nicknameOrName then replaces with name; e.g. an empty nickname and no social account
            // gives name.
            if (nickname != null && nickname.Length > 0)
                return nickname;
            if (socialAccount != null)
                return socialAccount.firstNameFromName;
            return null;
        }
    }

    public string nicknameOrName
    {
        get
        {
            string s = dialogName;
            if (s != null)
                return s;
            return name;
        }
    }
}
