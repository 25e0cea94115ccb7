using System;

/// <summary>
/// A task made of a function: it gets the percents callback and the done callback and calls the
/// latter when its work is over. The optional prepare action runs in prepare().
/// </summary>
public class LoadingTaskSimple : LoadingTask
{
	private readonly Action<CallbackPercents, CallbackVoid> _function;
	private readonly CallbackVoid _prepare;

	public LoadingTaskSimple(Action<CallbackPercents, CallbackVoid> function, CallbackVoid prepare)
	{
		_function = function;
		_prepare = prepare;
	}

	/// <summary>
	/// A task that only needs the done callback; it reports 0 when it starts and 100 when it is done.
	/// </summary>
	public static LoadingTask create(Action<CallbackVoid> function)
	{
		return new LoadingTaskSimple((percents, done) =>
		{
			percents(0);
			function(() =>
			{
				percents(100);
				done();
			});
		}, null);
	}

	public override void prepare()
	{
		if (_prepare != null)
			_prepare();
	}

	public override void start(CallbackPercents percents, CallbackVoid done)
	{
		_function(orIgnore(percents), orIgnore(done));
	}
}
