using Isometry;
using UnityEngine;

/// <summary>
/// Walks the hero to an object or to an iso point along its graph and turns as asked on arrival.
/// With mustArrive a walk that finds no way fails the action; without it the action goes on.
/// </summary>
public class HeroAction_MoveTo : HeroAction
{
	private readonly IsoTransform target;
	private readonly Vector3 point;
	private readonly WalkTargetAction arriveAction;
	private readonly bool mustArrive;

	public HeroAction_MoveTo(IsoTransform target, WalkTargetAction arriveAction, bool mustArrive)
	{
		this.target = target;
		this.arriveAction = arriveAction;
		this.mustArrive = mustArrive;
	}

	public HeroAction_MoveTo(Vector3 point, WalkTargetAction arriveAction, bool mustArrive)
	{
		this.point = point;
		this.arriveAction = arriveAction;
		this.mustArrive = mustArrive;
	}

	protected override void onStart()
	{
		WalkController walker = hero.walkContorller;
		CallbackSuccess arrived = delegate(bool success)
		{
			finish(success || !mustArrive);
		};
		if (target != null)
		{
			walker.walkTo(target, arriveAction, arrived);
		}
		else
		{
			walker.walkStrictToPoint(point, arriveAction, arrived);
		}
	}

	protected override void onCancel()
	{
		if (hero != null && hero.walkContorller != null)
		{
			hero.walkContorller.cancelCurrentWalking();
		}
	}
}
