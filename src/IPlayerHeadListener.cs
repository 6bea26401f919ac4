/// <summary>
/// A listener of the player's head: told about each emotion the head shows.
/// </summary>
public interface IPlayerHeadListener
{
	/// <summary>The head started showing this emotion; obj is the head that shows it.</summary>
	void EmotionEvent(PlayerEmotions emotion, object obj);
}
