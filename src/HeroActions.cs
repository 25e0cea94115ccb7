using System.Collections.Generic;

/// <summary>
/// Actions run one after another; the chain stops and fails at the first step that fails.
/// </summary>
public class HeroActions : HeroAction
{
	private readonly List<HeroAction> actions;
	private int index;
	private HeroAction current;

	public HeroActions(List<HeroAction> actions)
	{
		this.actions = actions;
	}

	protected override void onStart()
	{
		index = 0;
		runNext();
	}

	private void runNext()
	{
		if (!isRunning)
		{
			return;
		}
		if (index >= actions.Count)
		{
			current = null;
			finish(true);
			return;
		}
		HeroAction step = actions[index++];
		current = step;
		step.start(hero, delegate(bool success)
		{
			if (current != step)
			{
				return;
			}
			if (success)
			{
				runNext();
			}
			else
			{
				current = null;
				finish(false);
			}
		});
	}

	protected override void onCancel()
	{
		HeroAction step = current;
		current = null;
		if (step != null)
		{
			step.cancel();
		}
	}
}
