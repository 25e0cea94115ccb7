using UnityEngine;

/// <summary>
/// One step of a tween: a timed change of one field of a UTweenable (position, scale, rotation,
/// widget alpha), a delay, a call or the removal of the node. Steps are chained with then into a
/// sequence; RepeatForever makes the sequence start again after its last step; Ease bends the time
/// of the steps through a curve. The action only describes the steps: UTweenManager runs them and
/// keeps the running state, so one action may be run again once it has finished.
/// </summary>
public class UTweenAction
{
	// The node field a step changes, for UTweenManager.stopAllActionsByField.
	public enum Field
	{
		None,
		Position,
		Scale,
		Rotation,
		Alpha,
	}

	enum Kind
	{
		Delay,
		Call,
		Remove,
		Move,
		MoveBezier,
		Scale,
		Fade,
		RotateTo,
		RotateBy,
	}

	// The step that follows this one in its sequence.
	public UTweenAction _nextAction;

	// Set on the last step of a repeated sequence: when it ends the sequence starts again.
	public bool _repeateForever;

	// First step of the repeated sequence (set by RepeatForever).
	UTweenAction repeatStart;

	readonly Kind kind;
	readonly float duration;
	Vector2 target;
	Vector2 control;
	float value;
	CallbackVoid callback;
	AnimationCurve curve;

	UTweenAction(Kind kind, float duration)
	{
		this.kind = kind;
		this.duration = Mathf.Max(0f, duration);
	}

	public static UTweenAction DelayTime(float duration)
	{
		return new UTweenAction(Kind.Delay, duration);
	}

	public static UTweenAction CallFunc(CallbackVoid callback)
	{
		return new UTweenAction(Kind.Call, 0f) { callback = callback };
	}

	// Destroys the node's GameObject (after taking it off its parent); the sequence goes on.
	public static UTweenAction RemoveFromParent()
	{
		return new UTweenAction(Kind.Remove, 0f);
	}

	// Moves the node's local position to the point.
	public static UTweenAction MoveTo(float duration, Vector2 position)
	{
		return new UTweenAction(Kind.Move, duration) { target = position };
	}

	// Moves the node from where it is to the end point along a quadratic Bezier curve through the control point.
	public static UTweenAction MoveToBezier(float duration, Vector2 controlPoint, Vector2 endPoint)
	{
		return new UTweenAction(Kind.MoveBezier, duration) { target = endPoint, control = controlPoint };
	}

	public static UTweenAction ScaleTo(float duration, float scale)
	{
		return ScaleTo(duration, new Vector2(scale, scale));
	}

	public static UTweenAction ScaleTo(float duration, Vector2 scale)
	{
		return new UTweenAction(Kind.Scale, duration) { target = scale };
	}

	// Changes the alpha of the node's widget (or panel) to the value.
	public static UTweenAction FadeToWidget(float duration, float alpha)
	{
		return new UTweenAction(Kind.Fade, duration) { value = alpha };
	}

	// Turns the node to the angle (degrees around z), the whole way from its angle at the start, however many turns that is.
	public static UTweenAction RotateTo(float duration, float angle)
	{
		return new UTweenAction(Kind.RotateTo, duration) { value = angle };
	}

	// Turns the node by the angle (degrees around z).
	public static UTweenAction RotateBy(float duration, float angle)
	{
		return new UTweenAction(Kind.RotateBy, duration) { value = angle };
	}

	// The sequence starts again after its last step, until _repeateForever of that step is cleared.
	public static UTweenAction RepeatForever(UTweenAction action)
	{
		UTweenAction last = action.last;
		last._repeateForever = true;
		last.repeatStart = action;
		return action;
	}

	// Each step of the sequence that has no curve of its own takes its time through the curve.
	public static UTweenAction Ease(AnimationCurve curve, UTweenAction action)
	{
		for (UTweenAction a = action; a != null; a = a._nextAction)
		{
			if (a.curve == null) a.curve = curve;
		}
		return action;
	}

	// Appends the action (and its own followers) after the last step of this sequence; returns the first step.
	public UTweenAction then(UTweenAction action)
	{
		last._nextAction = action;
		return this;
	}

	UTweenAction last
	{
		get
		{
			UTweenAction a = this;
			while (a._nextAction != null) a = a._nextAction;
			return a;
		}
	}

	internal float time
	{
		get { return duration; }
	}

	internal Field field
	{
		get
		{
			switch (kind)
			{
				case Kind.Move:
				case Kind.MoveBezier:
					return Field.Position;
				case Kind.Scale:
					return Field.Scale;
				case Kind.Fade:
					return Field.Alpha;
				case Kind.RotateTo:
				case Kind.RotateBy:
					return Field.Rotation;
				default:
					return Field.None;
			}
		}
	}

	// The step after this one: the next in the chain, or the start of the sequence when this last step repeats (null: use the run's first step).
	internal UTweenAction getNext(out bool repeated)
	{
		repeated = _nextAction == null && _repeateForever;
		return repeated ? repeatStart : _nextAction;
	}

	// The value of the field when the step starts (a scalar is kept in x).
	internal Vector2 getStart(UTweenable node)
	{
		switch (kind)
		{
			case Kind.Move:
			case Kind.MoveBezier:
				return node.getPosition();
			case Kind.Scale:
				return node.getScale();
			case Kind.Fade:
				return new Vector2(node.getAlphaWidget(), 0f);
			case Kind.RotateTo:
			case Kind.RotateBy:
				return new Vector2(node.getRotation(), 0f);
			default:
				return new Vector2(0f, 0f);
		}
	}

	// Sets the field at the part t (0..1) of the step; the end value exactly when t is 1.
	internal void apply(UTweenable node, Vector2 start, float t)
	{
		if (field == Field.None) return;
		float e = t >= 1f ? 1f : (curve != null ? curve.Evaluate(t) : t);
		switch (kind)
		{
			case Kind.Move:
				node.setPosition(start + (target - start) * e);
				break;
			case Kind.MoveBezier:
				node.setPosition(t >= 1f ? target : new QuadraticBezierCurve(control).getNextPoint(start, target, e));
				break;
			case Kind.Scale:
				node.setScale(start + (target - start) * e);
				break;
			case Kind.Fade:
				node.setAlphaWidget(Mathf.Clamp01(start.x + (value - start.x) * e));
				break;
			case Kind.RotateTo:
				node.setRotation(start.x + (value - start.x) * e);
				break;
			case Kind.RotateBy:
				node.setRotation(start.x + value * e);
				break;
		}
	}

	// What the step does when it ends, after its last apply.
	internal void finish(UTweenable node)
	{
		if (kind == Kind.Call)
		{
			if (callback != null) callback();
		}
		else if (kind == Kind.Remove)
		{
			if (node != null) NGUITools.Destroy(node.gameObject);
		}
	}
}
