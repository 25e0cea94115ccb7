using System;
using System.Collections.Generic;

/// <summary>
/// The board and the rules plugged into it: the extensions the level's features created, and
/// the lists gathered from them that the core runs (fruit and layer calculators, special piece
/// creators, swap combos, detonation callbacks). It also owns the task planner and passes its
/// tasks to the animation.
/// </summary>
public class Algorithm
{
	public Table table;
	public LevelInfo level;
	public AnimationInterface animation;
	public UserInput userInput;
	public TaskPlanner taskPlanner = new TaskPlanner();

	public readonly List<AlgorithmExtension> extensions = new List<AlgorithmExtension>();

	public readonly List<FruitDetonationCalculator> calculatorFruit = new List<FruitDetonationCalculator>();
	public readonly List<FruitDetonationCalculator> calculatorConditionalFruit = new List<FruitDetonationCalculator>();
	public readonly List<LayerDetonationCalculator> calculatorTopLayers = new List<LayerDetonationCalculator>();
	public readonly List<LayerDetonationCalculator> calculatorBottomLayers = new List<LayerDetonationCalculator>();
	public readonly List<Action<FigureDetonation>> specialFruitsCreators = new List<Action<FigureDetonation>>();
	public readonly List<SwipeComboProcessor> swipeComboProcessors = new List<SwipeComboProcessor>();
	public readonly List<Action<bool>> callbacksDetonationStart = new List<Action<bool>>();
	public readonly List<Func<int, bool>> callbacksDetonationStep = new List<Func<int, bool>>();
	public readonly List<Func<bool, bool>> callbacksDetonationFinish = new List<Func<bool, bool>>();
	public readonly List<AnimationExtension> animationExtensions = new List<AnimationExtension>();

	/// <summary>
	/// Called when the animation of the planned tasks has played (or at once with no animation).
	/// </summary>
	public CallbackVoid onAnimationFinished;

	public bool animationRunning;

	/// <summary>
	/// While set (the solver trying a move), planned tasks are dropped instead of played.
	/// </summary>
	public bool silent;

	int lastFruitId = 0;

	/// <summary>
	/// A new id for a fruit; each read gives the next one.
	/// </summary>
	public int NextID
	{
		get { return ++lastFruitId; }
	}

	public int lastID
	{
		get { return lastFruitId; }
		set { lastFruitId = value; }
	}

	/// <summary>
	/// Takes a copy of the level's board and gives its fruits their ids.
	/// </summary>
	public Algorithm(LevelInfo level)
	{
		this.level = level;
		table = level.table.clone();
		table.forEach(delegate(Cell cell, Point p) {
			if (cell.fruit != null)
				cell.fruit.ID = NextID;
		});
	}

	public void addExtension(AlgorithmExtension extension)
	{
		extension.algorithm = this;
		extensions.Add(extension);
	}

	public T getExtension<T>(int id) where T : AlgorithmExtension
	{
		foreach (AlgorithmExtension ext in extensions)
		{
			if (ext.extensionId == id)
				return ext as T;
		}
		return null;
	}

	public static void appendList<T>(List<T> list, Func<List<T>> getter)
	{
		List<T> items = getter();
		if (items != null)
			list.AddRange(items);
	}

	/// <summary>
	/// Runs every extension's init in the order the features were registered, then gathers their
	/// lists in the same order.
	/// </summary>
	public void init()
	{
		foreach (AlgorithmExtension ext in extensions)
			ext.init();
		foreach (AlgorithmExtension ext in extensions)
		{
			appendList(calculatorFruit, ext.getFruitCalculator);
			appendList(calculatorConditionalFruit, ext.getConditionalFruitCalculator);
			appendList(calculatorTopLayers, ext.getTopLayersCalculator);
			appendList(calculatorBottomLayers, ext.getBottomLayersCalculator);
			appendList(specialFruitsCreators, ext.getSpecialFruitsCreators);
			appendList(swipeComboProcessors, ext.getSwipeComboProcessors);
			appendList(callbacksDetonationStart, ext.getDetonationStartCallbacks);
			appendList(callbacksDetonationStep, ext.getDetonationStepCallbacks);
			appendList(callbacksDetonationFinish, ext.getDetonationFinishCallbacks);
			appendList(animationExtensions, ext.getAnimationExtensions);
		}
	}

	public void setUserInput(UserInput input)
	{
		userInput = input;
		foreach (AlgorithmExtension ext in extensions)
			ext.onUserInputSet(input);
	}

	/// <summary>
	/// Hands the planned tasks to the animation in time order and starts it.
	/// </summary>
	public void startAnimation()
	{
		List<StateChange> tasks = taskPlanner.takeAll();
		if (silent)
			return;
		animationRunning = true;
		if (animation == null)
		{
			animationEnded();
			return;
		}
		foreach (StateChange sc in tasks)
			animation.addStateChange(sc);
		animation.signalAnimationStarted.Invoke();
		animation.startAnimation();
	}

	public void animationEnded()
	{
		animationRunning = false;
		if (onAnimationFinished != null)
			onAnimationFinished();
	}

	public void destroy()
	{
		foreach (AlgorithmExtension ext in extensions)
			ext.destroy();
		onAnimationFinished = null;
		animation = null;
		userInput = null;
	}
}
