using UnityEngine;

/// <summary>
/// One variant button of the decor picker: the variant's picture and a mark when it is the one
/// being previewed.
/// </summary>
public class ChooseDecorOneItem : MonoBehaviour
{
	public UI2DSprite decorSprite;
	public GameObject selectedMark;
	public GGButton button;

	[System.NonSerialized]
	public readonly SignalVoid signalOnClick = new SignalVoid();

	private void Awake()
	{
		if (button != null)
		{
			button.signalOnClick.AddListener(() => signalOnClick.Invoke());
		}
	}

	public void setDecorSprite(Sprite sprite)
	{
		if (decorSprite != null)
		{
			decorSprite.sprite2D = sprite;
		}
	}

	public void setSelected(bool selected)
	{
		if (selectedMark != null)
		{
			selectedMark.SetActive(selected);
		}
	}
}
