/// <summary>
/// Which picture the chest-of-coins pop-up shows; the value indexes its icon list.
/// </summary>
public enum ChestCoins_Icon
{
	Chest,
	Shipment
}
