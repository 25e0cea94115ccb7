/*
 * Fills one leaderboard row with the 1-based place, the name or a translated "Me", the score
 * formatted by LevelManager, and the photo URL.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScoreOneFriend : MonoBehaviour
{
    public CandyLabel placeLabel;
    public CandyLabel nameLabel;
    public CandyLabel scoreLabel;
    public WebSprite photoSprite;

    /// <summary>
    /// Each list needs at least two colors: index 0 colors the name, and index 1 colors the score
    /// and the place.
    /// </summary>
    public List<Color> meColors = new List<Color>();
    public List<Color> opponentColors = new List<Color>();

    public void createRow(FriendScore info, int place)
    {
        // Place 0 shows as "1.".
        placeLabel.text = (place + 1) + ".";

        if (info.is_me)
        {
            nameLabel.text = Translation._("Me");
            nameLabel.uilabel.color = meColors[0];
            scoreLabel.uilabel.color = meColors[1];
            placeLabel.uilabel.color = meColors[1];
        }
        else
        {
            nameLabel.text = info.player.name;
            nameLabel.uilabel.color = opponentColors[0];
            scoreLabel.uilabel.color = opponentColors[1];
            placeLabel.uilabel.color = opponentColors[1];
        }

        scoreLabel.text = getNormalizedScore(info.score);
        photoSprite.spriteUrl = info.player.photo;
    }

    string getNormalizedScore(int score)
    {
        return LevelManager.formatScore(score);
    }
}
