/// <summary>
/// A part of the BullTimer told each whole second left before the bull comes, and when the timer
/// goes away.
/// </summary>
public interface IBullTimer
{
	void TickTime(int seconds);

	void Hide();
}
