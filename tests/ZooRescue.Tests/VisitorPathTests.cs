using System;
using System.Collections.Generic;
using System.IO;
using Isometry;
using UnityEngine;
using Xunit;

/// <summary>
/// A visitor on the shipped map's visitor graph (world.json), joined as WorldVisitors joins it:
/// the visitor stands on a stop point, the route to another free stop point is found by
/// Graph.buildTrace (GraphAStar) from the walker's own graph point, and the visitor walks it
/// through VisitorController and WalkController, frame by frame.
/// </summary>
public class VisitorPathTests
{
	private const int Day = 1;

	private static bool isOpen(GraphVertex v)
	{
		return v.minDay == 0 || v.minDay <= Day;
	}

	[Fact]
	public void VisitorWalksAnOpenRouteBetweenStopPointsOfTheShippedMap()
	{
		EngineLoop.Reset();
		EngineLoop.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		SerWorld world = WorldHolder.Instance.readResouceFromFile<SerWorld>("world");
		Graph graph = world.visitorGraph;
		Assert.NotNull(graph);

		// The two open stop points farthest apart, so the route has vertices between them.
		List<GraphVertex> stops = new List<GraphVertex>();
		foreach (GraphVertex v in graph.getAllVertex().Values)
		{
			if (v.visitorStopPoint && isOpen(v))
				stops.Add(v);
		}
		Assert.True(stops.Count >= 2);
		GraphVertex from = null, to = null;
		foreach (GraphVertex a in stops)
		{
			foreach (GraphVertex b in stops)
			{
				if (from == null || Vector3.Distance(a.position, b.position) > Vector3.Distance(from.position, to.position))
				{
					from = a;
					to = b;
				}
			}
		}

		// The visitor as WorldHerosController.getVisitor and WorldVisitors.spawnVisitor set it up.
		IsoInput input = new GameObject("map input").AddComponent<IsoInput>();
		GameObject go = new GameObject("Visitor_Adult1");
		IsoTransform iso = go.AddComponent<IsoTransform>();
		WalkController walker = go.AddComponent<WalkController>();
		walker.isoTr = iso;
		walker.animator = go.AddComponent<Animator>();
		walker.input = input;
		Hero3D hero = go.AddComponent<Hero3D>();
		hero.walkContorller = walker;
		hero.init();
		hero.walkContorller.setGraph(graph);
		hero.walkContorller.isoTr.Position = from.position;
		walker.canTeleport = false;
		walker.canCutCorners = false;
		VisitorController visitor = go.AddComponent<VisitorController>();
		visitor.walkController = walker;

		// WorldVisitors.supposedTrace: from the walker's graph point to the stop point.
		GraphPoint start = walker.getMyGraphPoint();
		GraphPoint destination = new GraphPoint(to, to, to.position);
		GraphTrace trace = graph.buildTrace(start, destination, Day);
		Assert.NotNull(trace);

		// The track runs end-first: from the stop point back to an end of the visitor's own path,
		// along connected vertices that are open on this day.
		List<GraphVertex> track = trace.track;
		Assert.True(track.Count >= 2);
		Assert.Same(to, track[0]);
		GraphVertex first = track[track.Count - 1];
		Assert.True(first == start.a || first == start.b);
		for (int i = 0; i < track.Count; i++)
		{
			Assert.True(isOpen(track[i]));
			if (i > 0)
				Assert.True(track[i].connections.ContainsKey(track[i - 1].ID));
		}

		visitor.startWalkingUsingTrace(trace);
		Assert.True(walker.isWalking());
		Assert.False(visitor.isReadyToGo);
		Assert.Same(to, visitor.currentDestination);
		Assert.True(to.isOnActiveWalkingPath);

		List<Vector3> walked = new List<Vector3>();
		for (int frame = 0; frame < 60 * 60 && walker.isWalking(); frame++)
		{
			EngineLoop.RunFrame();
			walked.Add(iso.Position);
		}

		Assert.False(walker.isWalking());
		Assert.True(Vector3.Distance(to.position, iso.Position) < 0.02f);
		// Every vertex of the track is passed, in order, with no jumps on the way.
		int reached = 0;
		for (int step = track.Count - 1; step >= 0; step--)
		{
			while (reached < walked.Count && Vector3.Distance(walked[reached], track[step].position) >= 0.05f)
				reached++;
			Assert.True(reached < walked.Count, "vertex " + track[step].ID + " not passed in order");
		}
		for (int i = 1; i < walked.Count; i++)
			Assert.True(Vector3.Distance(walked[i - 1], walked[i]) < 0.05f);
		// The route's vertices are free again for other walkers.
		foreach (GraphVertex v in track)
			Assert.False(v.isOnActiveWalkingPath);

		// The visitor stands on the map where the projection puts the stop point.
		Vector3 screen = Isometric.IsoToScreen(to.position);
		Assert.True(Mathf.Abs(go.transform.localPosition.x - screen.x) < 0.03f);
		Assert.True(Mathf.Abs(go.transform.localPosition.y - screen.y) < 0.03f);
		Assert.True(Vector3.Distance(to.position, Isometric.ScreenToIso(screen)) < 0.001f);

		// It stands there 1 to 3 seconds and is then ready for its next stop.
		for (int frame = 0; frame < 60 * 4 && !visitor.isReadyToGo; frame++)
			EngineLoop.RunFrame();
		Assert.True(visitor.isReadyToGo);
	}
}
