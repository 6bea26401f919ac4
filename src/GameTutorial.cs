using UnityEngine;

/// <summary>
/// The survival tutorial: on the player's first survival run the start animation calls Show, which
/// puts up the first runner hints ("Tap to jump"). It is shown once; prefs remember that it was.
/// </summary>
public class GameTutorial : MonoBehaviour
{
	private const string SHOWED_KEY = "GameTutorialShowed";
	// The survival tutorial reuses the hints of the first runners level.
	private const int HINTS_LEVEL_PACK = 1;
	private const int HINTS_LEVEL = 0;

	public static GameTutorial Instance { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	public void Show()
	{
		if (PlayerPrefsWrapper.GetInt(SHOWED_KEY, 0) > 0)
		{
			return;
		}
		TittleInfo[] hints = HintsStorage.GetTittles(HINTS_LEVEL_PACK, HINTS_LEVEL);
		if (hints == null || TittleManager.Instance == null)
		{
			return;
		}
		TittleManager.Instance.ShowText(hints, TittlePos.LeftTop);
		PlayerPrefsWrapper.SetInt(SHOWED_KEY, 1);
	}
}
