using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The icons of the aim kinds, named after the aim (AimInfo.name). The one in a loaded scene or
/// pop-up is the store getIcon reads; with none loaded there is no icon (null).
/// </summary>
public class LevelAimIcon : MonoBehaviour
{
	public List<Sprite> icons = new List<Sprite>();

	static LevelAimIcon instance;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	/// <summary>
	/// The icon of the level's main aim.
	/// </summary>
	public static Sprite getIcon(LevelTasks tasks)
	{
		if (instance == null || tasks == null)
			return null;
		AimPart aim = tasks.getGeneralAimInfo();
		if (aim == null || aim.aimInfo == null)
			return null;
		return instance.icons.Find(icon => icon != null && icon.name == aim.aimInfo.name);
	}
}
