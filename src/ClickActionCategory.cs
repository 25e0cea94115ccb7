/// <summary>
/// What a tap on a map object, or a hero's own idle activity, is about. Heroes choose the
/// categories they can react to; None means the object has no hero reaction.
/// </summary>
public enum ClickActionCategory
{
	None = 0,
	Hand,
	Stretch,
	TicketOffice,
	Bench_Left,
	Bench_Right,
	Bush,
	Flowers,
	Fountain,
	Lantern,
	BirdTree,
	GiraffeAdultEat,
	HippoAviary,
	ZebraAvairy,
	Lion_Play,
	Lion_Voice,
	Hero_Digging,
	Hero_Feeding,
	Self_Reading,
	Self_Relax,
	Self_Selfie,
	Self_Sweep
}
