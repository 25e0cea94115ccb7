/// <summary>
/// Which text the chest-of-coins pop-up shows.
/// </summary>
public enum ChestCoins_Text
{
	Chest,
	Shipment
}
