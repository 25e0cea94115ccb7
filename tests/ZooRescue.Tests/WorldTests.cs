using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The zoo map's data and tasks as the game's own code joins them: WorldHolder reading the shipped
/// world, tasks and dialogs, TaskManager spending stars on tasks, running a construction timer and
/// speeding it up with coins, finishing a day, a visitor's way found on the world's graph, and
/// a hero's shortest way and walk destinations on a graph.
/// Each test plays an offline player of its own, with the settings kept in a fresh folder.
/// </summary>
public class WorldTests : IDisposable
{
	private readonly TestDevice _device = new TestDevice();

	public WorldTests()
	{
		WorldHolder.Instance.loadWorld();

		// The managers of an earlier test listen to the Api it used; both start afresh here.
		TaskManager stale = TaskManager.Instance;
		TaskManager.relogin();
		Api.Instance.authenticateOffline(delegate { });
		AnalyticsManager.relogin();
		AnalyticsManager.Instance.init();
		CoinsManager.Instance.init();
		TaskManager.Instance.init();
	}

	public void Dispose()
	{
		_device.Dispose();
	}

	private static Player player
	{
		get { return Api.Instance.currentPlayer; }
	}

	/// <summary>
	/// Each passed level earns one star.
	/// </summary>
	private static void passLevels(int count)
	{
		for (int i = 0; i < count; i++)
			player.level.Add(1000);
		Api.Instance.notifyPlayerUpdated();
	}

	private static List<int> ids(List<SerTask> tasks)
	{
		return tasks.ConvertAll(t => t.taskId);
	}

	[Fact]
	public void WorldHolderReadsShippedWorldTasksAndDialogs()
	{
		WorldHolder holder = WorldHolder.Instance;

		SerWorld world = holder.world;
		Assert.True(world.idObjects.ContainsKey("iso_ticketoffice"));
		Assert.Same(world, world.stateGroups["fountain"].world);
		Assert.Equal("dirty", world.stateGroups["ticket-office"].currentState);
		Assert.Contains(world.root.clickActionObjects, o => o.clickAction.customAnimationAction == ClickActionCategory.TicketOffice);
		Assert.Equal(10, world.graph.getAllVertex().Count);
		Assert.Equal(18f, world.cameraBorder.width);

		SerWorld copy = world.clone();
		Assert.NotSame(world.root, copy.root);
		Assert.Equal(world.idObjects.Count, copy.idObjects.Count);

		Assert.Equal(new List<int> { 1, 2, 3, 4 }, holder.tasks.days.ConvertAll(d => d.dayId));
		SerTask aviary = holder.tasks.getTaskById(4);
		Assert.Equal("giraffe-aviary", aviary.groupId);
		Assert.Equal(600000L, aviary.getTimerTime());
		Assert.Equal("built", aviary.getStateByServerId(TaskManager.ServerID_Done));
		Assert.Equal(3, holder.tasks.getVariationTaskForGroup("benches").taskId);
		Assert.NotNull(holder.tasks.getCustomTaskById("event-growup-intro"));

		foreach (string id in new[] { "welcome-intro", "welcome-visitors", "loc1-ticketoffice-sweepleaves" })
			Assert.NotEmpty(holder.dialogs.getDialog(id).phrases);

		// A player with nothing done sees day 1: the hero at the entrance and the starting states.
		var none = new List<CompletedTask>();
		Assert.Equal("spawn_hero_entrance", holder.getHeroSpawningPoints(none)["Hero"]);
		Assert.Empty(holder.getWorldState(none));

		// The test pair that TasksEditor reads.
		holder.loadWorld(null, true);
		Assert.Single(holder.tasks.days);
		Assert.False(holder.world.stateGroups.ContainsKey("giraffe-aviary"));
		holder.loadWorld();
		Assert.True(holder.world.stateGroups.ContainsKey("giraffe-aviary"));
	}

	[Fact]
	public void StartingTaskSpendsItsStars()
	{
		TaskManager tasks = TaskManager.Instance;
		passLevels(3);
		Assert.Equal(3, tasks.getStarsQuantity());
		Assert.Equal(new List<int> { 1 }, ids(tasks.getActiveTasks()));

		SerTask sweep = tasks.getTaskById(1);
		Assert.True(tasks.canFinishTask(sweep));
		// What the task's ChangeState step reports.
		tasks.approveTask(sweep.taskId, TaskManager.ServerID_Done, 0L);

		Assert.Equal(2, tasks.getStarsQuantity());
		Assert.Equal(new List<int> { 2 }, ids(tasks.getActiveTasks()));
		Assert.Equal("clean", WorldHolder.Instance.getWorldState(player.completedTasks)["ticket-office"]);

		tasks.approveTask(2, TaskManager.ServerID_Done, 0L);
		Assert.Equal(1, tasks.getStarsQuantity());
		// The benches cost two stars.
		Assert.False(tasks.canFinishTask(tasks.getTaskById(3)));
	}

