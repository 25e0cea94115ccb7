/*
 * Finds a route between two points lying on graph edges with A* over the vertices, using edge
 * lengths as costs and the straight distance to the end point as the heuristic. Both ends of the
 * start edge are seeded with their distance to the start point, and the open vertex with the
 * lowest f-score is expanded next. Whenever a vertex on the end edge gets a better g-score, a
 * candidate route is recorded. The search stops once the next vertex's f-score exceeds the best
 * route, then follows cameFrom back to build the trace. buildTrace resets the search state held in
 * fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class GraphAStar {
    private readonly Graph graph;
    
    /// <summary>
    /// Vertex on the end edge that closes the best route so far; reconstruct_path starts from it.
    /// </summary>
    private GraphVertex shortest_last;
    /// <summary>
    /// Vertices already expanded or found blocked; they are never reopened.
    /// </summary>
    private Dictionary<int, GraphVertex> closedSet;
    private Dictionary<int, GraphVertex> openSet;
    private Dictionary<int, GraphVertex> cameFrom;
    private Dictionary<int, float> gScore;
    private Dictionary<int, float> fScore;
    private GraphPoint start;
    private GraphPoint end;

    /// <summary>
    /// Length of the best finished route, or -1 while none has been found.
    /// </summary>
    private float shortest_route = -1;
    
    public GraphAStar(Graph graph) {
        this.graph = graph;
    }

    private GraphTrace getSuperShortPathIfExists() {
        // When both points are on one edge, the trace has no vertices and leads straight from
        // start to end.
        if (GraphPoint.isSameSegment(start, end)) {
            return new GraphTrace(start, end);
        }

        return null;
    }
    
    /// <summary>
    /// Returns true when the vertex had no score yet or the new value is lower, which is the signal
    /// to update its parent and f-score; an equal value returns false.
    /// </summary>
    private bool setGScrore(int id, float value) {
        if (!gScore.ContainsKey(id)) {
            gScore[id] = value;
            return true;
        }
        
        if (gScore[id] > value) {
            gScore[id] = value;
            return true;
        }

        return false;
    }
    
    /// <summary>
    /// Only ever lowers an existing f-score, matching setGScrore.
    /// </summary>
    private void setFScrore(int id, float value) {
        if (!fScore.ContainsKey(id)) {
            fScore[id] = value;
        } else if (fScore[id] > value) {
            fScore[id] = value;
        }
    }

    private float heuristic_cost_estimate(GraphVertex v) {
        // Edge lengths are also straight distances, so by the triangle inequality this never
        // exceeds the remaining route length.
        return Vector3.Distance(v.position, end.point);
    }

    private GraphVertex getNextVertex() {
        GraphVertex shortest = null;
        float minScore = 0;
        // Scans the whole open set linearly; every open vertex already has an f-score, because
        // both start vertices and each newly reached neighbor get one.
        foreach (KeyValuePair<int, GraphVertex> pair in openSet) {
            int id = pair.Key;
            GraphVertex v = pair.Value;

            var currentScore = fScore[id];
            if (currentScore < minScore || shortest == null) {
                minScore = currentScore;
                shortest = v;
            }
        }
       
        return shortest;
    }

    private bool isTimeToFinishSearch(GraphVertex current) {
        float score = fScore[current.ID];
        // Because f-scores never overestimate, a vertex whose f-score is above the best route
        // cannot lead to a shorter one.
        if (shortest_route > 0 && score > shortest_route) return true;
        return false;
    }
    
    private GraphTrace reconstruct_path(GraphVertex current) {
        // Follows cameFrom from the closing vertex back to a start vertex, so the track lists the
        // end side first; WalkRoute consumes it from the last element.
        List<GraphVertex> track = new List<GraphVertex>();
        track.Add(current);
        while (cameFrom.ContainsKey(current.ID)) {
            current = cameFrom[current.ID];
            track.Add(current);
        }
        
        return new GraphTrace(start, end) { track = track };
    }

    /// <summary>
    /// A vertex on the end edge closes a route: its g-score plus the straight distance to the end
    /// point. Example: g 4.0 at vertex a, end point 1.5 away, route length 5.5.
    /// </summary>
    private void checkIfPathFound(GraphVertex v, float route_length) {
        // Only an endpoint of the end edge can close a route.
        if (v.ID == end.a.ID || v.ID == end.b.ID) {
            // Callers pass the g-score here, so adding the end distance gives the route length.
            route_length += Vector3.Distance(v.position, end.point);
            if (shortest_route < 0 || shortest_route > route_length) {
                shortest_route = route_length;
                shortest_last = v;
            }
        }
    }

    public GraphTrace buildTrace(GraphPoint start_point, GraphPoint end_point) {
        // Missing endpoints, e.g. when getNearestPoint found nothing in range, give no trace.
        if (start_point == null || end_point == null) {
            return null;
        }
        
        start = start_point;
        end = end_point;

        var superShort = getSuperShortPathIfExists();
        if (superShort != null) {
            return superShort;
        }
    
        // Reset per search so a reused instance does not keep an earlier best route.
        shortest_route = -1;
        shortest_last = null;
        closedSet = new Dictionary<int, GraphVertex>();
        openSet = new Dictionary<int, GraphVertex>();
        openSet[start.a.ID] = start.a;
        openSet[start.b.ID] = start.b;
        cameFrom = new Dictionary<int, GraphVertex>();
        gScore = new Dictionary<int, float>();
        //Add start
        GraphVertex va = graph.getVertex(start.a.ID);
        GraphVertex vb = graph.getVertex(start.b.ID);
        // Initial g-score is each start vertex's distance to the start point, e.g. 1.2 and 0.8 for
        // a point 1.2 from a on a 2.0 edge.
        setGScrore(va.ID, Vector3.Distance(va.position, start.point));
        setGScrore(vb.ID, Vector3.Distance(vb.position, start.point));

        //Add end
        fScore = new Dictionary<int, float>();
        var fScorea = heuristic_cost_estimate(va);
        var fScoreb = heuristic_cost_estimate(vb);
        setFScrore(va.ID, fScorea);
        setFScrore(vb.ID, fScoreb);
        // A start vertex may itself lie on the end edge, so a route can be known before the loop
        // runs.
        checkIfPathFound(va, gScore[va.ID]);
        checkIfPathFound(vb, gScore[vb.ID]);

        while (openSet.Count > 0) {
            GraphVertex current = getNextVertex();

            //Если надо закончить поиск
            if (isTimeToFinishSearch(current)) {
                // Returns the best route found so far instead of expanding further.
                return reconstruct_path(shortest_last);
            }

            //Текущий фиксированный
            openSet.Remove(current.ID);
            closedSet[current.ID] = current;

            //Если вершина активна, то выберем следующие
            if (graph.isVertexActive(current)) {
                foreach (KeyValuePair<int, float> pair in current.connections) { //Все ее соседи
                    int id = pair.Key;
                    float pathlen = pair.Value;

                    if (!closedSet.ContainsKey(id)) { //Еще не было в закрытом списке
                        GraphVertex neighbor = graph.getVertex(id);
                        if (!graph.isVertexActive(neighbor)) {
                            // A blocked neighbor is closed at once, so no route passes through it
                            // in this search.
                            closedSet[id] = neighbor;
                        } else {

                            // Example: g 2.5 at current plus a 1.5 edge gives 4.0.
                            float tentative_g_score = gScore[current.ID] + pathlen; //Длина варианта до сюда
                            
                            if (!openSet.ContainsKey(id)) {//Не попадалась в открытом списке на обработку
                                openSet[id] = neighbor;
                            }

                            // Parent, f-score and route check change only when this path is
                            // shorter than the neighbor's best so far.
                            if (setGScrore(id, tentative_g_score)) {
                                // Наилучший путь еще не найден или можно лучше найти
                                var fscore = tentative_g_score + heuristic_cost_estimate(neighbor);
                                cameFrom[id] = current; //Как мы сюда попали?
                                setFScrore(id, fscore);
                                checkIfPathFound(neighbor, tentative_g_score);
                            }
                        }
                    }
                }
            }
        }

        // Reached when the open set empties; without a recorded route the result is null.
        if (shortest_route > 0) return reconstruct_path(shortest_last);
        return null;
    }
}
