/*
 * Marks one graph node in the scene, holding its neighbor list, the day from which it may be used
 * and its track kind; GraphBuilder turns these points into vertices. A link counts only when both
 * points list each other, which connect keeps by adding to both lists. The point's renderer is
 * hidden once the scene starts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrackPoint : MonoBehaviour {
    [HideInInspector]
    public List<TrackPoint> neighboors;
    public int minDay = 0;
    [HideInInspector]
    public bool visitorTrack = false; //false - square track, true - visitor track that has to be sorted out with square track
    [HideInInspector]
    public bool visitorStopPoint = false;

    public void Start() {
        var r = GetComponent<Renderer>();
        if (r != null) {
            r.enabled = false;
        }
    }

    public bool hasNeighboorsConnect() {
        foreach (TrackPoint p in neighboors) {
            if (isConnected(this, p)) {
                return true;
            }
        }
        
        return false;
    }
    
    static private bool isValid(TrackPoint a, TrackPoint b) {
        // Unity's overloaded comparison also treats destroyed objects as null here, and a point is
        // never paired with itself.
        if (a != null && b != null && a != b) {
            return true;
        }

        return false;
    }
    
    public static bool isConnected(TrackPoint a, TrackPoint b) {
        if (isValid(a, b) && b.neighboors.Contains(a) && a.neighboors.Contains(b)) {
            return true;
        }
        return false;
    }

    public static void connect(TrackPoint a, TrackPoint b) {
        // Skips pairs already linked both ways, so repeated calls add no duplicates for them.
        if (!isConnected(a, b) && isValid(a, b)) {
            a.neighboors.Add(b);
            b.neighboors.Add(a);
        }
    }

    public static void disconnect(TrackPoint a, TrackPoint b) {
        if (isValid(a, b)) {
            a.neighboors.Remove(b);
            b.neighboors.Remove(a);
        }
    }
    
    public Vector3 getIsoPosition() {
        return GetComponent<Isometry.IsoTransform>().Position;
    }
}
