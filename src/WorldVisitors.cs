/*
 * Spawns visitor heroes on free stop vertices of the visitor graph until the day's target count is
 * reached, then, each time the hero controller's coroutine asks, sends each ready visitor to a
 * free stop it can reach or makes it stand longer. _visitors and vertices are parallel lists:
 * vertices[i] is the stop claimed by visitor i, and any stop listed there counts as occupied.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WorldVisitors
{
    private readonly WorldHerosController _worldHeroesController;
    private readonly Graph _visitorGraph;
    private readonly string[] _visitorsId;
    private readonly List<VisitorController> _visitors;
    private readonly List<GraphVertex> vertices;
    /// <summary>
    /// Fixed at construction from that day's id; later day changes do not alter it.
    /// </summary>
    private readonly int _shouldBeVisitors;
    /// <summary>
    /// Counts spawn attempts, since it rises before the null check on the created hero.
    /// </summary>
    private int _numberOfVisitors;

    public WorldVisitors(WorldHerosController world_heroes_controller, Graph visitor_graph)
    {
        _worldHeroesController = world_heroes_controller;
        _visitorGraph = visitor_graph;
        _visitors = new List<VisitorController>();
        vertices = new List<GraphVertex>();
        _shouldBeVisitors = VisitorsManager.shouldBeVisitorsOnDay(TaskManager.Instance.getCurrentDayId());
        _numberOfVisitors = 0;
        _visitorsId = new string[] {"Visitor_Adult1", "Visitor_Adult2", "Visitor_Kid1", "Visitor_Kid2", "Visitor_Kid3", "Visitor_Kid4"};
        // Shuffled once and cycled in spawnVisitor, so the first six spawn attempts use distinct
        // ids in random order.
        URandom.shuffleArray(_visitorsId);
    }

    public void spawnVisitorsIfNecessary()
    {
        if (!enoughVisitors()) instantiateVisitors();
    }

    private void processSingleVisitor(VisitorController visitor, int visitorId)
    {
        // Free stops come in random order; the first with a trace is claimed by overwriting
        // vertices[visitorId], which also frees the previous stop. With none reachable the visitor
        // stands and changes pose.
        var freeVertices = freePoints();
        var updateStaticPoseCounter = true;
        if (freeVertices != null && freeVertices.Count > 0)
        {
            foreach (var v in freeVertices)
            {
                var trace = getUniqueTraceToVertex(visitor, v);
                if (trace != null)
                {
                    visitor.startWalkingUsingTrace(trace);
                    vertices[visitorId] = v;
                    updateStaticPoseCounter = false;
                    break;
                }
            }
        }

        if (updateStaticPoseCounter) visitor.standMoreAndChangePose();
    }

    public IEnumerator giveDirectionsToVisitors()
    {
        for (var i = 0; i < _visitors.Count; i++)
        {
            var visitor = _visitors[i];
            if (visitor != null && visitor.isReadyToGo)
            {
                processSingleVisitor(visitor, i);
                // Yielding after each processed visitor spreads path building over frames, one
                // visitor per frame.
                yield return null;
            }
        }
    }

    public void destroyVisitors()
    {
        // The always-true predicate destroys each visitor object while emptying the list; clearing
        // vertices keeps both lists aligned.
        _visitors.RemoveAll(visitor =>
        {
            UnityEngine.Object.Destroy(visitor.gameObject);
            return true;
        });
        vertices.Clear();
    }

    private List<GraphVertex> freePoints()
    {
        var points = allVisitorStopNotOccupiedAppropriateDayPoints();
        if (points == null) return null;
        URandom.shuffleArray(points);
        return points;
    }

    private bool occupiedSpot(GraphVertex vertex)
    {
        return vertices.Contains(vertex);
    }

    private bool laterDaySpot(GraphVertex vertex)
    {
        // A vertex with minDay 5 is excluded on days 0 to 4.
        return TaskManager.Instance.getCurrentDayId() < vertex.minDay;
    }

    private List<GraphVertex> allVisitorStopNotOccupiedAppropriateDayPoints()
    {
        // A missing graph or vertex table yields an empty list, not null.
        var freePoints = new List<GraphVertex>();
        if (_visitorGraph != null)
        {
            var vertices_list = _visitorGraph.getAllVertex();
            if (vertices_list != null)
            {
                var visitorStopVertices = vertices_list.Values.ToList();

                foreach (var v in visitorStopVertices)
                {
                    if (v.visitorStopPoint && !occupiedSpot(v) && !laterDaySpot(v)) freePoints.Add(v);
                }
            }
        }
        return freePoints;
    }

    private void instantiateVisitors()
    {
        var points = freePoints();
        // Points are computed once and each spawn claims one; if they run out before the target,
        // the next call tries again.
        foreach (var v in points)
        {
            spawnVisitor(v);
            if (enoughVisitors()) return;
        }
    }

    public void spawnNearProvidedIsoPosition(Vector3 isoPosition, int numberOfVisitors, bool faceCamera = false)
    {
        for (var i = 0; i < numberOfVisitors; i++)
        {
            // Recomputed each round because the previous spawn took a stop; the nearest free stop
            // to isoPosition is used, the day target is not checked, and an empty list ends
            // spawning early.
            var freeVertices = freePoints();
            if (freeVertices.Count == 0) return;
            freeVertices.Sort((a,b) =>
            {
                var distanceA = Vector3.Distance(a.position, isoPosition);
                var distanceB = Vector3.Distance(b.position, isoPosition);
                if (distanceA < distanceB ) return -1;
                if (distanceB < distanceA) return 1;
                return 0;
            });
            spawnVisitor(freeVertices[0]);
        }

        if (faceCamera)
        {
            _visitors.ForEach(visitorController =>
            {
                if (visitorController.walkController != null) visitorController.walkController.rotateToFaceCamera();
            });
        }
    }

    private void spawnVisitor(GraphVertex vertex)
    {
        if (_visitorsId == null || _visitorsId.Length == 0) return;
        // With six ids, the seventh attempt (_numberOfVisitors 6) uses index 0 again.
        var visitorId = _visitorsId[_numberOfVisitors % _visitorsId.Length];
        var hero = _worldHeroesController.getVisitor(visitorId);
        ++_numberOfVisitors;
        if (hero == null) return;
        var heroWalkController = hero.walkContorller;
        // Placed directly on the vertex, with teleporting and corner cutting turned off.
        heroWalkController.setGraph(_visitorGraph);
        heroWalkController.isoTr.Position = vertex.position;
        heroWalkController.canTeleport = false;
        heroWalkController.canCutCorners = false;
        var visitor = hero.gameObject.AddComponent<VisitorController>();
        visitor.walkController = heroWalkController;
        _visitors.Add(visitor);
        vertices.Add(vertex);
    }

    private bool enoughVisitors()
    {
        return _shouldBeVisitors <= _numberOfVisitors;
    }

    private GraphTrace getUniqueTraceToVertex(VisitorController currentVisitorController, GraphVertex graphVertex)
    {
        if (currentVisitorController == null || graphVertex == null) return null;
        WalkController _walkController = currentVisitorController.walkController;
        if(_walkController == null) return null;

        // The target is a graph point whose both ends are the vertex; the trace starts at the
        // visitor's current graph point for the current day, and a null result makes
        // processSingleVisitor try the next stop.
        var walkControllerCurrentDestination = new GraphPoint(graphVertex, graphVertex, graphVertex.position);

        var trace = supposedTrace(_walkController, walkControllerCurrentDestination);

        return trace;
    }

    private GraphTrace supposedTrace(WalkController walkController, GraphPoint walkControllerCurrentDestination)
    {
        var walkControllerPoint = walkController.getMyGraphPoint();
        var currentDayId = TaskManager.Instance.getCurrentDayId();

        var trace = _visitorGraph.buildTrace(walkControllerPoint, walkControllerCurrentDestination, currentDayId);

        return trace;
    }
}
