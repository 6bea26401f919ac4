/// <summary>
/// Where TittleManager shows a set of titles on the screen.
/// </summary>
public enum TittlePos
{
	Center,
	Left,
	LeftTop
}
