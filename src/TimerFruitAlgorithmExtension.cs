using System;
using System.Collections.Generic;

/// <summary>
/// Timer fruits count down: each move takes one from every timer on the board; a timer reaching 0
/// loses the level (the moves left are taken away). The solver is told the timers left.
/// </summary>
public class TimerFruitAlgorithmExtension : Fruits_AlgorithmExtension
{
	/// <summary>
	/// The Config of the timer fruits of one colour (TimerFruit1Feature to TimerFruit6Feature): the
	/// timer is the digit of the level grid, in moves, and the fruit matches like a fruit of its
	/// colour.
	/// </summary>
	public static StandartFruits.Config getConfig(int color)
	{
		return new StandartFruits.Config()
		{
			featureName = "TimerFruit" + color,
			levelInfoField = "timerFruit" + color,
			drawOrder = 520,
			color = color,
			algorithmCreator = c => new TimerFruitAlgorithmExtension(c)
		};
	}

	public TimerFruitAlgorithmExtension(StandartFruits.Config config) : base(config)
	{
	}

	public override List<Func<bool, bool>> getDetonationFinishCallbacks()
	{
		return new List<Func<bool, bool>>() { countDown };
	}

	bool countDown(bool moveMade)
	{
		if (!moveMade)
			return false;
		bool expired = false;
		foreach (Point p in getOwnFruitPoints())
		{
			Fruit fruit = algorithm.table.getCell(p).fruit;
			fruit.counter--;
			algorithm.taskPlanner.addTask(StateChange.create(CoreStates.FruitChanged, p, ComboUtils.EraseTime, algorithm.taskPlanner.endTime, fruit.ID, fruit));
			if (core.solver.current != null)
				core.solver.current.timersRemaining.Add(Math.Max(fruit.counter, 0));
			expired |= fruit.counter <= 0;
		}
		if (expired)
		{
			core.game_status.subtractMoves(core.game_status.moves);
			if (core.solver.current != null)
				core.solver.current.forceLose = true;
		}
		return false;
	}
}
