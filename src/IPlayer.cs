/// <summary>
/// A listener of the player's events. Player calls each listener in the order it was added.
/// </summary>
public interface IPlayer
{
	/// <summary>The player was spawned or revived and starts playing.</summary>
	void Created();

	void Run();

	void Jump();

	/// <summary>The hit was not absorbed: the player dies.</summary>
	void Die();

	/// <summary>Called after Die with the object that killed the player.</summary>
	void DieOf(PlayObject killer);

	void LandGround();

	/// <summary>Called each time gliding brakes a fall.</summary>
	void Levitation();

	/// <summary>The player touched an object with this tag; isJumpDown is true when it fell onto it.</summary>
	void CollisionWith(string tag, bool isJumpDown);

	/// <summary>The player is invulnerable for time seconds.</summary>
	void Invulnerable(float time);

	/// <summary>One of the events in EPlayerEvent; obj carries data of the event (null when none).</summary>
	void PlayerEvent(EPlayerEvent plEvent, object obj);
}
