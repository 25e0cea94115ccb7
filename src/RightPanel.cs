using UnityEngine;

/// <summary>
/// The map's right-hand side bar holding the settings panel (log in and out, help, language...).
/// </summary>
public class RightPanel : MonoBehaviour
{
	public UIPanel panel;
	public RightSettingsPanel settingsPanel;

	public void setDepth(int depth)
	{
		if (panel != null)
		{
			panel.depth = depth;
		}
	}
}
