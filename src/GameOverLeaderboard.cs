using UnityEngine;

/// <summary>
/// The leaderboard panel of the result screen. It starts hidden; Show and Hide switch its sprites
/// and texts on and off.
/// </summary>
public class GameOverLeaderboard : MonoBehaviour
{
	private static GameOverLeaderboard instance;

	public static GameOverLeaderboard GetInstance()
	{
		return instance;
	}

	private void Awake()
	{
		instance = this;
		Hide();
	}

	public void Show()
	{
		SetVisible(true);
	}

	public void Hide()
	{
		SetVisible(false);
	}

	private void SetVisible(bool visible)
	{
		foreach (exPlane plane in GetComponentsInChildren<exPlane>())
		{
			plane.enabled = visible;
		}
	}
}
