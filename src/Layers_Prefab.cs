using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pictures of a board piece by its layer count (a jelly two layers thick shows layer 2). Layer 0
/// is the empty piece and has no picture; counts past the last picture show the last one.
/// </summary>
public class Layers_Prefab : MonoBehaviour
{
	public List<Sprite> layers = new List<Sprite>();

	public virtual FeatureSprite getSprite(int layer_number)
	{
		if (layer_number >= layers.Count)
		{
			layer_number = layers.Count - 1;
		}
		if (layer_number <= 0)
		{
			return null;
		}
		return new FeatureSprite(layers[layer_number]);
	}
}
