using UnityEngine;

/// <summary>
/// The map's button that opens the other-games pop-up; CrossPromoRoute shows it only while a
/// promoted game exists.
/// </summary>
public class CrossPromoButton : MonoBehaviour
{
	public GGButton button;
}
