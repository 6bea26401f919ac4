/// <summary>
/// A part of a Bonus (its look) told when the bonus is collected, runs out, updates, pulses and
/// goes back to its normal size.
/// </summary>
public interface IBonus
{
	void ActivateBonus();

	void OnDeactivate();

	void OnUpdate();

	void Pulse();

	void SetNormalScale();
}
