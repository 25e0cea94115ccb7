/*
 * Spreads a bottom roll-out layer onto cells hit by a detonation when an active roll-out is linked
 * to them. The extension hooks the special-fruit callbacks. Before a super fruit, bomb or line
 * detonates, that detonation's extension data records the special's type and center, and after it
 * the record is cleared. addRollOutIfNecessary is registered as a bottom-layer calculator and
 * rolls the layer out on a hit point when the figure or the recorded special reaches a rolled-out
 * cell. rollOut adds the layer and reports aim progress.
 */
using System.Collections.Generic;

public class RollOutAlgorithmExtension : Layers_AlgorithmExtension
{
	/// <summary>
	/// Id of this feature's layer, looked up in a cell's activeLayers to decide whether the cell is
	/// rolled out.
	/// </summary>
	readonly int layerId;

	/// <summary>
	/// Key for reading this extension's RollOutFigureDetonation data stored on each
	/// FigureDetonation.
	/// </summary>
	readonly int extensionIdForFigureDetonation;

	public RollOutAlgorithmExtension(StandartLayers.Config config) : base (config)
	{
		this.layerId = config.layerInfo.layerId;
		this.extensionIdForFigureDetonation = FigureDetonation.getExtensionId();
	}

	public override void init ()
	{
		base.init ();

		// Each special gets a before-hook that records its center and an after-hook that clears
		// it. The special+special erasing hooks only check the figure's own points.
		standartCombinations.beforeSuperFruitDetonationCallback += beforeSuperFruitDetonation;
		standartCombinations.afterSuperFruitDetonationCallback += afterAnySpecialDetonation;
		standartCombinations.beforeSuperFruitReplaceCallback += beforeTurningCallback;

		standartCombinations.beforeBombDetonationCallback += beforeBombDetonation;
		standartCombinations.afterBombDetonationCallback += afterAnySpecialDetonation;
		standartCombinations.beforeErasingOtherInBombBomb += beforeErasingOtherInSpecialSpecial;

		standartCombinations.beforeLineDetonationCallback += beforeLineDetonation;
		standartCombinations.afterLineDetonationCallback += afterAnySpecialDetonation;
		standartCombinations.beforeErasingOtherInLineLine += beforeErasingOtherInSpecialSpecial;
		standartCombinations.beforeErasingOtherInLineBomb += beforeErasingOtherInSpecialSpecial;
	}

	void beforeSuperFruitDetonation (Point point, FigureDetonation info, int delay)
	{
		RollOutFigureDetonation rollOutInfo = getRollOutInfo(info);
		// rollOutCreatedBySpecial runs before setNewTypeData, so a special set off by another
		// special is judged against the outer special's center. After that, the record holds this
		// super fruit's center.
		this.rollOutCreatedBySpecial(rollOutInfo, point, delay, info);
		rollOutInfo.setNewTypeData(RollOutFigureDetonation.FigureDetonationType.SuperFruit, new PointPtr(point));
	}

	void beforeTurningCallback (Point point, int delay, Point detonationCenter, FigureDetonation info)
	{
		// A cell turned by a super fruit gets the layer only if the super fruit's center holds an
		// active roll-out.
		if (this.isPointHasRollOutOnIt(detonationCenter, info))
		{
			this.rollOut(point, delay, info);
		}
	}

	void beforeBombDetonation (Point point, FigureDetonation info, int delay)
	{
		var rollOutInfo = getRollOutInfo(info);
		rollOutCreatedBySpecial(rollOutInfo, point, delay, info);
		rollOutInfo.setNewTypeData(RollOutFigureDetonation.FigureDetonationType.Bomb, new PointPtr(point));
	}

	void beforeLineDetonation (Point point, FigureDetonation info, int delay)
	{
		RollOutFigureDetonation rollOutInfo = getRollOutInfo(info);
		rollOutCreatedBySpecial(rollOutInfo, point, delay, info);
		rollOutInfo.setNewTypeData(RollOutFigureDetonation.FigureDetonationType.Line, new PointPtr(point));
	}

	void beforeErasingOtherInSpecialSpecial(Point point, FigureDetonation info, int delay)
	{
		this.rollOutIfFigureIncludesRollOut(point, info, delay);
	}

	void afterAnySpecialDetonation (Point point, FigureDetonation info, int ignoreArg)
	{
		RollOutFigureDetonation rollOutInfo = getRollOutInfo(info);
		rollOutInfo.resetTypeData();
	}

	RollOutFigureDetonation getRollOutInfo (FigureDetonation info)
	{
		return info.getExtensionInfo<RollOutFigureDetonation>(this.extensionIdForFigureDetonation);
	}

	/// <summary>
	/// Always returns null, so any layer it adds comes through rollOut. The checks run in order:
	/// the point is already rolled out, then any figure point is rolled out, then the active
	/// special's center.
	/// </summary>
	LayerDetonationResult addRollOutIfNecessary(int delay, FigureDetonation info, Point point, Cell cell, bool isNeighbour, CellDetonationAnimationArguments animationArguments = null)
	{
		if (this.isPointHasRollOutOnIt(point, info))
		{
			return null;
		}

		if (this.rollOutIfFigureIncludesRollOut(point, info, delay))
		{
			return null;
		}

		RollOutFigureDetonation rollOutInfo = getRollOutInfo(info);
		this.rollOutCreatedBySpecial(rollOutInfo, point, delay, info);

		return null;
	}

	bool rollOutIfFigureIncludesRollOut (Point point, FigureDetonation info, int delay)
	{
		// Once any figure point qualifies, the given point is rolled out, not pt. Returning true
		// lets callers skip the special-center check.
		foreach (Point pt in info.figurePoints)
		{
			if (this.isPointHasRollOutOnIt(pt, info))
			{
				this.rollOut(point, delay, info);
				return true;
			}
		}
		return false;
	}

