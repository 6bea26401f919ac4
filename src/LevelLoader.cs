using UnityEngine;

/// <summary>
/// Keeps the progress of every level in prefs (for survival, the record distance; for mission packs,
/// the stars) and opens levels: it sets the level mode and loads the game scene through the loading scene.
/// </summary>
public class LevelLoader
{
	private const string PROGRESS_KEY = "LevelProgress_";

	private static LevelLoader instance;

	public static LevelLoader Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new LevelLoader();
			}
			return instance;
		}
	}

	private static string Key(Constants.LevelPack pack, int level)
	{
		return PROGRESS_KEY + (int)pack + "_" + level;
	}

	public int GetLevelProgress(Constants.LevelPack pack, int level = 0)
	{
		return PlayerPrefsWrapper.GetInt(Key(pack, level), 0);
	}

	/// <summary>
	/// Progress only grows: a lower value than the saved one is ignored.
	/// </summary>
	public void SetLevelProgress(Constants.LevelPack pack, int level, int progress)
	{
		if (progress > GetLevelProgress(pack, level))
		{
			PlayerPrefsWrapper.SetInt(Key(pack, level), progress);
		}
	}

	/// <summary>
	/// The progress of a whole pack: the sum over its saved levels.
	/// </summary>
	public int GetLevelPackProgress(Constants.LevelPack pack)
	{
		int sum = 0;
		for (int level = 0; PlayerPrefsWrapper.HasKey(Key(pack, level)); level++)
		{
			sum += GetLevelProgress(pack, level);
		}
		return sum;
	}

	public void OpenLevel(Constants.LevelPack pack, int level)
	{
		if (pack == Constants.LevelPack.SURVIVAL)
		{
			LevelController.SetSurvival();
		}
		else
		{
			LevelController.SetLevelPackLevel((int)pack, level);
		}
		MainMenuStats.SceneToLoad = LoadingScene.Game;
		Loader.LoadManager.LoadLevelAsync(Loader.LoadManager.LOADING_SCENE);
	}

	/// <summary>
	/// Reads a level text "pack_level" (as LevelController stores it); -1 for each part it can't read.
	/// </summary>
	public static void ParseLevelText(string text, out int levelPackIndex, out int levelIndex)
	{
		levelPackIndex = levelIndex = -1;
		string[] parts = (text ?? string.Empty).Split('_');
		if (parts.Length == 2 && int.TryParse(parts[0], out levelPackIndex))
		{
			if (!int.TryParse(parts[1], out levelIndex))
			{
				levelIndex = -1;
			}
		}
		else
		{
			levelPackIndex = -1;
		}
	}
}
