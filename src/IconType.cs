/// <summary>
/// The picture of an objective (mission): what it asks the player to do.
/// </summary>
public enum IconType
{
	Runners,
	Sheeps,
	Barriers,
	PowerLifters,
	Ropers,
	BullMans,
	Death,
	Combo,
	SheepCombo,
	Cloak,
	Coin,
	HermesRun,
	HermesFight,
	SheepRider,
	OffGround
}
