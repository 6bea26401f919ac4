using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: boots the game from its loading scene into the main menu, reads the record banner,
/// opens the settings tray and flips the music (kept for the next start), presses Play, closes the
/// first comic, plays a survival run till its death, skips the save-me offer and prints the run, its
/// missions and the saved record and totals from the result screen; then replays, revives the second
/// death with coins given before the start, and quits from the result screen to the main menu; then
/// starts again and spends the coins in the market.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string prefs = Path.Combine(Path.GetTempPath(), "runner-example.prefs");
		DeathScenes.GiveCoins(prefs, 1500);
		Host.Start(prefs);
		Engine.Run(12);
		System.Console.WriteLine("== scene: " + Application.loadedLevelName);
		System.Console.WriteLine("== main menu up: " + (MenuScreenManager.GetInstance() != null) + ", record: "
			+ LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0) + "M");

		System.Console.WriteLine("== tap the settings gear, then the music toggle (music on: " + MusicPlayer.Instance.MusicOn + ")");
		Host.Tap((Component)UnityEngine.Object.FindObjectOfType(typeof(MainMenuConfigButton)));
		Engine.RunSeconds(1f);
		Host.Tap((Component)UnityEngine.Object.FindObjectOfType(typeof(MainMenuMusicButton)));
		System.Console.WriteLine("== music on: " + MusicPlayer.Instance.MusicOn + " (kept for the next start)");
		SceneryScenes.PauseAndResume();

		MainMenuPlayButton play = UnityEngine.Object.FindObjectOfType(typeof(MainMenuPlayButton)) as MainMenuPlayButton;
		System.Console.WriteLine("== tap Play");
		Host.Tap(play);
		Host.RunUntil(() => Comics.Instance.Showed, 3f);
		System.Console.WriteLine("== comic shown: " + Comics.Instance.Showed + "; tap to close it");
		Host.Tap(new Vector3(Screen.width / 2, Screen.height / 2, 0));
		Host.RunUntil(() => Application.loadedLevelName != Loader.LoadManager.MAIN_MENU_SCENE, 3f);
		Engine.Run(3);
		System.Console.WriteLine("== scene now: " + Application.loadedLevelName + ", mode survival: " + LevelController.IsSurvival);

		ObstacleScenes.Watch();
		HermesScenes.Meet();
		RiderScenes.RideBoth(300f);
		System.Console.WriteLine("== survival run: jump what comes close for 40 s, then run into it");
		bool ended = DeathScenes.RunToOffer(40f, 120f) ? DeathScenes.Skip() : Host.Run(0f, 60f);
		GameInfo info = GameInfo.GetInstance();
		System.Console.WriteLine("== run " + (ended ? "ended" : "stopped at the time limit") + ": " + (int)info.GetRun() + "M, coins " + info.GetCoin()
			+ ", best combo " + info.ComboMax + " (" + info.ComboCoinCount + " coins)");
		MissionScenes.Report();
		System.Console.WriteLine("== saved: record " + LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0) + "M, total "
			+ (int)PlayerPrefsWrapper.GetFloat("MetersCompleted", 0f) + "M and " + GameInfo.GetTotalCoin() + " coins");
		DeathScenes.ReplayRevived();
		MarketScenes.Visit(prefs);
		Engine.Quit();
		return 0;
	}
}
