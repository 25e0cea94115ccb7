/*
 * Shows a "+N" amount beside one of two markers: create writes the label and activates either the
 * star object or the experience object, switching the other one off.
 */
using UnityEngine;

public class IconStatus : MonoBehaviour {
	public CandyLabel quantityLabel;
	public Transform starLabel;
	public Transform experienceLabel;

	public enum IconStatusMode
	{
		StarLabel,
		ExperienceLavel
	}

	public void create(int quantity, IconStatusMode mode)
	{
		quantityLabel.text = "+" + quantity;

		if (mode == IconStatusMode.StarLabel)
		{
			starLabel.gameObject.SetActive(true);
			experienceLabel.gameObject.SetActive(false);
		}
		else
		{
			starLabel.gameObject.SetActive(false);
			experienceLabel.gameObject.SetActive(true);
		}
	}
}
