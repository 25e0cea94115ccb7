using System.Collections.Generic;

namespace Boards
{
	/// <summary>
	/// A feature's part of the board view (its fruits, layers, sounds and the states it animates).
	/// BasicAnimation.registerExtension gives it the animation, inits it, lets it register its
	/// state listeners, then collects what its get* lists offer; a null list offers nothing.
	/// </summary>
	public class BasicAnimationExtension : AnimationExtension
	{
		protected BasicAnimation animation;

		public void setAnimation(BasicAnimation newAnimation)
		{
			animation = newAnimation;
		}

		public virtual void init()
		{
		}

		public virtual void registerStateListeners(StateRouter router)
		{
		}

		public virtual List<FruitSound> getDetonateFruitSounds()
		{
			return null;
		}

		public virtual List<FruitSound> getCreateFruitSounds()
		{
			return null;
		}

		public virtual List<FruitAnimation> getDetonateFruitAnimations()
		{
			return null;
		}

		public virtual List<FruitSpriteCreator> getFruitCreators()
		{
			return null;
		}

		public virtual List<GetFruitColor> getFruitColors()
		{
			return null;
		}

		public virtual List<LayerTextureCreator> getLayerTexturesCreators()
		{
			return null;
		}

		public virtual List<MultiLayerTextureCreator> getMultiLayerTexturesCreators()
		{
			return null;
		}
	}
}
