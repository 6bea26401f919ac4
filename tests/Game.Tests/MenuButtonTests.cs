/*
 * Presses the main menu's controls as a player would and checks their effect on state, prefs and
 * sprites. It also checks a few helper components built into small scenes with Engine.Build and
 * SceneKit. Boot is shared by the other test classes: it turns engine echo off, starts the host
 * and runs ten frames so the menu is up. Open taps a tray and waits 1.1 s for its buttons to slide
 * out. Element reads the atlas element name a sprite shows, which is how pushed and normal
 * pictures are told apart.
 */
using UnityEngine;
using Xunit;

/// <summary>The main menu's buttons and panels, pressed as a player would.</summary>
public class MenuButtonTests
{
	/// <summary>Starts the program and lets the main menu come up.</summary>
	internal static void Boot()
	{
		Engine.Echo = false;
		Host.Start(null);
		Engine.Run(10);
	}

	static T Find<T>() where T : Object
	{
		return (T)Object.FindObjectOfType(typeof(T));
	}

	/// <summary>Taps a tray's button and lets its buttons slide out.</summary>
	static void Open(BoxButton tray)
	{
		Host.Tap(tray);
		Engine.RunSeconds(1.1f);
	}

	static string Element(exSprite sprite)
	{
		// The sprite's index selects its element in the atlas, and that element's name tells which
		// picture is shown.
		return sprite.atlas.elements[sprite.index].name;
	}

	[Fact]
	public void TraysSlideTheirButtonsOutAndBackAndTurn()
	{
		Boot();
		MainMenuConfigButton gear = Find<MainMenuConfigButton>();
		MainMenuMusicButton music = Find<MainMenuMusicButton>();
		Vector3 folded = music.transform.position;
		// When folded, the music button sits at the gear's x.
		Assert.Equal(gear.transform.position.x, folded.x, 3);
		Open(gear);
		// Opening the gear tray slides music up to y 3.1 and turns the gear 90 degrees.
		Assert.Equal(3.1f, music.transform.position.y, 3);
		Assert.Equal(90f, Quaternion.Angle(Quaternion.identity, gear.transform.rotation), 1);
		Open(Find<MainMenuShowMoreButton>());
		Assert.Equal(180f, Find<MainMenuShowMoreButton>().transform.eulerAngles.z, 1);
		Open(gear);
		// Closing returns music to its folded x and y and the gear to 0 degrees; z is left out of
		// the comparison.
		Assert.Equal((Vector2)folded, (Vector2)music.transform.position);
		Assert.Equal(0f, Quaternion.Angle(Quaternion.identity, gear.transform.rotation), 1);
	}

	[Fact]
	public void MusicToggleIsKeptInPrefsAndShownAfterAReload()
	{
		Boot();
		Open(Find<MainMenuConfigButton>());
		Host.Tap(Find<MainMenuMusicButton>());
		// Turning music off mutes the player and is saved as MusicOn 0.
		Assert.False(MusicPlayer.Instance.MusicOn);
		Assert.True(MusicPlayer.Instance.audio.mute);
		Assert.Equal(0, PlayerPrefs.GetInt("MusicOn", 1));
		Application.LoadLevel(Loader.LoadManager.MAIN_MENU_SCENE);
		Engine.Run(3);
		// After the menu reloads, the button reads the pref and shows its pushed picture.
		Assert.Equal("music_gold_pushed", Element(Find<MainMenuMusicButton>().GetComponent<exSprite>()));
	}

	[Fact]
	public void SoundToggleTurnsOffAndBackOn()
	{
		Boot();
		Open(Find<MainMenuConfigButton>());
		MainMenuSoundButton sound = Find<MainMenuSoundButton>();
		Host.Tap(sound);
		Assert.False(SoundsPlayer.Instance.SoundsOn);
		Assert.Equal("sound_gold_pushed", Element(sound.GetComponent<exSprite>()));
		Host.Tap(sound);
		Assert.True(SoundsPlayer.Instance.SoundsOn);
		Assert.Equal("sound_gold", Element(sound.GetComponent<exSprite>()));
	}

