/*
 * Holds a point together with a color, a detonated flag, a move-listening flag and a missed-eat
 * counter. Both clone methods copy all five fields by assignment, either into an instance the
 * caller passes or into a new one.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using I2.Loc;
using Debug = UnityEngine.Debug;

public class ColorEaterPointInfo {
    public Point _current_point;
    public int _color = 0;
    public bool _detonated = false;
    public bool _listening_move = false;
    public int missedEat = 0;


    public void clone( ref ColorEaterPointInfo to ) {
        to._current_point = _current_point;
        to._color = _color;
        to._detonated = _detonated;
        to._listening_move = _listening_move;
        to.missedEat = missedEat;
    }
    public ColorEaterPointInfo clone() {
        var info = new ColorEaterPointInfo();
        clone( ref info );
        return info;
    }
}
