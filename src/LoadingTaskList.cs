using System.Collections.Generic;

/// <summary>
/// Runs its parts one after another, each preparing and starting when the one before it is done.
/// Each part has a weight; the list reports the weighted sum of the parts' percents, so with
/// weights 80 and 20 the first part at 50% reports 40 and the second at 50% reports 90. The done
/// callback is called once, after the last part; an empty list finishes at once.
/// </summary>
public class LoadingTaskList : LoadingTask
{
	private class Part
	{
		public LoadingTask task;
		public int weight;
	}

	private readonly List<Part> _parts = new List<Part>();

	private int _run_id;

	public void addTask(LoadingTask task, int weight)
	{
		_parts.Add(new Part { task = task, weight = weight });
	}

	/// <summary>
	/// Maps 0..100 of a sub-step onto from..to of the given progress, e.g. with 5 and 90 a sub-step
	/// at 50 reports 47.
	/// </summary>
	public static CallbackPercents createModifiedPercent(CallbackPercents percents, int from, int to)
	{
		return delegate (int p)
		{
			percents(from + (to - from) * clamp(p) / 100);
		};
	}

	private static int clamp(int p)
	{
		return p < 0 ? 0 : (p > 100 ? 100 : p);
	}

	public override void prepare()
	{
		// A new run makes the callbacks of parts from an earlier run stale.
		_run_id++;
	}

	public override void start(CallbackPercents percents, CallbackVoid done)
	{
		percents = orIgnore(percents);
		done = orIgnore(done);

		int run = _run_id;
		List<Part> parts = new List<Part>(_parts);
		int total = 0;
		foreach (Part part in parts)
			total += part.weight;

		bool finished = false;
		int last = -1;

		CallbackPercents report = delegate (int p)
		{
			// Progress never goes back, e.g. when a part reports less than it did before.
			if (run != _run_id || finished || p <= last)
				return;
			last = p;
			percents(p);
		};

		CallbackVoid runPart = null;
		int index = 0;
		int weightDone = 0;
		runPart = delegate
		{
			if (index >= parts.Count)
			{
				report(100);
				if (!finished)
				{
					finished = true;
					done();
				}
				return;
			}

			Part part = parts[index];
			int weightBefore = weightDone;
			bool partDone = false;

			CallbackPercents partPercents = delegate (int p)
			{
				if (partDone || total <= 0)
					return;
				report((weightBefore * 100 + part.weight * clamp(p)) / total);
			};
			CallbackVoid partFinished = delegate
			{
				// A part that calls back twice moves the list on only once.
				if (partDone || run != _run_id)
					return;
				partDone = true;
				index++;
				weightDone += part.weight;
				if (total > 0)
					report(weightDone * 100 / total);
				runPart();
			};

			if (part.task == null)
			{
				partFinished();
				return;
			}
			part.task.prepare();
			part.task.start(partPercents, partFinished);
		};

		report(0);
		runPart();
	}
}
