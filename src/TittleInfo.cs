/// <summary>
/// One line of a screen title: its text, its tilt in degrees, how many seconds it stays, and what to
/// call when it goes away (may be null).
/// </summary>
public class TittleInfo
{
	public string Text;
	public float Angle;
	public float Time;
	public System.Action OnHide;

	public TittleInfo(string text, float angle, float time, System.Action onHide = null)
	{
		Text = text;
		Angle = angle;
		Time = time;
		OnHide = onHide;
	}
}