	[Fact]
	public void FullscreenButtonShowsThePressAndTogglesTheScreen()
	{
		Boot();
		Open(Find<MainMenuConfigButton>());
		MainMenuFullscreenButton button = Find<MainMenuFullscreenButton>();
		bool before = Screen.fullScreen;
		Vector3 p = Host.ScreenPoint(button);
		// Pressing and releasing happen in separate frames: the pushed picture shows while the
		// pointer is held, and fullscreen flips only on release.
		Engine.Pointer(p.x, p.y, true);
		Engine.Frame();
		Assert.Equal("full_screen_pushed", Element(button.GetComponent<exSprite>()));
		Engine.Pointer(p.x, p.y, false);
		Engine.Frame();
		Assert.Equal(!before, Screen.fullScreen);
		Assert.Equal("full_screen", Element(button.GetComponent<exSprite>()));
	}

	[Fact]
	public void InfoPanelSlidesInDriftsOpensItsLinksAndClosesOnThePlate()
	{
		Boot();
		Open(Find<MainMenuShowMoreButton>());
		Host.Tap(Find<MainMenuInfoButton>());
		Info info = Info.Instance;
		Assert.True(info.gameObject.active);
		Assert.True(MainMenuToner.Instane.Enabled);
		// The panel starts below −14, reaches 0 after one second, then drifts to about 0.5 over
		// the next second.
		Assert.True(info.transform.localPosition.y < -14f);
		Engine.RunSeconds(1f);
		Assert.Equal(0f, info.transform.localPosition.y, 3);
		Engine.RunSeconds(1f);
		Assert.InRange(info.transform.localPosition.y, 0.4f, 0.6f);
		Assert.Equal("VERSION 1.6", info.GetComponentInChildren<InfoVersion>().GetComponent<exSpriteFont>().text);
		Host.Tap(Find<InfoEULA>());
		Assert.Equal(new[] { "http://studio.example/eula" }, Engine.OpenedUrls);
		// Dragging the pointer 30 pixels, from y 600 to 630, raises the panel by 0.5 units.
		float y = info.transform.localPosition.y;
		Engine.Pointer(480f, 600f, true);
		Engine.Frame();
		Engine.Pointer(480f, 630f, true);
		Engine.Frame();
		Assert.Equal(y + 0.5f, info.transform.localPosition.y, 2);
		Engine.Pointer(480f, 630f, false);
		Engine.Frame();
		// A tap at the left edge, off the plate, closes the panel and the screen toner once its
		// slide ends.
		Host.Tap(new Vector3(10f, Screen.height / 2, 0f));
		Engine.RunSeconds(1.1f);
		Assert.False(info.gameObject.active);
		Assert.False(MainMenuToner.Instane.Enabled);
	}

	[Fact]
	public void PortalAndPageButtonsHideThemselvesTillTheMenuShowsAgain()
	{
		Boot();
		MainMenuBackground menu = (MainMenuBackground)MainMenuBackground.GetInstance();
		foreach (string button in new[] { "facebookButton", "achieveButton", "achivmentsButton", "highscoreButton" })
			Assert.False(((Component)Engine.Get(menu, button)).gameObject.active);
		MainMenuFacebookButton facebook = (MainMenuFacebookButton)Engine.Get(menu, "facebookButton");
		Host.Tap(facebook);
		// While it is hidden, the Facebook button opens nothing.
		Assert.Empty(Engine.OpenedUrls);
		// Their Awake and Start hid them once; shown again, the Facebook button takes the tap.
		MenuScreenManager.GetInstance().ShowScreen(menu);
		Host.Tap(facebook);
		Assert.Equal(new[] { "https://m.facebook.com/examplegamepage" }, Engine.OpenedUrls);
	}

	[Fact]
	public void MarketButtonCountsTheNewItemsAndOpensTheShop()
	{
		Boot();
		GameInfo.SetTotalCoin(250);
		MainMenuMarketButton market = Find<MainMenuMarketButton>();
		MarketGUI_Badge badge = market.GetComponentInChildren<MarketGUI_Badge>();
		// With 250 coins the badge counts 26 new items, and opening the market hides it.
		Assert.Equal("26", badge.GetComponentInChildren<exSpriteFont>().text);
		Assert.True(badge.GetComponentInChildren<exSpriteFont>().renderer.enabled);
		Open(Find<MainMenuShowMoreButton>());
		Host.Tap(market);
		Assert.True(MarketPlace.Instance.IsShowed);
		Assert.True(MarketVisualModel.Instance.Showed);
		Assert.Equal("250", MarketPlace.Instance.GetComponentInChildren<exSpriteFont>().text);
		Assert.False(badge.GetComponentInChildren<exSpriteFont>().renderer.enabled);
	}

