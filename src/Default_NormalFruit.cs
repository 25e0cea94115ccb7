/*
 * Detonates plain fruits and provides removePointAsNormalFruit, the DetonateNormal animation step
 * that the super fruit also uses for its partner cell. normalFruit clears the cell, puts in any
 * fruit scheduled for that point, picks a sound index and queues the animation; the constructor
 * registers the instance as comboUtils.normalFruit so other handlers reach it.
 */
using UnityEngine;

public class Default_DetonateInfo
{
	public int bombRadius = 1;

	public int normalSoundId;

	public Fruit replacementFruit;

	public CellDetonationAnimationArguments animationArguments;
}

public class Default_NormalFruit
{
	private readonly ComboUtils comboUtils;

    private const int MaxNormalSoundId = 8;
    public const int DetonationTime = 180;

	public Default_NormalFruit(Algorithm algorithm, ComboUtils comboUtils)
	{
		this.comboUtils = comboUtils;
		this.comboUtils.normalFruit = this;
	}

	public void removePointAsNormalFruit(int delay, FigureDetonation info, Point point, Fruit f, Default_DetonateInfo detonation_info = null, CellDetonationAnimationArguments animationArguments = null)
	{
		if (detonation_info == null)
		{
			detonation_info = new Default_DetonateInfo();
		}
		detonation_info.animationArguments = animationArguments;
		int duration = DetonationTime;
		// Points reached by a super-fruit ray carry its arguments and animate for 375 ms instead
		// of 180.
		if (animationArguments != null && animationArguments.isCustomAnimation && animationArguments.argument is SuperFruitDetonationAnimationArguments)
		{
			duration = 375;
		}
		StateChange action = StateChange.create(DefaultFruitStates.DetonateNormal, point, duration, delay, f.ID, detonation_info);
		info.addAnimationAction(point, action);
	}

	public FruitDetonationResult normalFruit(int delay, FigureDetonation info, Point point, Cell cell, bool is_neighboor, CellDetonationAnimationArguments animationArguments = null)
	{
		if (is_neighboor)
		{
			return null;
		}
		Fruit fruit = cell.fruit;
		if (fruit.type == StandartFruitType.Normal)
		{
			cell.fruit = null;
			info.waitUntilMovedownDoneBeforeDetonation = true;
			int iterationCoeficient = comboUtils.getIterationCoeficient();
			info.addFigureScore(0 * iterationCoeficient);
			Default_DetonateInfo detonateInfo = new Default_DetonateInfo();
			// A special fruit scheduled for this point, such as one from placeLineInFigure or
			// placeSuperInFigure, takes the cell at once and plays with sound 0.
			Fruit replacementFruit = info.getReplacementFruit(point);
			if (replacementFruit != null)
			{
				detonateInfo.replacementFruit = replacementFruit;
				detonateInfo.normalSoundId = 0;
				cell.fruit = replacementFruit;
			}
			else
			{
				// The sound index follows the iteration coefficient, capped at 8: a coefficient of
				// 3 gives 3, one of 11 gives 8.
				detonateInfo.normalSoundId = iterationCoeficient;
				if (detonateInfo.normalSoundId > 8)
				{
					detonateInfo.normalSoundId = 8;
				}
			}
			removePointAsNormalFruit(delay, info, point, fruit, detonateInfo, animationArguments);
			comboUtils.core.aims.onAimIsCollected(delay, info, point, comboUtils.Task_AimFruits, fruit.color);
			return comboUtils.createFruitNormalResult(fruit, delay);
		}
		return null;
	}

	/// <summary>
	/// Processes only the booster point and sends it to animation at once.
	/// </summary>
	public void applyBombBooster(Point p)
	{
		FigureDetonation figureDetonation = FigureDetonation.createFromPoint(p);
		comboUtils.core.calculateDetonation.processFigurePoint(figureDetonation, p, 0, 0);
		comboUtils.core.calculateDetonation.sendToAnimation(figureDetonation, 0);
	}
}
