using UnityEngine;



public class FeatureSprite
{
	public enum AnimationMode
	{
        PlayClipOnce = 1,
        PlayInfinite = 2,
        NoAnimation = 3
	}

	public enum Type
	{
		Sprite,
        DragonBonesAnimation
	}

	public readonly Sprite sprite;

	#if ENABLE_DRAGON_BONES
    public readonly DragonBonesClip dragonBonesAnimation;
	#endif
    public readonly Type type;

	public AnimationMode mode = AnimationMode.PlayClipOnce;


	public FeatureSprite(Sprite sprite)
	{
		this.sprite = sprite;
		type = Type.Sprite;
	}

	#if ENABLE_DRAGON_BONES
	public FeatureSprite(DragonBonesClip dragonBonesAnimation, Sprite sprite = null)
	{
		
		this.dragonBonesAnimation = dragonBonesAnimation;
		this.sprite = sprite;
		type = Type.DragonBonesAnimation;
	}

	public FeatureSprite(DragonBonesClip dragonBonesAnimation, bool playInfinite) : this(dragonBonesAnimation)
	{
		mode = playInfinite ? AnimationMode.PlayInfinite : AnimationMode.PlayClipOnce;
	}
	#endif
}
