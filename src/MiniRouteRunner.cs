/*
 * Runs the listed steps in order from a copied queue. Each step's continuation advances at most
 * once, and the optional final callback fires after the last step, or at once for an empty list.
 */
using System.Collections.Generic;

public class MiniRouteRunner
{
	public static void startMiniRoute(GameScene scene, MiniRouteParams args, List<MiniRoute> list, CallbackVoid callback)
	{
		var queue = new Queue<MiniRoute>(list);
		CallbackVoid nextTask = null;
		nextTask = () =>
		{
			if (queue.Count > 0)
			{
				var task = queue.Dequeue();
				bool next_called = false;
				task(scene, args, () =>
				{
					if (!next_called)
					{
						next_called = true;
						nextTask();
					}
				});
			}
			else if (callback != null)
			{
				callback();
			}
		};
		nextTask();
	}
}
