/*
 * Drives a loading screen. Awake sets the translated heading, clears the percent text, empties the
 * bar and shows the first of five translated texts. updatePercents then sets the bar, the rounded
 * percent and a text picked by quarter.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadingBar : MonoBehaviour
{
	public UILabel loadingLabel;
	public UILabel percentsLabel;
	public UIProgressBar loadingLine;
	public UILabel textsLabel;
	static private List<string> texts = null;

	void Awake()
	{
		List<string> controlledTexts = new List<string>();
		controlledTexts.Add(Translation._("Robert is choosing a new hat"));
		controlledTexts.Add(Translation._("Zebra is looking for carrots in the zoo"));
		controlledTexts.Add(Translation._("Planting a new bamboo plantation"));
		controlledTexts.Add(Translation._("Robert creates jam from apples"));
		controlledTexts.Add(Translation._("Robert creates jam from apples"));

		texts = controlledTexts;

		loadingLabel.text = Translation._("Loading") + "...";
		percentsLabel.text = string.Empty;
		
		loadingLine.value = 0f;
		textsLabel.text = texts[0];
	}
	
	const float interval = 100f / 4;
	public void updatePercents(float percents)
	{
		percentsLabel.text = Mathf.RoundToInt(percents) + "%";
		loadingLine.value = percents / 100f;

		// Each 25 percent moves to the next text: 30 gives index 1, and 100 gives index 4, the
		// last entry. Values of 125 or more give an index past the list and leave the text as it
		// was.
		int index = (int)(percents / interval);
		if (index < 0) {
			index = 0;
		}

		if (texts != null && index < texts.Count) 
		{
			textsLabel.text = texts[index];
		}
	}

}
