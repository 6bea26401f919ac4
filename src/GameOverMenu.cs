using UnityEngine;

/// <summary>
/// The menu at the end of a run: hides the pause button and shows the result screen (RSManager);
/// Hide takes it away when the run is replayed.
/// </summary>
public static class GameOverMenu
{
	/// <summary>
	/// Shows the result screen for the run that just ended. The result screen reads the run's
	/// stats itself; text, finished and stars (mission levels) are not shown by it.
	/// </summary>
	public static void Show(string text, bool finished, int stars)
	{
		if (InGamePauseButton.GetInstance() != null)
		{
			InGamePauseButton.GetInstance().Hide();
		}

		RSManager.Show();
	}

	/// <summary>
	/// Hides the result screen and brings the pause button back.
	/// </summary>
	public static void Hide()
	{
		RSManager.Hide();

		if (InGamePauseButton.GetInstance() != null)
		{
			InGamePauseButton.GetInstance().Show();
		}
	}
}
