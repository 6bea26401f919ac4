/// <summary>
/// How an outfit is earned.
/// </summary>
public enum OutfitItemAchieveType
{
	WIN_BATTLE
}
