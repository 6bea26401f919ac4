/// <summary>
/// States of Hermes in the run, set by Cmp_GermesControl and sent to every IGermesListener.
/// Distance and SheepHit are events only: Distance carries the distance to the player (a float)
/// while Hermes can be caught, SheepHit says a flying sheep hit him.
/// </summary>
public enum GermesState
{
	NONE,
	Hidden,
	TeaseIn,
	TeaseAway,
	CatchFly,
	FlyAway,
	RunAway,
	Beaten,
	SheepHit,
	Distance
}
