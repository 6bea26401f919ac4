/// <summary>
/// Told by Cmp_BattleGermesGame of each step of the tap battle with Hermes; data carries the
/// event's value (a position, a power, or null).
/// </summary>
public interface IBattleGermesListener
{
	void BattleGermesEvent(Cmp_BattleGermesGame.BattleEvent battleEvent, object data);
}
