using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The level screen's board view (BasicAnimation) without a scene: the core hands it a turn of
// state changes, it starts each at its time on its tween clock and ends the turn after the last.
public class LevelSceneTests
{
	class Started
	{
		public int state;
		public int fruitId;
		public float time;
	}

	static BasicAnimation createAnimation(List<Started> started, params int[] states)
	{
		EngineLoop.Reset();
		GameObject go = new GameObject("BasicAnimation");
		BasicAnimation animation = go.AddComponent<BasicAnimation>();
		animation.tween = go.AddComponent<UTweenManager>();
		animation.setTable(new Table(3, 3), new LevelInfo());
		foreach (int state in states)
		{
			animation.stateRouter.addListener(state, delegate(StateChange sc)
			{
				started.Add(new Started { state = sc.state, fruitId = sc.fruitId, time = Time.time });
			});
		}
		return animation;
	}

	static void runUntil(System.Func<bool> done, int maxFrames = 600)
	{
		for (int i = 0; i < maxFrames && !done(); i++)
			EngineLoop.RunFrame(1f / 60f);
	}

	[Fact]
	public void StateChangesStartInTimeOrderAndTheTurnEndsAfterTheLast()
	{
		List<Started> started = new List<Started>();
		BasicAnimation animation = createAnimation(started, CoreStates.Swipe, CoreStates.FallDown, CoreStates.ShowScore);

		// Added out of time order; the two at 300 ms keep the order they were added in.
		animation.addStateChange(StateChange.create(CoreStates.FallDown, new Point(0, 0), 100, 300, 1));
		animation.addStateChange(StateChange.create(CoreStates.Swipe, new Point(0, 1), 200, 0, 2));
		animation.addStateChange(StateChange.create(CoreStates.ShowScore, new Point(1, 1), 50, 300, 3));

		bool ended = false;
		float endedAt = -1f;
		animation.setAnimationEndCallback(delegate
		{
			ended = true;
			endedAt = Time.time;
		});

		animation.startAnimation();

		// The change at 0 ms starts at once, the others wait for their time.
		Assert.Single(started);
		Assert.Equal(CoreStates.Swipe, started[0].state);

		runUntil(() => ended);

		Assert.True(ended);
		Assert.Equal(new[] { 2, 1, 3 }, started.ConvertAll(s => s.fruitId).ToArray());
		Assert.True(started[1].time >= 0.3f - 0.0001f);
		Assert.Equal(started[1].time, started[2].time);
		// The last change ends at 400 ms (FallDown: 300 + 100).
		Assert.True(endedAt >= 0.4f - 0.0001f);
	}

	[Fact]
	public void ATurnWithoutStateChangesEndsAtOnce()
	{
		BasicAnimation animation = createAnimation(new List<Started>());
		int ends = 0;
		animation.setAnimationEndCallback(delegate { ends++; });

		animation.startAnimation();

		Assert.Equal(1, ends);
	}

	[Fact]
	public void ChangesAddedDuringATurnWaitForTheNextTurn()
	{
		List<Started> started = new List<Started>();
		BasicAnimation animation = createAnimation(started, CoreStates.Appear);
		int ends = 0;
		animation.setAnimationEndCallback(delegate { ends++; });

		animation.addStateChange(StateChange.create(CoreStates.Appear, new Point(0, 0), 100, 0, 1));
		animation.startAnimation();
		animation.addStateChange(StateChange.create(CoreStates.Appear, new Point(0, 1), 100, 0, 2));
		runUntil(() => ends == 1);

		Assert.Equal(1, ends);
		Assert.Single(started);

		animation.startAnimation();
		runUntil(() => ends == 2);

		Assert.Equal(2, ends);
		Assert.Equal(new[] { 1, 2 }, started.ConvertAll(s => s.fruitId).ToArray());
	}
}
