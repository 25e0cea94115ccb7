/*
 * Stores a navigation graph as vertices keyed by integer ID, each holding a position and a map
 * from neighbor ID to edge length, with every edge stored on both of its ends. getNearestPoint
 * snaps a position onto the closest point of an edge next to nearby vertices. buildTrace stores
 * the day in currentDay and then hands the graph to GraphAStar, which reads that day back through
 * isVertexActive. Vertices flagged isOnActiveWalkingPath count as blocked until releaseTrack or
 * their walker clears the flag. toJSON and fromJSON save and load the vertex list under key "a".
 */
using System.Collections.Generic;
using UnityEngine;


public class Graph : JSONSupport {
    
    
    
    /// <summary>
    /// Read by isVertexActive against each vertex's minDay; buildTrace overwrites it before every
    /// search.
    /// </summary>
    public int currentDay;
    /// <summary>
    /// IDs start at 1 and only increase within one instance; fromJSON moves this counter past loaded IDs.
    /// </summary>
    private int nextId = 1;
    /// <summary>
    /// Keyed by GraphVertex.ID; createVertex and fromJSON are the only writers, and getAllVertex
    /// returns this same dictionary object rather than a copy.
    /// </summary>
    private readonly Dictionary<int, GraphVertex> vertex = new Dictionary<int, GraphVertex>();

    public Graph() {
        
    }

    public GraphVertex createVertex(Vector3 pos) {
        GraphVertex v = new GraphVertex();
        v.position = pos;
        v.ID = nextId;
        nextId++;
        vertex[v.ID] = v;
        
        return v;
    }

    public Dictionary<int, GraphVertex> getAllVertex() {
        return vertex;
    }

    /// <summary>
    /// Clears the walking-path flag on every vertex, undoing all flags set by
    /// WalkController.markTraceAsActive at once.
    /// </summary>
    public void releaseTrack() {
        foreach (GraphVertex v in vertex.Values) {
            v.isOnActiveWalkingPath = false;
        }
    }
    
    //Является ли вершина активной - если да, то ключ развернут и через нее можно пройти, а если нет - через нее надо идти придется в обход
    public bool isVertexActive(GraphVertex v) {
        //Если активен, но день не пришел
        if (v.minDay != 0 && currentDay < v.minDay) {
            // A minDay of 0 means no day limit; otherwise the vertex stays blocked until
            // currentDay reaches minDay, e.g. minDay 3 blocks days 1 and 2.
            return false;
        }
        
        // A vertex already claimed by a walking route is treated as blocked, so searches route
        // around it.
        if (v.isOnActiveWalkingPath) {
            return false;
        }
        
        return true;
    }

    
    /// <summary>
    /// Returns null for an unknown ID instead of throwing.
    /// </summary>
    public GraphVertex getVertex(int id) {
        GraphVertex result = null;
        if (vertex.ContainsKey(id)) {
            result = vertex[id];
        }

        return result;
    }

    public void connectVertex(GraphVertex a, GraphVertex b) {
        // Linking a vertex to itself is ignored; linking an existing pair again overwrites the
        // stored length on both sides.
        if (a.ID != b.ID) {
            // Edge cost is the straight distance, e.g. positions (0,0,0) and (3,0,4) give 5.
            float length = (b.position - a.position).magnitude;
            a.connections[b.ID] = length;
            b.connections[a.ID] = length;
        }
    }

    public GraphTrace buildTrace(GraphPoint start_point, GraphPoint end_point, int day_id) {
        // Must be set before the search starts, because GraphAStar checks day limits through
        // isVertexActive while it runs.
        currentDay = day_id;
        GraphAStar astar = new GraphAStar(this);
        GraphTrace trace = astar.buildTrace(start_point, end_point);

        return trace;
    }

    private Vector3 getNearestPointInSegment(Vector3 a, Vector3 b, Vector3 v) {
        Vector3 AB = b - a;
        Vector3 AV = v - a;
        // Clamps to the segment: if v lies behind a or past b, that endpoint is nearest. Example:
        // a=(0,0,0), b=(2,0,0), v=(-1,1,0) gives a dot product of -2 and returns a.
        if (Vector3.Dot(AV, AB) <= 0.0f) return a;

        Vector3 BV = v - b;
        if (Vector3.Dot(BV, AB) >= 0.0f) return b;
          
        // Otherwise v projects inside the segment; with the same a and b, v=(1,1,0) projects to
        // (1,0,0).
        Vector3 result = ProjectPointOnLine(a, AB.normalized, v);

        return result;
    }
      
    public static Vector3 ProjectPointOnLine(Vector3 linePoint, Vector3 lineVec, Vector3 point) {
        //get vector from point on line to point in space
        Vector3 linePointToPoint = point - linePoint;
     
        // lineVec is expected to be unit length, so t is the signed distance along the line; a
        // longer vector would scale the result.
        float t = Vector3.Dot(linePointToPoint, lineVec);
     
        return linePoint + lineVec * t;
    }

