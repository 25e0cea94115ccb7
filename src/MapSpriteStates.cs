using UnityEngine;

/// <summary>
/// Switches a map object's look when its state group changes state: the sprite of the new state,
/// and its frame animation on or off for that state.
/// </summary>
public class MapSpriteStates : MonoBehaviour
{
	public MapSpriteAnimation spriteAnimation;

	[System.NonSerialized]
	public string currentState;

	public void setState(string state, Sprite sprite)
	{
		currentState = state;
		SpriteRenderer ren = GetComponent<SpriteRenderer>();
		if (ren != null)
		{
			ren.sprite = sprite;
		}
		if (spriteAnimation != null && state != null)
		{
			spriteAnimation.setState(state);
		}
	}
}
