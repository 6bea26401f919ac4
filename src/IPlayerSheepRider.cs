/// <summary>
/// A listener of the sheep rider's events. PlayerSheepRider calls each listener in the order it was
/// added.
/// </summary>
public interface IPlayerSheepRider
{
	void Run();

	void Jump();

	void Die();

	/// <summary>The rider touched an object with this tag; isJumpDown is true when it fell onto it.</summary>
	void CollisionWith(string tag, bool isJumpDown);

	void LandGround();

	/// <summary>The rider loses the sheep and becomes the running hero again.</summary>
	void ChangeToPlayer();
}
