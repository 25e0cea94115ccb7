using UnityEngine;

namespace Boards
{
	/// <summary>
	/// The panel that shows the level's aims, as the board view knows it (ScoreAims is one).
	/// </summary>
	public class AimPanelProtocol : MonoBehaviour
	{
	}
}
