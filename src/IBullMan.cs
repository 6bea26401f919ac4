/// <summary>
/// A part of a BullMan (its look, its sounds) told when he is knocked down or made angry.
/// </summary>
public interface IBullMan
{
	void Die();

	void MakeAngry();
}