	void rollOutCreatedBySpecial (RollOutFigureDetonation rollOutInfo, Point point, int delay, FigureDetonation info)
	{
		PointPtr pp = rollOutInfo.specialFruitDetonationCenter;

		// Null means no special is currently recorded as detonating, so nothing spreads from a
		// center.
		if (pp == null)
		{
			return;
		}

		if (rollOutInfo.type == RollOutFigureDetonation.FigureDetonationType.Line)
		{
			// For a line, the point gets the layer only if a rolled-out cell lies between it and
			// the line's center.
			bool isPointAfterRollOut = this.isAfterRolledOutOnTheLineWay(point, pp, info);
			if (isPointAfterRollOut)
			{
				this.rollOut(point, delay, info);
			}
		}
		else if (   rollOutInfo.type == RollOutFigureDetonation.FigureDetonationType.Bomb 
				 || rollOutInfo.type == RollOutFigureDetonation.FigureDetonationType.SuperFruit
			)
		{
			if (this.isPointHasRollOutOnIt(pp, info))
			{
				this.rollOut(point, delay, info);
			}
		}
	}

	/// <summary>
	/// Walks from pointToCheck toward the center, both ends included. For example, with center
	/// (3,5) and point (3,8) it checks y = 8, 7, 6, 5 and returns true at the first rolled-out
	/// cell. Points off the center's row and column return false.
	/// </summary>
	bool isAfterRolledOutOnTheLineWay (Point pointToCheck, Point detonationCenterPoint, FigureDetonation info)
	{
		PointPtr pp = new PointPtr(pointToCheck);

		if (pointToCheck.x == detonationCenterPoint.x)
		{
			if (pointToCheck.y > detonationCenterPoint.y)
			{
				while (pp.y >= detonationCenterPoint.y)
				{
					if (this.isPointHasRollOutOnIt(pp, info))
					{
						return true;
					}
					pp.y--;
				}
			}
			else if (pointToCheck.y < detonationCenterPoint.y)
			{
				while (pp.y <= detonationCenterPoint.y)
				{
					if (this.isPointHasRollOutOnIt(pp, info))
					{
						return true;
					}
					pp.y++;
				}
			}
			else if (this.isPointHasRollOutOnIt(pointToCheck, info))
			{
				return true;
			}
		}
		else if (pointToCheck.y == detonationCenterPoint.y)
		{
			if (pointToCheck.x > detonationCenterPoint.x)
			{
				while (pp.x >= detonationCenterPoint.x)
				{
					if (this.isPointHasRollOutOnIt(pp, info))
					{
						return true;
					}
					pp.x--;
				}
			}
			else if (pointToCheck.x < detonationCenterPoint.x)
			{
				while (pp.x <= detonationCenterPoint.x)
				{
					if (this.isPointHasRollOutOnIt(pp, info))
					{
						return true;
					}
					pp.x++;
				}
			}
			else if (this.isPointHasRollOutOnIt(pointToCheck, info))
			{
				return true;
			}
		}

		return false;
	}

	bool isPointHasRollOutOnIt (Point point, FigureDetonation info)
	{
		// If this detonation removed a top layer at the point and that layer's cell blocked
		// detonation or movement, the roll-out under it does not count yet.
		if (this.rollOutWasOpenedByTheCurrentDetonation(point, info))
		{
			return false;
		}

		Cell cell = core.algorithm.table.getCell(point);
		return this.isRollOutInTheCell(cell);
	}

	bool rollOutWasOpenedByTheCurrentDetonation (Point point, FigureDetonation info)
	{
		// Top-layer cells as they were before this detonation, keyed by point. Points that had
		// none return false.
		Dictionary<Point, Cell> topLayers = info.detonatedTopLayersBeforeDetonation;
		if (!topLayers.ContainsKey(point))
		{
			return false;
		}

		Cell cell = topLayers[point];
		bool res = cell.blockDetonation || cell.blockMovement;

		return res;
	}

	bool isRollOutInTheCell (Cell cell)
	{
		bool containsLayer = cell.activeLayers.ContainsKey(this.layerId);
		// A cell that blocks detonation or movement counts as not rolled out, even when the layer
		// is present.
		bool isValidState  = !cell.blockDetonation && !cell.blockMovement;

		return containsLayer && isValidState;
	}
		
	void rollOut (Point point, int delay, FigureDetonation info)
	{
		// This guard keeps a cell from getting the layer twice and its aim from being counted
		// twice.
		if (this.isPointHasRollOutOnIt(point, info))
		{
			return;
		}

		Cell cell = core.algorithm.table.getCell(point);
		this.addLayerSinglePoint(delay, info, point, cell, 1, false, true);

		// Aim progress is reported only when an aim is set, once for each newly rolled-out cell.
		if (this.aim != null)
		{
			this.core.aims.onAimIsCollected(delay, info, point, this.aim.taskType);
		}
	}

	public override List<AnimationExtension> getAnimationExtensions ()
	{
		List<AnimationExtension> res = base.getAnimationExtensions();
		return res;
	}

	public override List<LayerDetonationCalculator> getBottomLayersCalculator ()
	{
		// The base list may be null. addRollOutIfNecessary is appended after the base calculators.
		List<LayerDetonationCalculator> res = base.getBottomLayersCalculator() ?? new List<LayerDetonationCalculator>();
		res.AddRange(new List<LayerDetonationCalculator>()
        {
            this.addRollOutIfNecessary
        });

		return res;
	}
}
