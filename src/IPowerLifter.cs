/// <summary>
/// A part of a PowerLifter (its look, its sounds): Stay while he holds the barbell up, Die when he
/// falls.
/// </summary>
public interface IPowerLifter
{
	void Die();

	void Stay();
}
