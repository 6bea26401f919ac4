/*
 * Opens the developers' scenes after a normal boot and drives their GUI with clicks at screen
 * points. It checks the level-mode switch, the progress shortcuts, the on-screen log and FPS
 * label, and the cloud save test menu. ClickGUI pairs each click with a frame, so the GUI handles
 * it before the next assertion.
 */
using UnityEngine;
using Xunit;

/// <summary>The developers' scenes: the scene chooser, the progress buttons, the log and FPS label, the iCloud test menu.</summary>
public class DevToolsTests
{
	/// <summary>Starts the program, then opens a developers' scene as a dev build would.</summary>
	static void Boot(string scene)
	{
		MenuButtonTests.Boot();
		Application.LoadLevel(scene);
		Engine.Run(2);
	}

	static void ClickGUI(float x, float y)
	{
		Engine.ClickGUI(x, y);
		Engine.Frame();
	}

	[Fact]
	public void SceneChooserSwitchesTheModeOffForTheBarriersTestAndOpensTheLevelPacks()
	{
		Boot(MenuScenes.DEV_MENU);
		// Survival is set first, so the click can be seen turning the mode off before the test
		// scene loads.
		LevelController.SetSurvival();
		ClickGUI(Screen.width / 2, Screen.height / 6);
		Assert.True(LevelController.IsOff);
		Engine.Run(5);
		Assert.Equal("RespawnManager_Test", Application.loadedLevelName);
		Assert.True(MainThread.GetInstance().IsLevelPlaying && GameInfo.GetInstance().Player is Player);
		Application.LoadLevel(MenuScenes.DEV_MENU);
		Engine.Run(2);
		// The extra frame after this click lets the level pack scene finish loading.
		ClickGUI(Screen.width / 2, Screen.height * 5 / 6);
		Engine.Frame();
		Assert.Equal("DevMenuLevelPack", Application.loadedLevelName);
	}

	[Fact]
	public void ZeroButtonsOpenEveryPackLevelOrWipeTheProgress()
	{
		Boot("DevMenuLevelPack");
		LevelLoader.Instance.SetLevelProgress(Constants.LevelPack.SURVIVAL, 0, 700);
		Host.Tap(GameObject.Find("OpenAll").transform);
		// OpenAll sets Hermes levels 0 to 2 to 3 and leaves level 3 at 0.
		for (int level = 0; level < 3; level++)
			Assert.Equal(3, LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.HERMES, level));
		Assert.Equal(0, LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.HERMES, 3));
		Host.Tap(GameObject.Find("Reset").transform);
		Assert.Equal(0, LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.HERMES, 0));
		// Reset clears both packs, including the survival value of 700 set above, and the scene
		// stays open.
		Assert.Equal(0, LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL));
		Assert.Equal("DevMenuLevelPack", Application.loadedLevelName);
	}

	[Fact]
	public void ConsoleShowsThePrintedLinesAndFpsSettlesOnSixty()
	{
		Boot(MenuScenes.DEV_MENU);
		Console.Clear();
		Console.Print("first");
		Console.Print("");
		Console.Print("second", "Menu");
		Engine.RunSeconds(3.2f);
		// The empty line is dropped, and a tag is appended as " - [tag]".
		Assert.Equal("first\nsecond - [Menu]", GameObject.Find("Console").guiText.text);
		exSpriteFont fps = GameObject.Find("FPS").GetComponent<exSpriteFont>();
		// After 3.2 s every field of the label reads 60, and it turns green.
		Assert.Equal("60 (60-60) (60) fps", fps.text);
		Assert.Equal(Color.green, fps.topColor);
	}

	[Fact]
	public void CloudTestMenuSavesAndLoadsOnlyWhileTheCloudSaveIsOn()
	{
		Boot("DevMenuLevelPack");
		ClickGUI(100f, 50f);
		// The labels build up, and while the cloud is off a save attempt reports it as
		// unavailable.
		Assert.Contains("Try to save\niCloud is not available\n", GUI.Labels);
		Game_iCloudManager.GetInstance().IsActivated = true;
		GameInfo.SetTotalCoin(120);
		ClickGUI(100f, 50f);
		GameInfo.SetTotalCoin(5);
		ClickGUI(100f, 100f);
		Assert.Contains("Try to save\niCloud is not available\nTry to save\nsaved\nTry to load\nloaded\n", GUI.Labels);
		// The coins are saved at 120, changed to 5 and then loaded, and the load restores 120.
		Assert.Equal(120, GameInfo.GetTotalCoin());
	}
}
