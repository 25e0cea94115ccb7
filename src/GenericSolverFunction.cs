/*
 * Scores one candidate move from its SolverMoveStatistics. getMoveScore adds five parts: aim
 * progress, special fruits created, layer changes, move-down terms and timer penalties.
 * ConsoleSolver passes getMoveScore to SolverAlgorithm, which sorts by this score, drops the
 * lowest-scoring moves and picks randomly among the highest.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public static class GenericSolverFunction
{
    #region AimsScore
    const float AimsCompletedCoef = 0.5f;
    const float AimsCollectedCoef = 0.45f;

    /// <summary>
    /// Each collected aim unit is weighted by its aim's hardness, times 0.45, and each finished
    /// order by its hardness, times 0.5. For example, collecting 3 units of hardness 2 and
    /// finishing one order of hardness 4 gives 6 × 0.45 + 4 × 0.5 = 4.7.
    /// </summary>
    public static float getScoreForAims(SolverMoveStatistics stats)
    {
        float scoreCollected = 0, scoreFinishedTasks = 0;
        
        float max_b = 0;
        float max_f = 0;


        foreach (var item in stats.aimStats)
        {
            var m_b = item.collectedByMove * item.aim.aimInfo.hardness;
            scoreCollected += m_b;

            max_b += m_b;
        }

        foreach (var item in stats.finishedOrders)
        {
            scoreFinishedTasks += item.aimInfo.hardness;

            max_f += item.aimInfo.hardness;
        }

        foreach (var item in stats.tasks.aimParts)
        {
            if (item.remaining != 0)
            {
                max_f += item.aimInfo.hardness;
                max_b += item.remaining * item.aimInfo.hardness;
            }
        }


        return scoreCollected * AimsCollectedCoef + scoreFinishedTasks * AimsCompletedCoef;
    }
    #endregion

    #region FruitCreated
    const float CreateStripedFruit = 2;
    const float CreateBombFruit = 2.5f;
    const float CreateSuperFruit = 5;
    const float FruitCreatorCreateFruit = 1.5f;
    const float OtherFruitCreated = 1.5f;

    /// <summary>
    /// Each created fruit type adds count × its weight. For example, 2 bombs and 1 line fruit give
    /// 2 × 2.5 + 2 = 7. Normal fruits and any other type both weigh 1.5.
    /// </summary>
    public static float getCreatedFruitsScore(SolverMoveStatistics stats)
    {
        var result = 0f;

        foreach (var item in stats.fruitCreated)
        {
            var type = item.Key;
            var count = item.Value;

			if (type == StandartFruitType.Normal)
                result += count * FruitCreatorCreateFruit;
			else
				if (type == StandartFruitType.Bomb)
                result += count * CreateBombFruit;
			else
				if (type == StandartFruitType.Line)
                result += count * CreateStripedFruit;
			else
				if (type == StandartFruitType.Super)
                result += count * CreateSuperFruit;
            else
                result += count * OtherFruitCreated;
        }

        return result;
    }
    #endregion

    #region Layers score
    public static float getLayersScore(SolverMoveStatistics stats)
    {
        float result = 0;
        var allStats = stats.layersStats.Values;

        foreach (var item in allStats)
        {
            var info = item.layerInfo;

            // The per-layer weights come from each layer's info, so whether a layer counts for or
            // against a move is set by data, not here.
            result += info.solverScoreCreate * item.added + info.solverScoreRemove * item.removed;
        }

        return result;
    }
    #endregion

    #region MoveDownScore
    public static float getMoveDownScore(SolverMoveStatistics stats)
    {
        float result = 0;

        var values = stats.moveDownStats.Values;

        foreach (var item in values)
        {
            var m_item = item.info;
            // The three averages are multiplied by the info's own penalty values and summed. Their
            // sign comes from that data.
            result += item.averageHeight * m_item.HEIGHT_PENALTY + item.averageBlocked * m_item.BLOCKED_PENALTY + item.averageNotMovable * m_item.NOT_MOVED_PENALTY;
        }

        return result;
    }
    #endregion

    #region Timers
    /// <summary>
    /// The table is indexed by each remaining-timer value: 1 adds -10, 3 adds -5, 0 adds nothing.
    /// </summary>
    static readonly List<float> timersPenalty = new List<float>() {0, -10, -8, -5,-3,-1,-0.5f,-0.1f,-0.05f, 0,0};

    public static float getTimersScore(SolverMoveStatistics stats)
    {
        float result = 0;
        foreach (var item in stats.timersRemaining)
        {
			// Values of 11 or more fall outside the table and add nothing.
			if (item < timersPenalty.Count)
				result += timersPenalty[item];
        }
        return result;
    }
    #endregion

    /// <summary>
    /// All five parts carry equal weight in the sum, so a large layer or move-down term can
    /// outweigh aim progress.
    /// </summary>
    public static float getMoveScore(SolverMoveStatistics stats)
    {
        float final = 0;
        final += getScoreForAims(stats);
        final += getCreatedFruitsScore(stats);
        final += getLayersScore(stats);

        final += getMoveDownScore(stats);
		final += getTimersScore(stats);

        return final;
    }
}
