/*
 * Sends a visitor walking to a graph vertex or along a trace and ends each walk with a randomly
 * chosen finishing pose. isReadyToGo is false while the visitor walks or poses, which signals that
 * it should not be given a new destination yet.
 */
using System.Collections.Generic;
using UnityEngine;

public class VisitorController : MonoBehaviour
{
	private static readonly List<WalkTargetAction> actions = new List<WalkTargetAction>
	{
		WalkTargetAction.Auto,
		WalkTargetAction.RotateToCamera,
		WalkTargetAction.Angle180,
		WalkTargetAction.Angle270,
	};

	public WalkController walkController;
	public GraphVertex currentDestination = null;

	public bool isReadyToGo = true;

	// STANDING TIME
	private const float MIN_STANDING_TIME = 1f;
	private const float MAX_STANDING_TIME = 3f;

	public void startWalkingToTheVertex(GraphVertex vertex)
	{
		isReadyToGo = false;
		currentDestination = vertex;
		walkController.walkToGraphVertex(vertex, randomAction(), onArriving);
	}

	public void startWalkingUsingTrace(GraphTrace trace)
	{
		isReadyToGo = false;

		// The first vertex of the trace's track becomes the destination; a missing or empty track
		// leaves it null.
		if (trace != null && trace.track != null && trace.track.Count > 0)
			currentDestination = trace.track[0];
		else
			currentDestination = null;

		walkController.walkUsingTrace(trace, randomAction(), onArriving);
	}

	public void standMoreAndChangePose()
	{
		isReadyToGo = false;
		walkController.performFinishAction(null, randomAction());
		EachSecond.waitSecondsInObject(this, standingTime(), () => {isReadyToGo = true;});
	}

	private void onArriving(bool success)
	{
		// The visitor becomes ready again after a random 1 to 3 second pause, whether or not the
		// walk succeeded.
		EachSecond.waitSecondsInObject(this, standingTime(), () => {isReadyToGo = true;});
	}

	private float standingTime()
	{
		return Random.Range(MIN_STANDING_TIME, MAX_STANDING_TIME);
	}

	private WalkTargetAction randomAction()
	{
		return URandom.getArrayRandomElement(actions);
	}
}
