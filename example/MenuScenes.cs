using UnityEngine;

/// <summary>
/// The loading scene, the main menu (with its buttons, trays and panels), the video scene and the
/// developers' scenes, as their scene files would hold them: objects, the game's components, the tags
/// and child names the code looks up, and the serialized fields.
/// </summary>
public static class MenuScenes
{
	public static void Register()
	{
		Engine.RegisterScene(Loader.LoadManager.LOADING_SCENE, BuildLoading);
		Engine.RegisterScene(Loader.LoadManager.MAIN_MENU_SCENE, BuildMainMenu);
		Engine.RegisterScene("Video", delegate { });
		Engine.RegisterScene(DEV_MENU, BuildDevMenu);
		Engine.RegisterScene("DevMenuLevelPack", BuildDevLevelPacks);
	}

	/// <summary>The developers' start scene (a dev build opens it first; the game names none).</summary>
	public const string DEV_MENU = "DevMenu";

	/// <summary>The elements of the menu icons' atlas.</summary>
	static readonly string[] ICONS = { "gear", "more", "plate", "music_gold", "music_gold_pushed", "sound_gold", "sound_gold_pushed",
		"full_screen", "full_screen_pushed", "info", "info_pushed", "market", "matket_pushed", "fb", "fb_pushed",
		"kongregate", "kongregate_pushed", "achievements", "achievements_pushed", "leaderboards", "leaderboards_pushed",
		"icloud", "icloud_pushed", "alarm", "movie", "movie_pushed" };

	static void BuildLoading()
	{
		SceneKit.Add<Loader.LoadManager>(SceneKit.Node("LoadManager", null));
		SceneKit.Add<Kongregate>(SceneKit.Node("Kongregate", null));
	}

	/// <summary>The power-ups the market sells, and the coins each level of one costs.</summary>
	public static readonly System.Type[] PowerUps = { typeof(FM2_Shield), typeof(FM2_FastBull), typeof(FM2_Magnet), typeof(FM2_Hermes),
		typeof(FM2_HeroDefense), typeof(FM2_Cloak), typeof(FM2_Gliding), typeof(FM2_QuickStart), typeof(FM2_BonusLife) };
	public static readonly int[] Prices = { 30, 250, 500 };

	/// <summary>The power-ups the market sells, each on its own object (under a parent, or at the root); returns their root.</summary>
	public static Transform BuildPowerUps(Transform parent = null)
	{
		Transform root = SceneKit.Node("PowerUps", parent).transform;
		foreach (System.Type t in PowerUps)
			Engine.Set(SceneKit.Node(t.Name, root).AddComponent(t), "upgradePrices", Prices);
		return root;
	}

