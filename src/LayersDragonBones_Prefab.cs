/*
 * Maps a layer number onto a DragonBones clip and wraps it in a sprite that may loop.
 */
using System.Collections.Generic;
using UnityEngine;

public class LayersDragonBones_Prefab : Layers_Prefab
{
    public List<DragonBonesClip> dragonBonesLayers;
    public bool playAnimationInfinite = true;

    public override FeatureSprite getSprite(int layer_number)
    {
        // Numbers past the end clamp to the last clip. Anything at or below zero returns null, and
        // so does an empty list, which clamps to -1.
        if (layer_number >= dragonBonesLayers.Count)
        {
            layer_number = dragonBonesLayers.Count - 1;
        }

        if (layer_number <= 0)
        {
            return null;
        }

        return new FeatureSprite(dragonBonesLayers[layer_number], playAnimationInfinite);
    }
}
