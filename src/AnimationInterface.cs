using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the core asks of the board view. The core hands it the planned state changes with
/// addStateChange, then startAnimation; the view calls the end callback when they have played.
/// The game runner raises signalAnimationStarted and signalAnimationFinished around each turn.
/// The base class shows nothing.
/// </summary>
public class AnimationInterface : MonoBehaviour
{
	[System.NonSerialized]
	public SignalVoid signalAnimationStarted = new SignalVoid();
	[System.NonSerialized]
	public SignalVoid signalAnimationFinished = new SignalVoid();

	public virtual void init()
	{
	}

	public virtual void setTable(Table table, LevelInfo level)
	{
	}

	public virtual void setGameStatus(GameStatus status)
	{
	}

	public virtual void setContentSize(Size size)
	{
	}

	public virtual void registerExtensions(List<AnimationExtension> extension)
	{
	}

	public virtual void setAnimationEndCallback(CallbackVoid callback)
	{
	}

	public virtual void addStateChange(StateChange state_change)
	{
	}

	public virtual void startAnimation()
	{
	}

	public virtual void setHintInfo(GameMove info)
	{
	}

	public virtual void showHint()
	{
	}

	public virtual void setClickPoint(PointPtr point)
	{
	}

	public virtual Point getTouchPoint(Vector2 vec)
	{
		return new Point(vec);
	}

	/// <summary>
	/// Score the detonations added, for the headless solver's total.
	/// </summary>
	public virtual void addScoreSolver(int scoreDiff)
	{
	}
}
