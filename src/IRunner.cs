/// <summary>
/// A part of a Runner (its look, sounds, death tumble) told what the runner does.
/// </summary>
public interface IRunner
{
	/// <summary>Called every frame the runner runs on.</summary>
	void Run();

	void Jump();

	void Die();

	void LandGround();

	/// <summary>The death tumble ended and the runner lies on the ground.</summary>
	void FallOnGround();
}
