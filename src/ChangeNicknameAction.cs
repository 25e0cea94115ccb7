/// <summary>
/// Carries a new nickname under the JSON key "nick", the same key PlayerShort uses, and applying it
/// simply overwrites player.nickname, so running it again yields the same state.
/// </summary>
public class ChangeNicknameAction : PendingAction
{
    public string nickname = string.Empty;

    public ChangeNicknameAction() : base(PendingAction.Type.ChangeNickname)
    {
    }

    protected override JSONObject getActionParams()
    {
        var obj = new JSONObject();
        obj.set("nick", nickname);
        return obj;
    }

    protected override void readActionParams(JSONObject obj)
    {
        nickname = obj.getString("nick");
    }

    public override void updatePlayer(Player player)
    {
        player.nickname = nickname;
    }

    public override bool shouldBeRepeated()
    {
        return true;
    }

    public static ActionCreator getCreator()
    {
        return delegate { return new ChangeNicknameAction(); };
    }
}