	static void BuildMainMenu()
	{
		GameObject camera = SceneKit.Node("UICamera", null, 0f, 0f, -10f, "UI_Camera");
		SceneKit.Add<Camera>(camera, "orthographicSize", 6.4f);
		SceneKit.Add<UIComponentCamera>(camera);
		SceneKit.Add<BoxButtonListener>(SceneKit.Node("BoxButtonListener", null));
		// Over the menu the market takes every tap: one beside its rows closes it, as the info panel's plate does.
		SceneKit.Add<MarketCloseButton>(SceneKit.Node("Backdrop", BuildMarket()), "width", 200f, "height", 200f, "offset_x", -100f, "offset_y", -100f);
		SceneKit.Add<MenuScreenManager>(SceneKit.Node("MenuScreenManager", null));
		SceneKit.Add<MainMenuToner>(SceneKit.Sprite("Toner", null, 4f, 4f, 0f, 0f, 1f).gameObject);

		GameObject comics = SceneKit.Drawn("Comics", null, SceneKit.Quad(16f, 10f), 0f, 0f, -1f);
		SceneKit.Add<Comics>(comics, "comics", new Texture[] { new Texture2D(4, 4), new Texture2D(4, 4), new Texture2D(4, 4), new Texture2D(4, 4) });

		BuildCloudMenu();
		BuildInfo();

		exSprite background = SceneKit.Sprite("MainMenuBackground", null, 16f, 10f, 0f, 0f, 5f);
		Transform bg = background.transform;
		exAtlas atlas = SceneKit.Atlas(ICONS);
		// The settings gear and the "more" arrow at the top, each with the tray of buttons it slides down
		// (the play button hangs below, at the gear's x; the info button moves 4 up on waking).
		MainMenuConfigButton gear = Icon<MainMenuConfigButton>(atlas, "gear", bg, 0f, 4.2f);
		MainMenuMusicButton music = Fold<MainMenuMusicButton>(atlas, "music_gold", gear, 3.1f);
		MainMenuSoundButton sound = Fold<MainMenuSoundButton>(atlas, "sound_gold", gear, 2f);
		Tray(gear, music, sound, Fold<MainMenuFullscreenButton>(atlas, "full_screen", gear, 0.9f));
		MainMenuShowMoreButton more = Icon<MainMenuShowMoreButton>(atlas, "more", bg, 0f, 4.2f);
		MainMenuMarketButton market = Fold<MainMenuMarketButton>(atlas, "market", more, 3.1f);
		MainMenuInfoButton info = Fold<MainMenuInfoButton>(atlas, "info", more, -1.9f);
		Tray(more, market, info);
		SceneKit.Add<MainMenuMarketButton>(market.gameObject,
			"badgeMaterial", new Material((Shader)null), "badgeFontMaterial", new Material((Shader)null));
		// The buttons of the portal, the page and the cloud (they hide themselves in this build).
		MainMenuFacebookButton facebook = Icon<MainMenuFacebookButton>(atlas, "fb", bg, -6f, -4.2f);
		MainMenuAchieveButton achieve = Icon<MainMenuAchieveButton>(atlas, "kongregate", bg, -4.8f, -4.2f);
		SceneKit.Add<MainMenuAchieveButton>(achieve.gameObject, "fButton", facebook.transform);
		MainMenuIcloudButton cloud = Icon<MainMenuIcloudButton>(atlas, "icloud", bg, -2.4f, -4.2f);
		SceneKit.Add<MainMenuIcloudButton>(cloud.gameObject, "plate", cloud.transform.GetChild(0).GetComponent<exSprite>(),
			"alarm", SceneKit.Add<iCloudAlarm>(SceneKit.Sprite("Alarm", cloud.transform, atlas, "alarm", 0.3f, 0.3f, -0.1f).gameObject)
				.GetComponent<exSprite>());
		BuildComicsReplay(atlas, bg);
		SceneKit.Add<VidoOpener>(SceneKit.Sprite("VidoOpener", bg, atlas, "movie", -6.5f, 4.2f, -1f).gameObject);

		MenuBgAnim anim = BuildBackgroundAnimation();
		SceneKit.Add<MainMenuBackground>(background.gameObject, "anim", anim, "configButton", gear, "musicButton", music, "soundButton", sound,
			"moreButton", more, "marketButton", market, "infoButton", info, "facebookButton", facebook, "achieveButton", achieve,
			"achivmentsButton", Icon<MainMenuAchivmentsButton>(atlas, "achievements", bg, -3.6f, -4.2f),
			"highscoreButton", Icon<MainMenuHighscoresButton>(atlas, "leaderboards", bg, -1.2f, -4.2f));
	}

	/// <summary>A menu icon button: its sprite (an atlas element), a plate sprite as its first child, and the button.</summary>
	static T Icon<T>(exAtlas atlas, string element, Transform parent, float x, float y) where T : BoxButton
	{
		exSprite icon = SceneKit.Sprite(typeof(T).Name, parent, atlas, element, x, y, -1f);
		SceneKit.Sprite("Plate", icon.transform, atlas, "plate", 0f, 0f, 0.1f);
		return SceneKit.Add<T>(icon.gameObject);
	}

	/// <summary>A button of a tray: it waits under the tray's button and slides out (MainMeniInterpolator) when that opens.</summary>
	static T Fold<T>(exAtlas atlas, string element, BoxButton tray, float y) where T : BoxButton
	{
		T button = Icon<T>(atlas, element, tray.transform.parent, 0f, y);
		SceneKit.Add<MainMeniInterpolator>(button.gameObject, "parent", tray.transform);
		return button;
	}

	/// <summary>Gives a tray's button its plate (first child) and the buttons it slides out.</summary>
	static void Tray(BoxButton tray, params BoxButton[] buttons)
	{
		SceneKit.Add<BoxButton>(tray.gameObject, "plate", tray.transform.GetChild(0).GetComponent<exSprite>(),
			"buttons", System.Array.ConvertAll(buttons, b => b.GetComponent<MainMeniInterpolator>()));
	}

	/// <summary>
	/// The comics replay button: its movie sprite (grown by an Interpolator), a shadow, and the prefab
	/// of the buttons it fans out.
	/// </summary>
	static void BuildComicsReplay(exAtlas atlas, Transform parent)
	{
		GameObject go = SceneKit.Node("ComicsButtonReplay", parent);
		exSprite movie = SceneKit.Sprite("Movie", go.transform, atlas, "movie");
		SceneKit.Add<Interpolator>(movie.gameObject, "LerpPosition", false, "LerpScale", true, "from", Vector3.one, "to", Vector3.one * 1.2f);
		SceneKit.Node("Shadow", go.transform, 0.1f, -0.1f, 0.1f);
		GameObject index = Engine.Prefab(delegate
		{
			exSprite plate = SceneKit.Sprite("ComicsButtonIndex", null, atlas, "plate");
			SceneKit.Font("Number", plate.transform, 0f, 0f, -0.1f);
			return SceneKit.Add<ComicsButtonIndex>(plate.gameObject).gameObject;
		});
		SceneKit.Add<ComicsButtonReplay>(go, "comicsButtonIndexPref", index.GetComponent<ComicsButtonIndex>(), "sprite", movie,
			"width", 2f, "height", 1f, "offset_x", 0f, "offset_y", 0f);
	}

