/// <summary>
/// State of the main menu background.
/// </summary>
public enum MenuBackState
{
}
