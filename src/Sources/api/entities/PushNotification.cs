/*
 * Describes a scheduled push notification: type id, platforms, text variants, and a schedule of
 * next UTC time, timezone offset, night mode and repeat settings. All of it is round-tripped
 * through JSON, with the night mode stored as its enum name.
 */
using System.Collections.Generic;
using System;


namespace Sources.api.entities
{
  public class PushNotification : JSONSupport
  {
    private List<string> platforms;
    private long nextPushUTC;
    private int timezone;
    private NightMode nightMode;
    private int repeat;
    private long repeatInterval;
    private long repeatDiff;

    public PushNotification()
    {
    }

    public PushNotification(string id, List<string> platforms, List<NotificationContent> contents)
    {
      pushTypeId = id;
      this.platforms = platforms;
      this.contents = contents;
    }

    public string pushTypeId { get; private set; }

    public List<NotificationContent> contents { get; private set; }

    /// <summary>
    /// The parameterless constructor leaves contents null, so this needs the list from the
    /// three-argument constructor or fromJSON.
    /// </summary>
    public void addContent(NotificationContent content)
    {
      contents.Add(content);
    }

    public void setSchedule(long timestamp, int repeatCount = 0, long interval = 0, long delta = 0, NightMode mode = NightMode.morning)
    {
      nextPushUTC = timestamp;
      // The device's offset is captured when setSchedule is called.
      timezone = UCoreNative.getTimezoneOffset();
      nightMode = mode;
      repeat = repeatCount;
      repeatInterval = interval;
      repeatDiff = delta;
    }

    public override void fromJSON(JSONObject obj)
    {
      base.fromJSON(obj);
      pushTypeId = obj.getString("pushTypeId");
      JSONArray array = obj.getArray("platforms");
      // A missing array keeps the current platforms.
      if (array != null)
        platforms = JSONArray.readString(array);
      contents = JSONArray.read<NotificationContent>(obj.getArray("contents"));
      nextPushUTC = obj.getLong("nextPushUTC");
      timezone = obj.getInt("timezone");
      repeat = obj.getInt("repeat");
      repeatInterval = obj.getInt("repeatInterval");
      repeatDiff = obj.getInt("repeatDiff");
      string str = obj.getString("nightMode");
      // A missing or empty value keeps the current mode, which is morning for a new object since
      // it is the first member.
      if (string.IsNullOrEmpty(str))
        return;
      try
      {
        // Enum.Parse is case-sensitive here. An unknown name throws ArgumentException, which is
        // caught, so the mode stays unchanged and a message goes to the console.
        nightMode = (NightMode) Enum.Parse(typeof (NightMode), str);
      }
      catch (ArgumentException)
      {
        Console.WriteLine("'{0}' is not a member of the NightMode enumeration.", str);
      }
    }

    public override JSONObject toJSON()
    {
      JSONObject jsonObject = base.toJSON();
      jsonObject.set("pushTypeId", pushTypeId);
      jsonObject.set("platforms", JSONArray.toArray(platforms));
      jsonObject.set("contents", JSONArray.toArray(contents));
      jsonObject.set("nextPushUTC", nextPushUTC);
      jsonObject.set("timezone", timezone);
      jsonObject.set("nightMode", nightMode.ToString());
      jsonObject.set("repeat", repeat);
      jsonObject.set("repeatInterval", repeatInterval);
      jsonObject.set("repeatDiff", repeatDiff);
      return jsonObject;
    }

    public enum NightMode
    {
      morning,
      deliver,
      cancel,
    }
  }
}