	[Fact]
	public void FinishingLastTaskOfDayGivesGiftAndOpensNextDay()
	{
		TaskManager tasks = TaskManager.Instance;
		passLevels(4);
		tasks.approveTask(1, TaskManager.ServerID_Done, 0L);
		tasks.approveTask(2, TaskManager.ServerID_Done, 0L);
		Assert.Equal(1, tasks.getCurrentDayId());

		// The decor picked for the benches finishes day 1.
		tasks.approveTask(3, 12, 0L);
		Assert.Equal(2, tasks.getCurrentDayId());
		Assert.Equal(new List<int> { 4, 5 }, ids(tasks.getActiveTasks()));
		Assert.Equal("bench_stone", WorldHolder.Instance.getWorldState(player.completedTasks)["benches"]);

		// The day's gift, as CompleteDayPopUp hands it over (the pop-up is not drawn in this build).
		var gift = (BonusGift)typeof(TaskManager).GetMethod("getFinishDayGift", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tasks, null);
		int coins = player.coins;
		ApiPendingActions.Instance.addAction(new FinishDayAction { dayId = 1, gift = gift });

		Assert.Equal(coins + 550, player.coins);
		Assert.Equal(1, player.finishedDay);
		bool? finished = null;
		tasks.checkDayFinished(delegate (bool success) { finished = success; });
		Assert.True(finished);
	}

	[Fact]
	public void ConstructionTimerSpedUpWithCoins()
	{
		TaskManager tasks = TaskManager.Instance;
		passLevels(7);
		tasks.approveTask(1, TaskManager.ServerID_Done, 0L);
		tasks.approveTask(2, TaskManager.ServerID_Done, 0L);
		tasks.approveTask(3, 11, 0L);
		player.coins = 200;
		Api.Instance.notifyPlayerUpdated();

		// The aviary's ChangeStateWithTimer step: a ten minutes' build.
		SerTask aviary = tasks.getTaskById(4);
		tasks.approveTask(aviary.taskId, TaskManager.ServerID_Timer, tasks.getTaskEndTime(600));
		Assert.Equal(0, tasks.getStarsQuantity());

		TimerInfo timer = tasks.getTaskTimer(aviary);
		Assert.False(timer.finished);
		Assert.Equal(600000L, timer.duration);
		Assert.Equal(75, timer.coinsToFinish);
		Assert.Same(timer.task, WorldHolder.Instance.getTimerGroups(player.completedTasks)["giraffe-aviary"].task);
		Assert.Equal("building", WorldHolder.Instance.getWorldState(player.completedTasks)["giraffe-aviary"]);

		bool? paid = null;
		tasks.speedUpTask(aviary, timer, delegate (bool success) { paid = success; });
		Assert.True(paid);
		Assert.Equal(125, player.coins);

		// What the rest of its script reports once the work goes on.
		tasks.approveTask(aviary.taskId, TaskManager.ServerID_Done, 0L);
		Assert.Null(tasks.getTaskTimer(aviary));
		Assert.Equal(new List<int> { 5 }, ids(tasks.getActiveTasks()));
	}

	[Fact]
	public void VisitorFindsWayOnWorldGraph()
	{
		Graph graph = WorldHolder.Instance.world.clone().visitorGraph;
		GraphVertex entrance = graph.getVertex(1);
		GraphVertex fountain = graph.getVertex(4);
		GraphVertex aviary = graph.getVertex(8);
		Assert.True(fountain.visitorStopPoint);

		GraphPoint from = graph.getNearestPoint(entrance.position);
		GraphTrace trace = graph.buildTrace(from, new GraphPoint(fountain, fountain, fountain.position), 1);
		Assert.NotNull(trace);
		Assert.Contains(trace.track, v => v.ID == 2);

		// The aviary's walk opens on day 2.
		Assert.Null(graph.buildTrace(from, new GraphPoint(aviary, aviary, aviary.position), 1));
		trace = graph.buildTrace(from, new GraphPoint(aviary, aviary, aviary.position), 2);
		Assert.NotNull(trace);
		Assert.Equal(8, trace.track[0].ID);
		Assert.Contains(trace.track, v => v.ID == 7);
	}

	[Fact]
	public void HeroTakesTheShorterWayRoundToAPointMidEdge()
	{
		// Standing near a, the hero heads for the middle of the edge b-c: straight on to b is
		// 10 + 5, round by c is 2.4 + 5.
		Graph graph = new Graph();
		GraphVertex a = graph.createVertex(new Vector3(0, 0, 0));
		GraphVertex b = graph.createVertex(new Vector3(11, 0, 0));
		GraphVertex c = graph.createVertex(new Vector3(1, 0, 1));
		graph.connectVertex(a, b);
		graph.connectVertex(b, c);
		graph.connectVertex(a, c);

		GraphTrace trace = graph.buildTrace(new GraphPoint(a, b, new Vector3(1, 0, 0)), new GraphPoint(b, c, new Vector3(6, 0, 0.5f)), 1);

		Assert.Equal(new List<GraphVertex> { c, a }, trace.track);
	}

	[Fact]
	public void HeroWalkDestinationsReachTwoEdgesBeyondBothEndsOfItsEdge()
	{
		Graph graph = new Graph();
		List<GraphVertex> chain = new List<GraphVertex>();
		for (int i = 0; i < 6; i++)
		{
			chain.Add(graph.createVertex(new Vector3(i, 0, 0)));
			if (i > 0)
				graph.connectVertex(chain[i - 1], chain[i]);
		}

		List<GraphPoint> points = graph.getPossiblePoints(new GraphPoint(chain[2], chain[3], new Vector3(2.5f, 0, 0)));

		Assert.Equal(6, points.Count);
		Assert.Contains(points, p => p.b == chain[0]);
		Assert.Contains(points, p => p.b == chain[5]);
	}
}
