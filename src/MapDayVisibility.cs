/*
 * Plain data holder for two day numbers set in the inspector.
 */
using UnityEngine;

public class MapDayVisibility : MonoBehaviour
{
    public int blackUntilDay;
    public int hideOnDay;
}
