/*
 * Toggles either the music or the sound setting of SoundManager, chosen by mode, on each button
 * click, and swaps the icon between the on and off sprites to match the new value.
 */
using UnityEngine;

public class SettingsButton : MonoBehaviour {

	public enum Mode
	{
		Music, 
		Sound
	};

	public Mode mode;
	public GGButton button;

	public Sprite spriteOn;
	public Sprite spriteOff;
	public UI2DSprite icon;

	void Start()
	{
		refreshIcon();
		button.signalOnClick.AddListener(toggle);
	}

	private void toggle()
	{
		settingValue = !settingValue;
		refreshIcon();
	}

	private bool settingValue
	{
		get
		{
			if (mode == Mode.Music)
			{
				return SoundManager.isMusicOn;
			}
			return SoundManager.isSoundOn;
		}
		set
		{
			if (mode == Mode.Music)
			{
				SoundManager.isMusicOn = value;
			}
			else
			{
				SoundManager.isSoundOn = value;
			}
		}
	}

	private void refreshIcon()
	{
		if (settingValue)
		{
			icon.sprite2D = spriteOn;
		}
		else
		{
			icon.sprite2D = spriteOff;
		}
	}
}
