using System;
using System.Collections.Generic;

/// <summary>
/// Chameleons change colour: each move counts a chameleon's counter down, and at 0 it takes the
/// next colour of the level and starts its count again.
/// </summary>
public class ChameleonAlgorithmExtension : Fruits_AlgorithmExtension
{
	/// <summary>
	/// The Config of the chameleons that change colour every counter moves (Chameleon1Feature to
	/// Chameleon3Feature): a piece of a random colour of the level that matches like a fruit and
	/// counts for the Chameleon aim when taken off.
	/// </summary>
	public static StandartFruits.Config getConfig(int counter)
	{
		return new StandartFruits.Config()
		{
			aimInfo = FeatureManager.Instance.getTaskTypeByName(TaskTypesConfig.Chameleon),
			featureName = "Chameleon" + counter,
			levelInfoField = "chameleon" + counter,
			drawOrder = 510,
			color = Fruit.NoColor,
			counter = counter,
			algorithmCreator = c => new ChameleonAlgorithmExtension(c)
		};
	}

	public ChameleonAlgorithmExtension(StandartFruits.Config config) : base(config)
	{
	}

	public override List<Func<bool, bool>> getDetonationFinishCallbacks()
	{
		return new List<Func<bool, bool>>() { changeColors };
	}

	bool changeColors(bool moveMade)
	{
		if (!moveMade)
			return false;
		bool changed = false;
		List<int> colors = core.level_info.colors.Count > 0 ? core.level_info.colors : StandartCombinations.allowedColors;
		foreach (Point p in getOwnFruitPoints())
		{
			Fruit fruit = algorithm.table.getCell(p).fruit;
			if (--fruit.counter > 0)
				continue;
			fruit.counter = config.counter;
			fruit.color = colors[(colors.IndexOf(fruit.color) + 1) % colors.Count];
			algorithm.taskPlanner.addTask(StateChange.create(CoreStates.FruitChanged, p, ComboUtils.EraseTime, algorithm.taskPlanner.endTime, fruit.ID, fruit));
			changed = true;
		}
		return changed;
	}
}
