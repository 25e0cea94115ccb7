/*
 * Turns starting boosters into special fruits at level start. placeStartingBoosters lists one
 * offer per fruit to make. addStartFruits converts random swipeable normal fruits when there are
 * enough; otherwise it reserves random empty cells in place_points. createBooster, registered with
 * fruitSpawn as a start-fruit creator, applies the matching offer when a fruit is created at a
 * reserved point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Default_StartingBoosters
{
	private readonly Algorithm algorithm;

	private readonly ComboUtils comboUtils;

	/// <summary>
	/// Counts Start_BombStripe offers already applied: the first becomes a bomb, later ones line
	/// fruits.
	/// </summary>
	private int bomb_stripe_offer;

	private readonly List<Booster> offers = new List<Booster>();

	/// <summary>
	/// Reserved empty cells; the point at index i is paired with offers[i].
	/// </summary>
	private List<Point> place_points = new List<Point>();

	public Default_StartingBoosters(Algorithm algorithm, ComboUtils comboUtils)
	{
		this.algorithm = algorithm;
		this.comboUtils = comboUtils;
		this.comboUtils.core.fruitSpawn.addStartFruitCreator(new RandomFruitCreator(createBooster));
	}

	private void applyOffer(int offer_i, Cell cell)
	{
		Fruit fruit = cell.fruit;
		Booster booster = offers[offer_i];
		if (booster == Booster.Start_BombStripe)
		{
			if (bomb_stripe_offer == 0)
			{
				fruit.type = StandartFruitType.Bomb;
			}
			else
			{
				int lineDirection = StandartFruitLineDirection.Horizontal;
				// Random.value of 0.5 or more picks Vertical, giving each direction about even
				// odds.
				if (UnityEngine.Random.value >= 0.5)
				{
					lineDirection = StandartFruitLineDirection.Vertical;
				}
				fruit.type = StandartFruitType.Line;
				fruit.lineDirection = lineDirection;
			}
			bomb_stripe_offer++;
		}
		else if (booster == Booster.Start_Super)
		{
			fruit.color = StandartFruitColor.Green;
			fruit.type = StandartFruitType.Super;
		}
	}

	private Fruit createBooster(Point p)
	{
		if (place_points.Count > 0 && place_points.Contains(p))
		{
			Cell paramObject = algorithm.table.getCell(p);
			int offer_i = place_points.IndexOf(p);
			applyOffer(offer_i, paramObject);
			return paramObject.fruit;
		}
		return null;
	}

	public void placeStartingBoosters()
	{
		List<Booster> starting_boosters = comboUtils.core.boosters.starting_boosters;
		if (starting_boosters.Contains(Booster.Start_Super))
		{
			// With both boosters, offers become [Start_Super, Start_BombStripe, Start_BombStripe]:
			// one super fruit, one bomb and one line fruit.
			addOffer(Booster.Start_Super, 1);
		}
		if (starting_boosters.Contains(Booster.Start_BombStripe))
		{
			addOffer(Booster.Start_BombStripe, 2);
		}
		if (offers.Count > 0)
		{
			addStartFruits();
		}
	}

	private void addOffer(Booster booster, int quantity)
	{
		for (int i = 0; i < quantity; i++)
		{
			offers.Add(booster);
		}
	}

	public void addStartFruits()
	{
		if (offers.Count <= 0)
		{
			return;
		}
		List<Point> candidates_later = new List<Point>();
		List<Cell> candidates_now = new List<Cell>();
		algorithm.table.forEach(delegate(Cell cell, Point point)
		{
			if (cell != null && cell.showable && !cell.blockMovement && cell.fruit == null)
			{
				candidates_later.Add(point);
			}
			if (cell != null && cell.fruit != null && Cell.canSwipeCell(cell) && cell.fruit.type == StandartFruitType.Normal)
			{
				candidates_now.Add(cell);
			}
		});
		// Offers go onto existing fruits only when all of them fit; otherwise none do and the
		// empty-cell path is used.
		if (candidates_now.Count >= offers.Count)
		{
			URandom.shuffleArray(candidates_now);
			int count = offers.Count;
			for (int j = 0; j < count; j++)
			{
				applyOffer(j, candidates_now[j]);
			}
			return;
		}
		URandom.shuffleArray(candidates_later);
		// With fewer empty cells than offers, only the leading offers get a point: 3 offers and 2
		// cells reserve points for offers 0 and 1.
		int placed = Math.Min(candidates_later.Count, offers.Count);
		if (placed > 0)
		{
			place_points = candidates_later.GetRange(0, placed);
		}
	}
}
