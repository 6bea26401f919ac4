/// <summary>
/// Looks of the sky: the three parts of the day cycle and the Hermes battle sky.
/// </summary>
public enum SkyState
{
	Day,
	Evening,
	Night,
	Battle
}
