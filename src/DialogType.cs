/// <summary>
/// Which confirmation iCloudMenu draws: none, or the first or second "really delete?" question.
/// </summary>
public enum DialogType
{
	None,
	FirstReally,
	SecondReally
}
