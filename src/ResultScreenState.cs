/// <summary>
/// What the result screen shows: nothing, the leaderboard or the missions.
/// </summary>
public enum ResultScreenState
{
	Hide,
	ShowLeaderBoard,
	ShowMissions
}
