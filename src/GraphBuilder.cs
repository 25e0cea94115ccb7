/*
 * Builds a Graph from the TrackPoint components under a parent object in two passes. The first
 * pass creates a vertex for each point that has neighbors and matches visitor_track, copying its
 * iso position, minDay and stop-point flag, and maps the point's Unity instance ID to the new
 * vertex. The second pass connects each such point to the neighbors that list it back and also
 * received a vertex, so edges never reach excluded points.
 */
using System.Collections.Generic;
using UnityEngine;

//Класс ответственный за построения графа из набора точек
//Сначала строим вершины
//Потом можно грани

public class GraphBuilder {
    public GraphBuilder() {
    }

    public static Graph readGraph(GameObject parent, bool visitor_track=false) {
        Graph result = new Graph();
        Dictionary<int, GraphVertex> cached = new Dictionary<int, GraphVertex>();
        //Вершины можно считать через индекс объекта в иерархии - это быстрее строковых имен
        TrackPoint[] points = parent.GetComponentsInChildren<TrackPoint>();
        //Создаем вершины
        foreach (TrackPoint pt in points) {
            if (pt != null && pt.neighboors != null && pt.neighboors.Count > 0 && pt.visitorTrack == visitor_track) {
                // Vertex IDs follow the order GetComponentsInChildren returns.
                GraphVertex v = result.createVertex(pt.getIsoPosition());
                v.minDay = pt.minDay;
                v.visitorStopPoint = pt.visitorStopPoint;
                cached[pt.GetInstanceID()] = v;
            }
        }
        
        //Связи
        foreach (TrackPoint pt in points) {
            int key = pt.GetInstanceID();
            if (cached.ContainsKey(key)) {
                GraphVertex current = cached[key];
                foreach (TrackPoint lnk in pt.neighboors) {
                    if (TrackPoint.isConnected(pt, lnk)) {
                        int lnk_id = lnk.GetInstanceID();
                        if (cached.ContainsKey(lnk_id)) {
                            result.connectVertex(current, cached[lnk_id]);
                        }
                    }
                }
            }
        }
        
        return result;
    }
}
