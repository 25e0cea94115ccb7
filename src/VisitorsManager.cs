/*
 * Static lookup from day number to target visitor count, read by WorldVisitors when it is created.
 */
using System.Collections.Generic;
using UnityEngine;

/**
 * <List<int>  day; visitors number>
 * 
 * <4, 3>
 * <6, 4>
 * <8, 5>
 * <12, 7>
 * <15, 10>
 * <19, 12>
 * 
 * 0-3 days -> 0 visitors
 * 4-5 days -> 3 visitors
 * 6-7 days -> 4 visitors
 * 8-11 days -> 5 visitors
 * 12-14 days -> 7 visitors
 * 15-18 days -> 10 visitors
 * 19+ -> 12 visitors
 * 
 **/
public class VisitorsManager
{
    /// <summary>
    /// Rows are {first day, visitors} and must stay in ascending day order, since the lookup
    /// compares each row only with its predecessor.
    /// </summary>
    private static readonly List<List<int>> dayToVisitors = new List<List<int>>
    {
        {new List<int> {4, 3}},
        {new List<int> {6, 4}},
        {new List<int> {8, 5}},
        {new List<int> {12, 7}},
        {new List<int> {15, 10}},
        {new List<int> {19, 12}}
    };

    public VisitorsManager()
    {
    }

    public static int shouldBeVisitorsOnDay(int day)
    {
        if (day < 0) Debug.LogError("Wrong day number was provided!");
        else
        {
            // Day 10: row 0 fails 10 < 4, rows 1 and 2 fail their ranges, row 3 finds 8 <= 10 < 12
            // and returns 5; day 25 reaches the last row and returns 12; a negative day is logged
            // and yields 0.
            for (var i = 0; i < dayToVisitors.Count; i++)
            {
                var pair = dayToVisitors[i];
                if (i == 0)
                {
                    if (day < pair[0]) return 0;
                }
                else
                {
                    var prevPair = dayToVisitors[i - 1];
                    if ((prevPair[0] <= day) && (day < pair[0])) return prevPair[1];
                }
                if ((i == dayToVisitors.Count - 1) && (pair[0] <= day)) return pair[1];
            }
        }
        return 0;
    }
}
