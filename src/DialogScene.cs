/*
 * Parses dialog scenes from JSON. Each scene is a list of layers, and each layer becomes Text or
 * Sprite from its type string; x and y are read for every layer.
 */
using System.Collections.Generic;

public class DialogLayer : JSONSupport {

    public enum Type
    {
        Text,
        Sprite,
        Unknown
    }

    public Type type = Type.Unknown;
    public int x;
    public int y;
    public string text;
    public bool flip_x;
    public string sprite;

    public override void fromJSON(JSONObject obj)
    {
        var obj_type = obj.getString("type");
        // Any other type string leaves the layer as Unknown with only x and y read. DialogOverlay
        // ignores such layers.
        if(obj_type == "text")
        {
            type = Type.Text;
            text = obj.getString("text");
        }
        else if(obj_type == "sprite")
        {
            type = Type.Sprite;
            sprite = obj.getString("sprite");
            flip_x = obj.getBool("flip_x");
        }
        x = obj.getInt("x");
        y = obj.getInt("y");
    }
}

public class DialogScene : JSONSupport {

    public List<DialogLayer> layers;

    public override void fromJSON(JSONObject obj)
    {
        layers = JSONArray.read<DialogLayer>(obj.getArray("layers"));
    }
}