    private GraphPoint getNearestGraphPointBetween(GraphVertex a, GraphVertex b, Vector3 point) {
        Vector3 v = getNearestPointInSegment(a.position, b.position, point);
        return new GraphPoint(a, b, v);
    }
    
    private GraphPoint getNearestGraphPoint_one(GraphVertex v, Vector3 point) {
        float min_distance = 0;
        GraphPoint min_point = null;
        // Checks every edge leaving v, so a vertex without connections yields null; ties keep the
        // first edge found because the comparison is strict.
        foreach (var id in v.connections.Keys) {
            GraphVertex n = getVertex(id);
            GraphPoint p = getNearestGraphPointBetween(v, n, point);
            float distance = Vector3.Distance(p.point, point);
            if (min_point == null || distance < min_distance) {
                min_distance = distance;
                min_point = p;
            }
        }

        return min_point;
    }

    private GraphPoint getNearestGraphPoint(List<GraphVertex> list, Vector3 point) {
        // No candidate vertices means no point.
        if (list.Count == 0) return null;
        float min_distance = 0;
        GraphPoint min_point = null;
        foreach (var v in list) {
            GraphPoint p = getNearestGraphPoint_one(v, point);
            if (p != null) {
                float distance = Vector3.Distance(p.point, point);
                if (min_point == null || distance < min_distance) {
                    min_distance = distance;
                    min_point = p;
                }
            }
        }

        return min_point;
    }

    public GraphPoint getNearestPoint(Vector3 p, float search_distance=5.0f) {
        List<GraphVertex> list = new List<GraphVertex>();
        // Only vertices strictly within search_distance are candidates, but their edges are
        // followed in full, so the returned point can lie beyond that radius; with no vertex in
        // range the result is null.
        foreach (GraphVertex v in vertex.Values) {
            float dist = Vector3.Distance(p, v.position);
            if (dist < search_distance) {
                list.Add(v);
            }
        }

        return getNearestGraphPoint(list, p);
    }

    /// <summary>
    /// Queue entry for getPossiblePoints: a vertex ID and the breadth-first depth at which it was
    /// reached, starting at 1.
    /// </summary>
    private struct PointPair {
        public readonly int id;
        public readonly int level;

        public PointPair(int id, int level) {
            this.id = id;
            this.level = level;
        }
    }
    
    //Получить все ребра графа, поиск в ширину до определенной глубины
    public List<GraphPoint> getPossiblePoints(GraphPoint point, int level=3) {
        // Keyed by vertex ID so each vertex appears once, holding the first edge by which it was
        // reached.
        Dictionary<int, GraphPoint> result = new Dictionary<int, GraphPoint>();
        Dictionary<int, int> wasThere = new Dictionary<int, int>();
        Queue<PointPair> queue = new Queue<PointPair>();
        
        // Both ends of the starting edge begin at depth 1.
        queue.Enqueue(new PointPair(point.a.ID, 1));
        queue.Enqueue(new PointPair(point.b.ID, 1));

        while (queue.Count > 0) {
            PointPair p = queue.Dequeue(); 
            int next_level = p.level + 1;
            int current_id = p.id;
            // A vertex reached twice is expanded only at the first visit, which in breadth-first
            // order is at its smallest depth.
            if (!wasThere.ContainsKey(current_id)) {
                GraphVertex current = getVertex(current_id);
                wasThere[current_id] = 1;
                foreach (int next_id in current.connections.Keys) {

                    if (!result.ContainsKey(next_id)) { //Если не найден в этом достаем
                        GraphVertex n = getVertex(next_id);
                        //5 cm
                        if (Vector3.Distance(n.position, point.point) > 0.05f) {
                            // Vertices within 0.05 of the starting point are skipped, so the
                            // caller's own position is not offered as a target.
                            result[next_id] = new GraphPoint(current, n, n.position);
                        }
                    }
                    
                    // With the default level 3, the start vertices and their depth-2 neighbors are
                    // expanded, while depth-3 vertices are recorded but not queued, so results
                    // reach up to two edges beyond the starting edge.
                    if (next_level < level && !wasThere.ContainsKey(next_id)) { //Идем глубже, если не посещали
                        queue.Enqueue(new PointPair(next_id, next_level));
                    }
                }
            } 
        }
        
        return new List<GraphPoint>(result.Values);
    }
    
    public override JSONObject toJSON() {
        JSONObject jo = new JSONObject();
        // Order follows the dictionary's enumeration; fromJSON restores entries by ID, so order
        // does not matter.
        List<GraphVertex> arr = new List<GraphVertex>(vertex.Values);
        jo.@set("a", arr);
        return jo;
    }

    public override void fromJSON(JSONObject obj) {
        if (obj == null) {
            return;
        }
        // Loaded vertices are added over the existing ones, replacing any with the same ID, and
        // nextId moves past the largest loaded ID, e.g. IDs 1, 7 and 4 leave nextId at 8 when it
        // started at 1.
        List <GraphVertex> arr = JSONArray.read<GraphVertex>(obj.getArray("a"));
        foreach (var v in arr) {
            vertex[v.ID] = v;
            if (v.ID >= nextId) nextId = v.ID + 1;
        }
    }

}
