using Isometry;
using UnityEngine;

/// <summary>
/// Plays one hero animation. Given a time, the animation lasts that many seconds and the hero is
/// then reset to idle; given a dialog batch too, the hero may say one of its dialogs (with the
/// given chance, after the given delay) while it plays.
/// </summary>
public class HeroAction_RunAction : HeroAction
{
	private readonly Hero3D.Action action;
	private float time = -1f;
	private string dialogBatchId;
	private float dialogChance;
	private float dialogDelay;

	public HeroAction_RunAction(Hero3D.Action action)
	{
		this.action = action;
	}

	public static HeroAction createWithTime(Hero3D.Action action, float time)
	{
		return new HeroAction_RunAction(action) { time = time };
	}

	public static HeroAction createWithTimeAndRandomDialog(Hero3D.Action action, float time, string dialogBatchId, float chance, float delay)
	{
		return new HeroAction_RunAction(action)
		{
			time = time,
			dialogBatchId = dialogBatchId,
			dialogChance = chance,
			dialogDelay = delay
		};
	}

	/// <summary>
	/// Walks up to the object (turning as asked) and then plays the animation for the given time.
	/// Without an object the animation plays in place.
	/// </summary>
	public static HeroAction approachAndInteract(IsoTransform obj, WalkTargetAction arriveAction, Hero3D.Action action, float time)
	{
		if (obj == null)
		{
			return createWithTime(action, time);
		}
		return new HeroActions(new System.Collections.Generic.List<HeroAction>
		{
			new HeroAction_MoveTo(obj, arriveAction, true),
			createWithTime(action, time)
		});
	}

	protected override void onStart()
	{
		hero.performAction(action, onAnimationStarted);
	}

	private void onAnimationStarted()
	{
		if (!isRunning)
		{
			return;
		}
		if (time < 0)
		{
			finish(true);
			return;
		}
		if (dialogBatchId != null && Random.value < dialogChance)
		{
			wait(dialogDelay, delegate
			{
				HeroAction_DialogBatch.say(hero, dialogBatchId, null);
			});
		}
		wait(time, delegate
		{
			hero.resetActions();
			finish(true);
		});
	}
}
