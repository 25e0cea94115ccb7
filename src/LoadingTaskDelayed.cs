using System;

/// <summary>
/// Builds its task only when it starts, so the task can depend on what the earlier steps of the
/// chain have done. A factory that returns null gives a task that finishes at once.
/// </summary>
public class LoadingTaskDelayed : LoadingTask
{
	private readonly Func<LoadingTask> _factory;

	public LoadingTaskDelayed(Func<LoadingTask> factory)
	{
		_factory = factory;
	}

	public override void start(CallbackPercents percents, CallbackVoid done)
	{
		percents = orIgnore(percents);
		done = orIgnore(done);

		LoadingTask task = _factory();
		if (task == null)
		{
			percents(100);
			done();
			return;
		}
		task.prepare();
		task.start(percents, done);
	}
}