	/// <summary>
	/// The info panel (off the menu background, which would switch it on with itself): the version,
	/// the links in a column, the closing plate behind and the scroll area over the text.
	/// </summary>
	static void BuildInfo()
	{
		GameObject info = SceneKit.Node("Info", null, 0f, 0f, -3f);
		Transform t = info.transform;
		SceneKit.Add<Interpolator>(info);
		SceneKit.Add<InfoVersion>(SceneKit.Font("Version", t, 0f, 3f).gameObject);
		float y = 1f;
		foreach (System.Type link in new System.Type[] { typeof(InfoEULA), typeof(InfoPrivacy), typeof(InfoSupport), typeof(InfoFacebook),
			typeof(InfoTwitter), typeof(InfoKongregate), typeof(InfoUnity), typeof(InfoElsaRex), typeof(InfoZalrivik) })
			SceneKit.Node(link.Name, t, 0f, y -= 2f).AddComponent(link);
		SceneKit.Add<Info>(info, "plate", SceneKit.Add<InfoPlate>(SceneKit.Node("Plate", t, 0f, 0f, 1f)),
			"tooltipPlate", SceneKit.Add<InfoTooltipPlate>(SceneKit.Node("TooltipPlate", t, 0f, 5f)));
	}

	/// <summary>
	/// The market's looks (the badge and its font), its "not enough coins" dialog, and the shop panel:
	/// its coin counter, its pages and close button (MarketScenes.BuildPages). The main menu holds it,
	/// and the game scene for the save-me offer.
	/// </summary>
	public static Transform BuildMarket()
	{
		SceneKit.Add<MarketVisualModel>(SceneKit.Node("MarketVisualModel", null),
			"badgeModel", Engine.Prefab(() => SceneKit.Sprite("Badge", null, 0.5f, 0.5f).gameObject),
			"categoryTextFont", Engine.Prefab(() => SceneKit.Font("Text", null).gameObject).GetComponent<exSpriteFont>());
		exSprite dialog = SceneKit.Sprite("MarketDialog", null, 6f, 2f, 0f, 0f, -3f);
		SceneKit.Add<MarketDialog>(dialog.gameObject, "text", SceneKit.Font("Text", dialog.transform, 0f, 0f, -0.1f));
		GameObject market = SceneKit.Node("MarketPlace", null, 0f, 0f, -2f);
		exSpriteFont coins = SceneKit.Font("Coins", market.transform, 0f, 4f);
		MarketScenes.BuildPages(market.transform);
		SceneKit.Add<MarketPlace>(market, "coinText", coins);
		return market.transform;
	}

	/// <summary>The developers' start: the scene chooser, the console log's text and the FPS label.</summary>
	static void BuildDevMenu()
	{
		SceneKit.Add<SceneChoose>(SceneKit.Node("SceneChoose", null));
		SceneKit.Add<Console>(SceneKit.Add<GUIText>(SceneKit.Node("Console", null)).gameObject);
		exSpriteFont fps = SceneKit.Font("FPS", null, 6f, 4.5f);
		SceneKit.Add<FPS>(fps.gameObject, "font", fps, "goodColor", Color.green, "mediumColor", Color.yellow, "badColor", Color.red);
	}

	/// <summary>The developers' level-pack menu: the packs, the progress reset and open-all buttons, and the iCloud test menu.</summary>
	static void BuildDevLevelPacks()
	{
		SceneKit.Add<Camera>(SceneKit.Node("Camera", null, 0f, 0f, -10f, "MainCamera"), "orthographicSize", 5f);
		SceneKit.Add<BoxButtonListener>(SceneKit.Node("BoxButtonListener", null));
		LevelPackManager.LevelPackInfo hermes = new LevelPackManager.LevelPackInfo();
		Engine.Set(hermes, "pack", Constants.LevelPack.HERMES);
		Engine.Set(hermes, "levelsCount", 3);
		SceneKit.Add<LevelPackManager>(SceneKit.Node("LevelPackManager", null), "packs", new LevelPackManager.LevelPackInfo[] { hermes });
		SceneKit.Add<ZeroButton>(SceneKit.Node("Reset", null, -2f, 0f));
		SceneKit.Add<ZeroButton>(SceneKit.Node("OpenAll", null, 2f, 0f), "open", true);
		SceneKit.Add<MenuA>(SceneKit.Node("MenuA", null));
	}

