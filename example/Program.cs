using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: boots the game from its loading scene into the main menu, reads the record banner,
/// presses Play, closes the first comic and follows the game into its level.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string prefs = Path.Combine(Path.GetTempPath(), "runner-example.prefs");
		Host.Start(prefs);
		Engine.Run(12);
		System.Console.WriteLine("== scene: " + Application.loadedLevelName);
		System.Console.WriteLine("== main menu up: " + (MenuScreenManager.GetInstance() != null) + ", record: "
			+ LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0) + "M");

		MainMenuPlayButton play = UnityEngine.Object.FindObjectOfType(typeof(MainMenuPlayButton)) as MainMenuPlayButton;
		System.Console.WriteLine("== tap Play");
		Host.Tap(play);
		Host.RunUntil(() => Comics.Instance.Showed, 3f);
		System.Console.WriteLine("== comic shown: " + Comics.Instance.Showed + "; tap to close it");
		Host.Tap(new Vector3(Screen.width / 2, Screen.height / 2, 0));
		Host.RunUntil(() => Application.loadedLevelName != Loader.LoadManager.MAIN_MENU_SCENE, 3f);
		Engine.Run(3);
		System.Console.WriteLine("== scene now: " + Application.loadedLevelName + ", mode survival: " + LevelController.IsSurvival);
		PlayerPrefs.Save();
		return 0;
	}
}