	[Fact]
	public void ComicsReplayFansOutTheComicsAndTheVideoButtonOpensTheVideo()
	{
		Boot();
		ComicsButtonReplay replay = Find<ComicsButtonReplay>();
		// The fan lies on the screen.
		Assert.InRange(Host.ScreenPoint(replay).y, 0f, Screen.height);
		Host.Tap(replay);
		Engine.RunSeconds(1.1f);
		ComicsButtonIndex third = null;
		foreach (ComicsButtonIndex b in Object.FindObjectsOfType(typeof(ComicsButtonIndex)))
			if (b.GetComponentInChildren<exSpriteFont>().text == "3") third = b;
		// The button labelled 3 fans out to 3.2 units left of the replay button.
		Assert.Equal(replay.transform.position.x - 3.2f, third.transform.position.x, 3);
		Host.Tap(third);
		Assert.True(Comics.Instance.Showed);
		// Comic 3 shows the third texture, which is index 2.
		Assert.Same(((Texture[])Engine.Get(Comics.Instance, "comics"))[2], Comics.Instance.renderer.material.mainTexture);
		VidoOpener video = Find<VidoOpener>();
		Host.Tap(video);
		// The video opener loads the Video scene.
		Assert.Equal("Video", Application.loadedLevelName);
	}

	static void Answer(bool yes)
	{
		// Yes sits at x 420 and No at x 530, on the same row.
		Engine.ClickGUI(yes ? 420f : 530f, 340f);
		Engine.Frame();
	}

