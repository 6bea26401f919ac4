/// <summary>
/// Told by Cmp_GermesControl of each Hermes state change and event; obj carries the event's data
/// (the distance to the player for Distance, null otherwise).
/// </summary>
public interface IGermesListener
{
	void GermesEvent(GermesState germesState, object obj);
}
