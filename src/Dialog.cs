/*
 * Holds one dialog read from JSON: an id, a show-once flag, a level-arrow flag and an ordered list
 * of scenes, each parsed by DialogScene.
 */
using System.Collections.Generic;
using UnityEngine;

public class Dialog : JSONSupport {

    public string dialogId = string.Empty;
    public bool showOnce;
    public bool levelArrow;

    public List<DialogScene> scenes;

    public override void fromJSON(JSONObject obj)
    {
        showOnce = obj.getBool("showOnce");
        levelArrow = obj.getBool("levelArrow");
        dialogId = obj.getString("dialogId");
        scenes = JSONArray.read<DialogScene>(obj.getArray("scenes"));
    }
}