	[Fact]
	public void CloudPanelSwitchesTheSaveAndWipesOnlyAfterTwoYeses()
	{
		Boot();
		// Survival progress of 900 and games_played of 3 mark what the wipe must clear and what it
		// must keep.
		LevelLoader.Instance.SetLevelProgress(Constants.LevelPack.SURVIVAL, 0, 900);
		PlayerPrefs.SetInt("games_played", 3);
		iCloudMenu.Instance.Show(); // what the menu's iCloud button does (it hides itself in this build)
		// Before the cloud save is enabled, the menu's iCloud button shows its pushed picture;
		// enabling switches it to the normal one.
		Assert.Equal("icloud_pushed", Element(MainMenuIcloudButton.Instance.GetComponent<exSprite>()));
		Host.Tap(Find<iCloudEnablerButton>());
		Assert.True(Game_iCloudManager.GetInstance().IsActivated);
		Assert.Equal("icloud", Element(MainMenuIcloudButton.Instance.GetComponent<exSprite>()));
		Assert.Equal("iCloud enable: ON", Find<iCloudEnablerButton>().GetComponentInChildren<exSpriteFont>().text);
		Host.Tap(Find<iCloudResetButton>());
		Assert.Equal(DialogType.FirstReally, iCloudMenu.Instance.CurrentDialog);
		Answer(false); // the first "No" leaves the data
		// The first No closes the dialog and keeps the progress.
		Assert.Equal(DialogType.None, iCloudMenu.Instance.CurrentDialog);
		Assert.Equal(900, LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL));
		Host.Tap(Find<iCloudResetButton>());
		Answer(true);
		// One Yes only leads to the second question; the wipe needs a second Yes.
		Assert.Equal(DialogType.SecondReally, iCloudMenu.Instance.CurrentDialog);
		Answer(true);
		Engine.Run(2);
		// The wipe clears level progress and turns the cloud save off but keeps games_played, and
		// the menu survives it.
		Assert.Equal(0, LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL));
		Assert.False(Game_iCloudManager.GetInstance().IsActivated);
		Assert.Equal(3, PlayerPrefs.GetInt("games_played", 0));
		Assert.NotNull(MenuScreenManager.GetInstance());
	}

	[Fact]
	public void CloudPanelLaysOutBeforeItsButtonsWakeAndTheConflictDialogCountsEveryPowerUp()
	{
		Boot();
		iCloudMenu start = iCloudMenu.Instance, menu = null;
		iCloudQuestion question = null;
		Engine.Build(delegate
		{
			// The panel wakes before its buttons, as a scene may order them.
			menu = SceneKit.Add<iCloudMenu>(SceneKit.Sprite("Panel", null, 10f, 10f).gameObject);
			Transform t = menu.transform;
			SceneKit.Add<iCloudMenu>(menu.gameObject, "enablerButton", MenuScenes.CloudButton<iCloudEnablerButton>("Enabler", t),
				"resetButton", MenuScenes.CloudButton<iCloudResetButton>("Reset", t), "cancelButton", MenuScenes.CloudButton<iCloudCancelButton>("Cancel", t),
				"pushButton", MenuScenes.CloudButton<iCloudPushButton>("Push", t), "headText", SceneKit.Font("Head", t), "text", SceneKit.Font("Text", t));
			question = SceneKit.Add<iCloudQuestion>(SceneKit.Sprite("Question", null, 10f, 10f).gameObject,
				"headText", SceneKit.Font("Head", null), "iCloudText", SceneKit.Font("Cloud", null), "deviceText", SceneKit.Font("Device", null));
		});
		// The panel built in that order lays out its head text at the same scale as the panel in
		// the booted scene.
		Assert.Equal(((exSpriteFont)Engine.Get(start, "headText")).scale, ((exSpriteFont)Engine.Get(menu, "headText")).scale);
		question.ShowDateDialog(System.DateTime.UtcNow, System.DateTime.UtcNow, 10, 500f, "1|9|0|0|0|0|0|0|0|0|2|", "", "pad");
		// The cloud side's text counts power-ups out of 39, and this call does not mark the dialog
		// as shown.
		Assert.Contains("Power-ups: 2/39", ((exSpriteFont)Engine.Get(question, "iCloudText")).text);
		Assert.False(question.Showed);
	}

	[Fact]
	public void FrameModulesScaleEveryMergedFrameAndShiftOnlyTheMergedUvs()
	{
		Boot();
		FrameManager frames = null;
		GameObject first = null;
		ModelSheme model = null;
		Engine.Build(delegate
		{
			GameObject go = SceneKit.Node("Model", null);
			frames = SceneKit.Add<FrameManager>(go);
			first = SceneKit.Drawn("Frame0", go.transform, SceneKit.Quad(1f, 1f));
			frames.SetFrames(new FrameObject[] { new FrameObject { gm = first, frame = 0 },
				new FrameObject { gm = SceneKit.Drawn("Frame1", go.transform, SceneKit.Quad(2f, 1f)), frame = 1 },
				new FrameObject { gm = SceneKit.Node("Own", go.transform), frame = 2 } }, false);
			// The merged sprite (the first frame) is scaled twice over the whole clip while the frames change.
			AnimationCurve two = AnimationCurve.Linear(0f, 2f, 1f, 2f);
			ModelSheme.AnimClip clip = SceneKit.Clip("grow", 1f, false);
			clip.tracks = new ModelSheme.ModuleTrack[] { new ModelSheme.ModuleTrack { module = frames, z = AnimationCurve.Linear(0f, 0f, 1f, 1f) },
				new ModelSheme.ModuleTrack { module = SceneKit.Add<FrameScaler>(first, "frm", frames), x = two, y = two } };
			model = SceneKit.Add<ModelSheme>(go, "clips", new ModelSheme.AnimClip[] { clip });
		});
		model.Play("grow");
		Mesh shown = first.GetComponent<MeshFilter>().sharedMesh;
		// At the start the merged mesh shows frame 0, a 1 by 1 quad scaled by 2, so its corner is
		// at (2, 2).
		Assert.Equal(new Vector3(2f, 2f, 0f), shown.vertices[3]);
		Engine.RunSeconds(1.1f);
		// By the clip's end the frame track has reached frame 1, a 2 by 1 quad, which is scaled to
		// (4, 2).
		Assert.Equal(new Vector3(4f, 2f, 0f), shown.vertices[3]);
		// The frame kept as its own object has no UVs to shift.
		FrameData data = frames.CalculateData();
		data.OffsetUV(new Vector2(1f, 2f), new Vector2(0f, 0.5f));
		Assert.Equal(2f, data.uvs[1][3].y);
	}

	[Fact]
	public void HelpersFadeASpriteSwapTheTexturedShadersAndLeaveAPlainButtonBe()
	{
		Boot();
		exSprite fader = null;
		MainMeniInterpolator plain = null;
		Engine.Build(delegate
		{
			fader = SceneKit.Sprite("Fader", null, 1f, 1f);
			SceneKit.Add<SpriteFader>(fader.gameObject, "lifeTime", Vector2.one, "fade", AnimationCurve.Linear(0f, 1f, 1f, 0f),
				"size", AnimationCurve.Linear(0f, 0f, 1f, 1f), "scale", Vector4.one, "clr", Color.white);
			// A tray's button that is no menu button: it slides nothing and breaks nothing.
			plain = SceneKit.Add<MainMeniInterpolator>(SceneKit.Add<iCloudButton>(SceneKit.Sprite("Plain", null, 1f, 1f).gameObject).gameObject,
				"parent", SceneKit.Sprite("Tray", null, 1f, 1f).transform);
		});
		plain.Show();
		Engine.RunSeconds(0.25f);
		// After 0.25 s, the fade curve from 1 down to 0 has left the alpha partway between the
		// two.
		Assert.InRange(fader.color.a, 0.1f, 0.9f);
		Assert.Empty(Engine.Errors);
		// A material without a texture is left, the textured one gets a clone with the shader.
		Material bare = new Material(Shader.Find("Diffuse")), textured = new Material(Shader.Find("Diffuse"));
		textured.mainTexture = new Texture2D(4, 4);
		GameObject item = SceneKit.Drawn("Item", null, SceneKit.Quad(1f, 1f));
		item.renderer.sharedMaterials = new Material[] { bare, textured };
		MaterialChanger.SetShader(new System.Collections.Generic.List<GameObject> { item }, Shader.Find("Clip"));
		// The bare material is kept as the same object.
		Assert.Same(bare, item.renderer.sharedMaterials[0]);
		Assert.Same(Shader.Find("Clip"), item.renderer.sharedMaterials[1].shader);
	}

	[Fact]
	public void HelpersLayDotsAlongASplineAnimateAButtonAndExpireAMarker()
	{
		Boot();
		MapSpline map = null;
		ButtonAnimation button = null;
		TrackShowDelay marker = null;
		Engine.Build(delegate
		{
			map = SceneKit.Add<MapSpline>(SceneKit.Node("Map", null),
				"pointPrefab", Engine.Prefab(() => SceneKit.Sprite("Dot", null, 0.1f, 0.1f).gameObject));
			exAtlas frames = SceneKit.Atlas("button_animation_1", "button_animation_2", "a0pixel");
			button = SceneKit.Add<ButtonAnimation>(SceneKit.Sprite("Button", null, frames, "button_animation_1").gameObject);
			marker = SceneKit.Add<TrackShowDelay>(SceneKit.Node("Marker", null));
		});
		map.Points = new Vector2[] { new Vector2(0f, 0f), new Vector2(3f, 4f), new Vector2(3f, 10f) };
		// The segments of 5 and 6 units make 11 units in all; dots at unit steps make 12, with the
		// middle point as child 5 and the end as child 11.
		Assert.Equal(12, map.transform.childCount);
		Assert.Equal(new Vector3(3f, 4f, 0f), map.transform.GetChild(5).position);
		Assert.Equal(new Vector3(3f, 10f, 0f), map.transform.GetChild(11).position);
		Engine.RunSeconds(0.05f);
		// After 0.05 s the button has moved on to its second frame.
		Assert.Equal("button_animation_2", Element(button.GetComponent<exSprite>()));
		Engine.RunSeconds(2f);
		// Within 2 s the marker's object is destroyed; Unity's == null is true for a destroyed
		// object.
		Assert.True(marker == null);
	}
}
