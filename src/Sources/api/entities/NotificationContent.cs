/*
 * Holds one text variant of a notification (variant id, title, text and data) and round-trips it
 * through JSON; variantId never reads as null.
 */
namespace Sources.api.entities
{
  public class NotificationContent : JSONSupport
  {
    private string varId;
    private string title = string.Empty;
    private string text = string.Empty;
    private string data = string.Empty;

    public NotificationContent(string variantId, string title, string text)
    {
      // A null or empty variantId blanks title and text too, e.g. (null, "Hi", "Body") keeps
      // neither.
      this.variantId = !string.IsNullOrEmpty(variantId) ? variantId : string.Empty;
      this.title = !string.IsNullOrEmpty(variantId) ? title : string.Empty;
      this.text = !string.IsNullOrEmpty(variantId) ? text : string.Empty;
      // data takes the argument unchanged, so a null id leaves data null while variantId reads as
      // empty.
      data = variantId;
    }

    public NotificationContent()
    {
    }

    public string variantId
    {
      get => varId != null ? varId : string.Empty;
      private set => varId = value;
    }

    public override void fromJSON(JSONObject obj)
    {
      variantId = obj.getString("variantId");
      title = obj.getString("title");
      text = obj.getString("text");
      data = obj.getString("data");
    }

    public override JSONObject toJSON()
    {
      JSONObject jsonObject = base.toJSON();
      jsonObject.set("variantId", variantId);
      jsonObject.set("title", title);
      jsonObject.set("text", text);
      jsonObject.set("data", data);
      return jsonObject;
    }
  }
}
