/*
 * Helpers for table sprites backed by DragonBones clips. One instantiates a prefab as a child,
 * names its TableSprite after the clip and wraps it with its UTweenable in a TableObject. The
 * other sizes, places and starts playback on an existing sprite.
 */
using UnityEngine;

public static class AnimationUtils
{
    public static BasicAnimation.TableObject createAnimationObjectOptimized(DragonBonesClip clip, 
        GameObject parent, 
        GameObject prefabTableSprite,
        int someDepth)
    {
        FeatureSprite curFeatureSprite = new FeatureSprite(clip, null);
        GameObject newObj = NGUITools.AddChild(parent, prefabTableSprite);
        UTweenable tweenable = newObj.gameObject.GetComponent<UTweenable>();
        // The prefab must carry a TableSprite, since its fields are set right after this lookup.
        TableSprite newTableSprite = newObj.GetComponent<TableSprite>();
        newTableSprite.spriteName = curFeatureSprite;
        newTableSprite.depth = someDepth;
        BasicAnimation.TableObject newTableObj = new BasicAnimation.TableObject(tweenable, newTableSprite);
        return newTableObj;
    }

    public static void playAnimation(
        TableSprite sprite,
        Vector2 initialPos,
        int width,
        int height,
        bool isInfiniteMode = true,
        DragonBonesClip clip = null)
    {
        UIDragonBones dbu = sprite.getDragonBonesRenderer();
        FeatureSprite fSprite = sprite.spriteName;
        sprite.width = width;
        sprite.height = height;
        sprite.transform.localPosition = initialPos;
        // Size and position are applied even without a renderer or sprite name; only playback is
        // skipped. In non-infinite mode a null clip plays nothing.
        if(dbu != null && fSprite != null) 
        {
            if (isInfiniteMode)
            {
                dbu.playInfiniteCurrentClip();
            } 
            else if (clip != null) 
            {
                dbu.playClip(clip, 1, null);
            }
        }
    }
}
