/// <summary>
/// Where a leaderboard entry (HighscoreInfo) comes from. The game names no kind yet.
/// </summary>
public enum HighscoreType
{
}
