using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs UTweenActions on UTweenable nodes: each Update advances every running sequence by
/// Time.deltaTime, step after step (the time left over from a finished step goes to the next),
/// calls the CallFunc steps and drops a sequence when it has ended, when it is stopped or when its
/// node is destroyed. Sequences pause while the manager is disabled.
/// </summary>
public class UTweenManager : MonoBehaviour
{
	class Run
	{
		public UTweenable node;
		public bool hasNode;
		public UTweenAction first;
		public UTweenAction current;
		public int tag;
		public bool begun;
		public float elapsed;
		public Vector2 start;
		public bool stopped;
	}

	readonly List<Run> runs = new List<Run>();

	public void runAction(UTweenable node, UTweenAction action)
	{
		runAction(node, action, 0);
	}

	// The tag groups runs for stopAllActionsByTag.
	public void runAction(UTweenable node, UTweenAction action, int tag)
	{
		add(node, true, action, tag);
	}

	public void runAction(UTweenable node, UTweenAction action, UTweenProcessType type)
	{
		Run run = add(node, true, action, 0);
		if (type == UTweenProcessType.runOnLaunch && advance(run, 0f)) runs.Remove(run);
	}

	// Calls the callback after the delay, unless the manager is stopped first.
	public void delayTime(float delay, CallbackVoid callback)
	{
		add(null, false, UTweenAction.DelayTime(delay).then(UTweenAction.CallFunc(callback)), 0);
	}

	public void stopAllActions(UTweenable node)
	{
		stopWhere(run => run.node == node);
	}

	public void stopAllActionsByTag(UTweenable node, int tag)
	{
		stopWhere(run => run.node == node && run.tag == tag);
	}

	// Stops the runs on the node whose current or later steps change the field.
	public void stopAllActionsByField(UTweenable node, UTweenAction.Field field)
	{
		stopWhere(run => run.node == node && changes(run, field));
	}

	Run add(UTweenable node, bool hasNode, UTweenAction action, int tag)
	{
		Run run = new Run { node = node, hasNode = hasNode, first = action, current = action, tag = tag };
		if (action != null && !(hasNode && node == null)) runs.Add(run);
		return run;
	}

	void stopWhere(System.Predicate<Run> match)
	{
		foreach (Run run in runs)
		{
			if (run.hasNode && match(run)) run.stopped = true;
		}
		runs.RemoveAll(run => run.stopped);
	}

	static bool changes(Run run, UTweenAction.Field field)
	{
		HashSet<UTweenAction> seen = new HashSet<UTweenAction>();
		for (UTweenAction a = run.current; a != null && seen.Add(a); a = a._nextAction)
		{
			if (a.field == field) return true;
		}
		return false;
	}

	void Update()
	{
		float dt = Time.deltaTime;
		foreach (Run run in runs.ToArray())
		{
			if (run.stopped) continue;
			if (advance(run, dt)) run.stopped = true;
		}
		runs.RemoveAll(run => run.stopped);
	}

	// Advances the run by dt; true when it has ended (or its node is gone).
	bool advance(Run run, float dt)
	{
		bool repeatedNow = false;
		while (true)
		{
			if (run.stopped || (run.hasNode && run.node == null)) return true;
			UTweenAction action = run.current;
			if (action == null) return true;
			if (!run.begun)
			{
				run.begun = true;
				run.elapsed = 0f;
				if (run.hasNode) run.start = action.getStart(run.node);
			}
			run.elapsed += dt;
			float t = action.time > 0f ? Mathf.Clamp01(run.elapsed / action.time) : 1f;
			if (run.hasNode) action.apply(run.node, run.start, t);
			if (t < 1f) return false;

			dt = run.elapsed - action.time;
			bool repeated;
			UTweenAction next = action.getNext(out repeated);
			if (repeated && next == null) next = run.first;
			run.current = next;
			run.begun = false;
			action.finish(run.node);
			// A repeated sequence starts again at most once a frame, so one without duration cannot spin.
			if (repeated)
			{
				if (repeatedNow || dt <= 0f) return false;
				repeatedNow = true;
			}
		}
	}
}
