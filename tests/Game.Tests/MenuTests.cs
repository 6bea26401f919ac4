/*
 * Boots the program to its menu and checks the loaded scene, the menu singletons, the record
 * banner's baked mesh and the Play button's way into the survival level. Each case starts the host
 * and steps the engine, then reads the state the start leaves behind. The banner case sets the
 * survival record between starting and running, so the banner is built with that record. All cases
 * share the static engine and host state, so they run one at a time.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The program's start, the record banner and the Play button, as the example runs them.</summary>
public class MenuTests
{
	/// <summary>
	/// Shared quiet start: echo is switched off before the host starts, and the ten steps let the
	/// loading scene hand over to the menu.
	/// </summary>
	static void Boot()
	{
		Engine.Echo = false;
		Host.Start(null);
		Engine.Run(10);
	}

	[Fact]
	public void BootLoadsTheMenuThroughTheLoadingScene()
	{
		Boot();
		Assert.Equal(Loader.LoadManager.MAIN_MENU_SCENE, Application.loadedLevelName);
		Assert.NotNull(MenuScreenManager.GetInstance());
		Assert.Equal(Vector3.one, MenuBgAnim.Instance.transform.localScale);
		Assert.Contains(Engine.ExternalCalls, c => c.Contains("Keen.addEvent(\"game_plays\""));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BannerBakesTheRecordDigitsIntoTheBorder()
	{
		Engine.Echo = false;
		Host.Start(null);
		LevelLoader.Instance.SetLevelProgress(Constants.LevelPack.SURVIVAL, 0, 1234);
		Engine.Run(10);
		Mesh baked = Object.FindObjectOfType(typeof(SkinnedMeshRenderer)) is SkinnedMeshRenderer skin ? skin.sharedMesh : null;
		Assert.Equal(2, baked.subMeshCount);
		Vector2[] uv = baked.uv;
		List<int> digits = new List<int>();
		// Reads the first vertex of each four-vertex quad after the first four, at indices 4, 8,
		// 12 and 16, and truncates its u to a digit, so the record 1234 reads back as 1, 2, 3, 4.
		for (int i = 4; i < 4 + 4 * 4; i += 4) digits.Add((int)uv[i].x);
		Assert.Equal(new List<int> { 1, 2, 3, 4 }, digits);
		// 4 + 5 * 4 = 24 vertices: the first four, then five groups of four.
		Assert.Equal(4 + 5 * 4, baked.vertexCount);
	}

	[Fact]
	public void WithNoRecordTheBannerPartsStayHiddenWhenTheMenuShowsAgain()
	{
		Boot();
		Digit digits = (Digit)Engine.Get(MenuBgAnim.Instance, "recordText");
		Assert.False(digits.gameObject.active);
		MenuScreenManager.GetInstance().ShowScreen(MainMenuBackground.GetInstance());
		Engine.Run(2);
		Assert.False(digits.gameObject.active);
	}

	[Fact]
	public void PlayShowsTheFirstComicThenOpensTheSurvivalLevel()
	{
		Boot();
		Host.Tap((Component)Object.FindObjectOfType(typeof(MainMenuPlayButton)));
		Assert.True(Host.RunUntil(() => Comics.Instance.Showed, 3f));
		Assert.False(LevelController.IsSurvival);
		Host.Tap(new Vector3(10, 10, 0));
		Engine.Run(3);
		Assert.True(LevelController.IsSurvival);
		Assert.Equal(Loader.LoadManager.GAME_SCENE, Application.loadedLevelName);
	}
}
