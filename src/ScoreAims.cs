using System.Collections.Generic;
using UnityEngine;
using Boards;

/// <summary>
/// The aims in the level's top panel: one counter per aim, showing how many are left. The
/// counters follow the game status once each animation has ended (synchonizeAimScores), so they
/// change when the player sees the aims collected. The parts below the counters go when the
/// level ends and the coins are shown.
/// </summary>
public class ScoreAims : AimPanelProtocol
{
	public UIWidget aimPlace;
	public UIWidget bossAimsBackground;
	public List<CandyLabel> aimLabels = new List<CandyLabel>();
	public List<GameObject> downParts = new List<GameObject>();

	GameStatus game_status;

	public void init(GameStatus newGameStatus, LevelInfo level, ScorePanel scorePanel)
	{
		game_status = newGameStatus;

		// A counter per aim of the level; the spare counters are hidden.
		int aimCount = level.tasks.aimParts.Count;
		for (int i = 0; i < aimLabels.Count; i++)
			aimLabels[i].gameObject.SetActive(i < aimCount);

		synchonizeAimScores();
	}

	public void synchonizeAimScores()
	{
		if (game_status == null)
			return;
		List<AimPart> parts = game_status.aims.aimParts;
		for (int i = 0; i < aimLabels.Count && i < parts.Count; i++)
			aimLabels[i].text = Mathf.Max(0, parts[i].remaining).ToString();
	}

	public void hideAimsDownParts()
	{
		foreach (GameObject part in downParts)
		{
			if (part != null)
				part.SetActive(false);
		}
	}
}
