/// <summary>
/// A main menu button: shown and hidden with the menu, scaled to the background, and fed the slide's
/// progress for its badge.
/// </summary>
public interface IMainMenuButton
{
	void Show();

	void Hide();

	void SetScale(float scale);

	void SetBadgeValue(float value);
}
