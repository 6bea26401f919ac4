/// <summary>
/// The state of the main menu's leaderboard: Showed is true while the leaderboard is open, so the
/// highscores button stays pressed.
/// </summary>
public class LeaderboardManager
{
	private static LeaderboardManager instance;

	public static LeaderboardManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new LeaderboardManager();
			}
			return instance;
		}
	}

	public bool Showed { get; set; }
}
