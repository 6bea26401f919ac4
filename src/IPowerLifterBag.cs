/// <summary>
/// A part of a PowerLifterBag told what happens to the bag: Drop when it falls off the barbell,
/// Bang when it bursts on the barbell, Explode when it bursts after it fell, and DisableDrop once
/// it can no longer fall.
/// </summary>
public interface IPowerLifterBag
{
	void Explode();

	void Bang();

	void DisableDrop();

	void Drop();
}
