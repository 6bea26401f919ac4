/// <summary>
/// The sounds toggle of the pause menu and the result screen: the main menu's sound button, found in
/// the game scene.
/// </summary>
public class InGameSound : MainMenuSoundButton
{
	public static InGameSound GetInstance()
	{
		return (InGameSound)FindObjectOfType(typeof(InGameSound));
	}
}
