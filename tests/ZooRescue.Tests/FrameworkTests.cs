using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's own framework: the first-session funnel kept on the device across launches, a
/// loading chain of parts that finish at once, twice or over frames, and the server's clock as a
/// sign-in hands it to the game.
/// </summary>
public class FrameworkTests : IDisposable
{
	private readonly TestDevice _device = new TestDevice();

	public void Dispose()
	{
		_device.Dispose();
	}

	private class StepLog : Statistics2Provider
	{
		public readonly List<string> steps = new List<string>();

		public override void logEvent(string eventName, StatisticsParameters parameters)
		{
			if (eventName == "First Session Step")
				steps.Add(parameters.ToString());
		}
	}

	/// <summary>
	/// A launch of the game: the settings read again from the device, FirstSession as a new process
	/// has it, and the launcher's first step (Launcher.basicInitSteps).
	/// </summary>
	private void launch()
	{
		EngineLoop.PersistentDataPath = _device.dataPath;
		foreach (FieldInfo field in typeof(FirstSession).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
		{
			if (!field.IsInitOnly && !field.IsLiteral)
				field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
		}
		typeof(FirstSession).TypeInitializer.Invoke(null, null);
		FirstSession.init(GameConfig.GameVersionAnalytics);
		FirstSession.logFirstSessionStep(FirstSessionEvent.OpenGame);
	}

	[Fact]
	public void FirstSessionStepsAreKeptAcrossALaunch()
	{
		StepLog log = new StepLog();
		Statistics2.addProvider(log);

		launch();
		FirstSession.logFirstSessionStep(FirstSessionEvent.SocialSDK_Init);
		Assert.Equal(2, log.steps.Count);

		launch();
		Assert.True(FirstSession.isStepMade(FirstSessionEvent.SocialSDK_Init));
		// OpenGame is not reported again, and the funnel goes on where it stopped.
		FirstSession.logFirstSessionStep(FirstSessionEvent.SocialSDK_LogInCheck);
		Assert.Equal(3, log.steps.Count);
		Assert.Contains("step=SocialSDK_LogInCheck", log.steps[2]);
	}

	[Fact]
	public void LoadingTaskListReachesHundredAndCallsBackOnce()
	{
		LoadingTaskList list = new LoadingTaskList();
		list.addTask(new LoadingTaskSimple(delegate (CallbackPercents percents, CallbackVoid done)
		{
			percents(50);
			done();
			done();
		}, null), 50);
		list.addTask(new WaitLoadingTask(0.5f), 50);

		List<int> progress = new List<int>();
		int finished = 0;
		list.prepare();
		list.start(progress.Add, delegate { finished++; });

		// The first part is done at once; the wait needs frames.
		Assert.Equal(new[] { 0, 25, 50 }, progress);
		Assert.Equal(0, finished);

		Assert.True(TestDevice.runFramesUntil(() => finished > 0));
		for (int frame = 0; frame < 10; frame++)
			EngineLoop.RunFrame();

		Assert.Equal(1, finished);
		Assert.Equal(100, progress[progress.Count - 1]);
		for (int i = 1; i < progress.Count; i++)
			Assert.True(progress[i] > progress[i - 1]);
	}

	[Fact]
	public void SignInSetsTheGameClockToTheServers()
	{
		// An earlier session kept the device an hour ahead of the server.
		KeyValue.writeLong("serverTime", TimeUtilsMS.MILLIS_IN_HOUR);
		long now = TimeUtilsMS.Now;
		Assert.Equal(now - TimeUtilsMS.MILLIS_IN_HOUR, Api.Instance.clientTimeToServer(now));

		Backend.Server server = Backend.Server.start();
		try
		{
			Player player = TestDevice.signIn();

			// The server's clock is this machine's: what is left is the time the answer took.
			Assert.InRange(now - Api.Instance.clientTimeToServer(now), 0, 1000);
			Assert.InRange(player.createdLocal - server.getPlayer(player.playerId).created, 0, 1000);
			Assert.InRange(KeyValue.readLong("serverTime"), 0, 1000);
		}
		finally
		{
			server.stop();
		}
	}
}
