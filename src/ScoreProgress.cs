/*
 * Shows score progress on a bar with three star markers. init takes the three star thresholds from
 * the level and sets the bar's full value to 1.2 times the third one. It places the markers at
 * their fractions along a line or a half-circle, then redraws on each score change.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScoreProgress : MonoBehaviour
{

	private GameStatus game_status;
    private int[] stars_scores;
    private bool[] activated_stars;

	private float max_score;

	public UIProgressBar score_progress;
	public UIWidget starsPlace;
	public List<UI2DSprite> stars;

	public AudioClip Sound_Star;

	public Sprite spriteStarActive;
	public Sprite spriteStarNotActive;

	public bool starsOnCircle = false;
	public bool rotateStars = false;

	public void init(GameStatus newGameStatus, LevelInfo level)
	{
		this.game_status = newGameStatus;

		// cool 3 stars (sticks) under progress
		this.stars_scores = new int[]{ level.starScore1, level.starScore2, level.starScore3 };
        this.activated_stars = new bool[3];

		// на всякий случай используем
		this.max_score = Mathf.RoundToInt(level.starScore3 * 1.2f);

		initStars();
		initProgress();
	}

	private void updateScore()
	{
		int score = game_status.score;
		float scaleScore = getScoreScale(score);

		// A star turns active the first time the score reaches its threshold, playing a sound
		// once, and stays active until init runs again.
		for (int i = 0; i < 3; i++)
		{
			if (score >= stars_scores [i])
			{	// cool 3 stars (sticks) under progress
				activateStar(i);
			}
		}

		score_progress.value = scaleScore;
	}

	/// <summary>
	/// Fraction of the full value, capped at 1: with a full value of 1200, a score of 600 gives 0.5
	/// and a score of 1500 gives 1.
	/// </summary>
	private float getScoreScale(int score)
	{
		float scaleScore = score / this.max_score;
		return Mathf.Min(scaleScore, 1f);
	}

	private void initProgress()
	{
		updateScore();
		game_status.signalScoreChanged.AddListener(updateScore);
	}

	private void initStars()
	{
		for (int i = 0; i < 3; i++)
		{
			UI2DSprite star = stars[i];
			star.sprite2D = spriteStarNotActive;

			int points = this.stars_scores[i];

			float position = getScoreScale(points);

			Vector3 coords = star.transform.localPosition;
			// On the half-circle a fraction of 0 sits at the left end, 0.5 at the top and 1 at the
			// right end. A fraction of 5/6 gives an angle of 30°, which puts the star at x =
			// 0.433*width and y = 0.5*height, with a rotation of -60.
			if (starsOnCircle)
			{
				float angle = (1 - position) * 180f;
				coords.y = starsPlace.height * Mathf.Sin(angle * Mathf.Deg2Rad);
				coords.x = starsPlace.width * 0.5f * Mathf.Cos(angle * Mathf.Deg2Rad);
				if (rotateStars)
				{
					star.transform.eulerAngles = new Vector3(0, 0, angle-90);
				}

			}
			else
			{
				coords.y = 0;
				coords.x = starsPlace.width * position;
			}
			star.transform.localPosition = coords;
		}
	}

    private void activateStar(int i)
    {
        if (!activated_stars[i])
        {
            activated_stars[i] = true;
            SoundManager.playEffect(this.Sound_Star);
            stars[i].sprite2D = this.spriteStarActive;
        }
    }
}