	static void BuildCloudMenu()
	{
		exSprite panel = SceneKit.Sprite("iCloudMenu", null, 10f, 10f, 0f, 0f, 2f);
		Transform t = panel.transform;
		SceneKit.Add<iCloudMenu>(panel.gameObject,
			"enablerButton", CloudButton<iCloudEnablerButton>("Enabler", t),
			"resetButton", CloudButton<iCloudResetButton>("Reset", t),
			"cancelButton", CloudButton<iCloudCancelButton>("Cancel", t),
			"pushButton", CloudButton<iCloudPushButton>("Push", t),
			"headText", SceneKit.Font("Head", t), "text", SceneKit.Font("Text", t));
	}

	/// <summary>
	/// A three-part cloud button: centre sprite on the button, left and right caps, a text (sizes in
	/// pixels, as the panel scales them).
	/// </summary>
	public static T CloudButton<T>(string name, Transform parent) where T : iCloudButton
	{
		exSprite center = SceneKit.Sprite(name, parent, 10f, 64f);
		Transform t = center.transform;
		return SceneKit.Add<T>(center.gameObject,
			"left", SceneKit.Sprite("Left", t, 20f, 64f),
			"right", SceneKit.Sprite("Right", t, 20f, 64f),
			"text", SceneKit.Font("Text", t));
	}

	/// <summary>
	/// The animated menu background: six animated models (explosion, back, title, record border,
	/// play button, button root), the record digit and its "M" letter.
	/// </summary>
	static MenuBgAnim BuildBackgroundAnimation()
	{
		GameObject root = SceneKit.Node("Persey", null, 0f, 0f, 4f);
		ModelSheme explosion = Model("Explosion", root.transform, 6);
		ModelSheme back = Model("Back", root.transform, 0);
		ModelSheme title = Model("Title", root.transform, 0, SceneKit.Clip("start", 1f, false, "showed", 0.5f));
		ModelSheme border = Model("Border", root.transform, 5,
			SceneKit.Clip("start", 1f, false, "afterStart", 0.9f),
			SceneKit.Clip("midStart", 0.5f, false, "afterMidStart", 0.4f),
			SceneKit.Clip("windMove", 2f, true));
		Mesh borderMesh = SceneKit.Quad(4f, 1f, 9f);
		borderMesh.bindposes = new Matrix4x4[] { Matrix4x4.identity, Matrix4x4.identity };
		borderMesh.boneWeights = new BoneWeight[4];
		SkinnedMeshRenderer skin = border.GetNamedObjects()[2].gameObject.AddComponent<SkinnedMeshRenderer>();
		skin.sharedMesh = borderMesh;
		skin.sharedMaterials = new Material[] { new Material((Shader)null) };

		ModelSheme button = Model("PlayButton", root.transform, 0,
			SceneKit.Clip("idle", 1f, true), SceneKit.Clip("tap", 0.2f, false), SceneKit.Clip("click", 0.5f, false),
			SceneKit.Clip("out", 0.2f, false), SceneKit.Clip("pulse", 1f, true));
		SceneKit.Add<MainMenuPlayButton>(button.gameObject, "button", button,
			"width", 3f, "height", 2f, "offset_x", -1.5f, "offset_y", -1f);
		ModelSheme buttonRoot = Model("ButtonRoot", root.transform, 1);

		Mesh[] numbers = new Mesh[10];
		for (int i = 0; i < 10; i++) numbers[i] = SceneKit.Quad(0.5f, 1f, i);
		Digit digit = SceneKit.Add<Digit>(SceneKit.Drawn("RecordDigit", root.transform, new Mesh()), "numbers", numbers);
		exSprite letter = SceneKit.Sprite("RecordM", root.transform, 0.6f, 1f);

		return SceneKit.Add<MenuBgAnim>(root,
			"animClips", new ModelSheme[] { explosion, back, title, border, button, buttonRoot },
			"recordText", digit, "recordMLetter", letter);
	}

	/// <summary>A model with named child objects and clips; every model also has the menu's start clips.</summary>
	static ModelSheme Model(string name, Transform parent, int namedObjects, params ModelSheme.AnimClip[] clips)
	{
		GameObject go = SceneKit.Node(name, parent);
		Transform[] named = new Transform[namedObjects];
		for (int i = 0; i < namedObjects; i++) named[i] = SceneKit.Node(name + "Part" + i, go.transform).transform;
		System.Collections.Generic.List<ModelSheme.AnimClip> all = new System.Collections.Generic.List<ModelSheme.AnimClip>(clips);
		if (all.Find(c => c.name == "start") == null) all.Add(SceneKit.Clip("start", 1f, false));
		if (all.Find(c => c.name == "midStart") == null) all.Add(SceneKit.Clip("midStart", 0.5f, false));
		return SceneKit.Add<ModelSheme>(go, "clips", all.ToArray(), "namedObjects", named);
	}
}
