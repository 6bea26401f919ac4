/// <summary>
/// How the main menu background comes in: the full start, or from its middle after a comic.
/// </summary>
public enum MenuBackAnimState
{
	Start,
	MidStart
}
