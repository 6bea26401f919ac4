/// <summary>
/// A part of the game told by MainThread when a level starts and ends and when the player dies or finishes.
/// </summary>
public interface IMainThread
{
	void LevelStart();

	void LevelEnd();

	void PlayerDeath();

	void PlayerFinish();

	void PlayerDeathStart();
}
