using System;
using System.Collections.Generic;

/// <summary>
/// A part of the game rules that a feature plugs into an Algorithm: the calculators, creators,
/// combo processors and callbacks it returns are gathered into the Algorithm's lists after every
/// extension has run init. A getter that returns null adds nothing.
/// </summary>
public class AlgorithmExtension
{
	public Algorithm algorithm;

	/// <summary>
	/// Key for Algorithm.getExtension; classes looked up by others set a static ID of their own.
	/// </summary>
	public int extensionId;

	static int lastId = 0;

	public static int newExtensionId()
	{
		return ++lastId;
	}

	public AlgorithmExtension()
	{
		extensionId = newExtensionId();
	}

	public virtual void init()
	{
	}

	public virtual List<FruitDetonationCalculator> getFruitCalculator()
	{
		return null;
	}

	public virtual List<FruitDetonationCalculator> getConditionalFruitCalculator()
	{
		return null;
	}

	public virtual List<LayerDetonationCalculator> getTopLayersCalculator()
	{
		return null;
	}

	public virtual List<LayerDetonationCalculator> getBottomLayersCalculator()
	{
		return null;
	}

	public virtual List<Action<FigureDetonation>> getSpecialFruitsCreators()
	{
		return null;
	}

	public virtual List<SwipeComboProcessor> getSwipeComboProcessors()
	{
		return null;
	}

	public virtual List<Action<bool>> getDetonationStartCallbacks()
	{
		return null;
	}

	public virtual List<Func<int, bool>> getDetonationStepCallbacks()
	{
		return null;
	}

	public virtual List<Func<bool, bool>> getDetonationFinishCallbacks()
	{
		return null;
	}

	public virtual List<AnimationExtension> getAnimationExtensions()
	{
		return null;
	}

	/// <summary>
	/// Called when the board has been set up, before it is filled with random fruits.
	/// </summary>
	public virtual void onGameStart()
	{
	}

	public virtual void onUserInputSet(UserInput input)
	{
	}

	/// <summary>
	/// State of the extension that a trial move must not change (the solver restores it).
	/// </summary>
	public virtual object saveState()
	{
		return null;
	}

	public virtual void restoreState(object state)
	{
	}

	public virtual void destroy()
	{
	}
}
