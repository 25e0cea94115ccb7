/// <summary>
/// One step of a loading chain. prepare() readies the task for a run; start() runs it, reporting
/// progress as percents (0..100) and calling done once when the work has finished.
/// </summary>
public abstract class LoadingTask
{
	public virtual void prepare()
	{
	}

	public abstract void start(CallbackPercents percents, CallbackVoid done);

	/// <summary>
	/// Lets a task report progress and finish without checking for missing callbacks.
	/// </summary>
	protected static CallbackPercents orIgnore(CallbackPercents percents)
	{
		return percents ?? delegate { };
	}

	protected static CallbackVoid orIgnore(CallbackVoid done)
	{
		return done ?? delegate { };
	}
}
