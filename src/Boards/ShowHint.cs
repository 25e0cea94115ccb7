using System.Collections.Generic;
using UnityEngine;

namespace Boards
{
	/// <summary>
	/// One showing of a move hint: the fruit to swipe leans towards its target and back, and the
	/// fruits the move would detonate pulse; the hint sound plays unless it is muted (the quick
	/// hints of a tutorial repeat without it).
	/// </summary>
	public class ShowHint
	{
		const float LeanTime = 0.25f;
		const float PulseTime = 0.25f;
		const float PulseScale = 1.15f;
		// How far the swiped fruit leans, as a part of the way to the target cell.
		const float LeanPart = 0.2f;

		readonly BasicAnimation animation;
		readonly GameMove move;
		readonly bool playSound;

		public ShowHint(BasicAnimation animation, GameMove move, bool playSound)
		{
			this.animation = animation;
			this.move = move;
			this.playSound = playSound;
		}

		public void show()
		{
			if (playSound)
				SoundManager.playEffect(animation.soundSwipeHint);

			TableSprite swiped = animation.getTableSpriteByPoint(move.swipe);
			if (swiped != null && !move.swipe.Equals(move.to))
			{
				Vector2 from = animation.pointToPoint(move.swipe);
				Vector2 to = animation.pointToPoint(move.to);
				Vector2 lean = from + (to - from) * LeanPart;
				animation.tween.runAction(swiped.node,
					UTweenAction.MoveTo(LeanTime, lean).then(UTweenAction.MoveTo(LeanTime, from)));
			}

			List<Point> pulse = new List<Point>(move.detonate);
			pulse.Add(move.to);
			foreach (Point p in pulse)
			{
				TableSprite sprite = animation.getTableSpriteByPoint(p);
				if (sprite == null)
					continue;
				animation.tween.runAction(sprite.node,
					UTweenAction.ScaleTo(PulseTime, PulseScale).then(UTweenAction.ScaleTo(PulseTime, 1f)));
			}
		}
	}
}
