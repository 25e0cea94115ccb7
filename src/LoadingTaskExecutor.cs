/// <summary>
/// Runs a loading task without showing its progress. A null task counts as done at once.
/// </summary>
public static class LoadingTaskExecutor
{
	public static void execute(LoadingTask task, CallbackVoid callback = null)
	{
		if (callback == null)
			callback = delegate { };

		if (task == null)
		{
			callback();
			return;
		}
		task.prepare();
		task.start(delegate { }, callback);
	}
}
