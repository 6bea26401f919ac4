/*
 * Debug button that either sets level progress across all packs or deletes all saved preferences,
 * then reloads the current scene.
 */
using System;
using UnityEngine;

public class ZeroButton : BoxButton
{
	[SerializeField]
	private bool open;

	/// <summary>
	/// Registers with the button listener as soon as the object wakes.
	/// </summary>
	private void Awake()
	{
		BoxButtonListener.GetInstance().AddButton(this, 1);
	}

	public override void Down()
	{}

	public override void Click()
	{
		if (open)
		{
			// The Main pack gets level 0 set to 0. Every other pack gets each of its levels set to
			// 3, and packs the manager has no entry for are skipped.
			foreach (Constants.LevelPack pack in Enum.GetValues(typeof(Constants.LevelPack)))
			{
				if (pack == Constants.LevelPack.Main)
				{
					LevelLoader.Instance.SetLevelProgress(pack, 0, 0);
				}
				else
				{
					if (LevelPackManager.Instance[pack] == null)
					{
						continue;
					}

					var levelCount = LevelPackManager.Instance[pack].LevelsCount;

					for (int j = 0; j < levelCount; j++)
					{
						LevelLoader.Instance.SetLevelProgress(pack, j, 3);
					}
				}
			}
		}
		else
		{
			PlayerPrefsWrapper.DeleteAll();
		}

		Application.LoadLevel(Application.loadedLevelName);
	}

	/// <summary>
	/// Runs the same pass with 1 instead of 3 and does not reload the scene.
	/// </summary>
	public static void Open1Star()
	{
		foreach (Constants.LevelPack pack in Enum.GetValues(typeof(Constants.LevelPack)))
		{
			if (pack == Constants.LevelPack.Main)
			{
				LevelLoader.Instance.SetLevelProgress(pack, 0, 0);
			}
			else
			{
				if (LevelPackManager.Instance[pack] == null)
				{
					continue;
				}

				var levelCount = LevelPackManager.Instance[pack].LevelsCount;
				
				for (int j = 0; j < levelCount; j++)
				{
					LevelLoader.Instance.SetLevelProgress(pack, j, 1);
				}
			}
		}
	}
	
	public override void Out()
	{}
}
