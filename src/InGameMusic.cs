/// <summary>
/// The music toggle of the pause menu and the result screen: the main menu's music button, found in
/// the game scene.
/// </summary>
public class InGameMusic : MainMenuMusicButton
{
	public static InGameMusic GetInstance()
	{
		return (InGameMusic)FindObjectOfType(typeof(InGameMusic));
	}
}
