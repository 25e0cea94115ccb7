using System.Collections.Generic;
using System.Linq;

namespace Boards
{
	/// <summary>
	/// Plays one turn of state changes on the tween manager's clock. startTasks starts every
	/// queued change at its startTime (milliseconds from the start; equal times keep the order they
	/// were added in) through onStateChangeStart, then calls animation_end_callback once the last
	/// one has ended.
	/// </summary>
	public class TasksQueue
	{
		public delegate bool StateChangeStart(StateChange stateChange);

		public StateChangeStart onStateChangeStart;
		public CallbackVoid animation_end_callback;

		readonly UTweenManager tween;
		readonly List<StateChange> queued = new List<StateChange>();

		List<StateChange> running = new List<StateChange>();
		int next;
		int elapsed;
		int endTime;

		public TasksQueue(UTweenManager tween)
		{
			this.tween = tween;
		}

		/// <summary>
		/// Changes added while a turn plays wait for the next startTasks.
		/// </summary>
		public void addStateChange(StateChange stateChange)
		{
			queued.Add(stateChange);
		}

		public void startTasks()
		{
			running = queued.OrderBy(sc => sc.startTime).ToList();
			queued.Clear();
			next = 0;
			elapsed = 0;
			endTime = 0;
			foreach (StateChange sc in running)
			{
				if (sc.endTime > endTime)
					endTime = sc.endTime;
			}
			step();
		}

		/// <summary>
		/// Starts every change due by now, then waits for the next start time or the end.
		/// </summary>
		void step()
		{
			while (next < running.Count && running[next].startTime <= elapsed)
			{
				StateChange sc = running[next++];
				if (onStateChangeStart != null)
					onStateChangeStart(sc);
			}

			int wait_until = next < running.Count ? running[next].startTime : endTime;
			if (wait_until > elapsed)
			{
				int delay = wait_until - elapsed;
				elapsed = wait_until;
				tween.delayTime(delay / 1000f, step);
				return;
			}

			if (next < running.Count)
			{
				step();
				return;
			}

			finish();
		}

		void finish()
		{
			running = new List<StateChange>();
			if (animation_end_callback != null)
				animation_end_callback();
		}
	}
}
