using UnityEngine;

/// <summary>
/// The loading scene and the main menu, as their scene files would hold them: objects, the game's
/// components, the tags and child names the code looks up, and the serialized fields.
/// </summary>
public static class MenuScenes
{
	public static void Register()
	{
		Engine.RegisterScene(Loader.LoadManager.LOADING_SCENE, BuildLoading);
		Engine.RegisterScene(Loader.LoadManager.MAIN_MENU_SCENE, BuildMainMenu);
	}

	static void BuildLoading()
	{
		SceneKit.Add<Loader.LoadManager>(SceneKit.Node("LoadManager", null));
		SceneKit.Add<Kongregate>(SceneKit.Node("Kongregate", null));
	}

	/// <summary>The power-ups the market sells, each on its own object.</summary>
	public static void BuildPowerUps()
	{
		Transform root = SceneKit.Node("PowerUps", null).transform;
		foreach (System.Type t in new System.Type[] { typeof(FM2_Shield), typeof(FM2_FastBull), typeof(FM2_Magnet), typeof(FM2_Hermes),
			typeof(FM2_HeroDefense), typeof(FM2_Cloak), typeof(FM2_Gliding), typeof(FM2_QuickStart), typeof(FM2_BonusLife) })
			Engine.Set(SceneKit.Node(t.Name, root).AddComponent(t), "upgradePrices", new int[] { 100, 250, 500 });
	}

	static void BuildMainMenu()
	{
		GameObject camera = SceneKit.Node("UICamera", null, 0f, 0f, -10f, "UI_Camera");
		SceneKit.Add<Camera>(camera, "orthographicSize", 5f);
		SceneKit.Add<UIComponentCamera>(camera);
		SceneKit.Add<BoxButtonListener>(SceneKit.Node("BoxButtonListener", null));
		BuildPowerUps();
		SceneKit.Add<MenuScreenManager>(SceneKit.Node("MenuScreenManager", null));
		SceneKit.Add<MainMenuToner>(SceneKit.Sprite("Toner", null, 4f, 4f, 0f, 0f, 1f).gameObject);

		GameObject comics = SceneKit.Drawn("Comics", null, SceneKit.Quad(16f, 10f), 0f, 0f, -1f);
		SceneKit.Add<Comics>(comics, "comics", new Texture[] { new Texture2D(4, 4), new Texture2D(4, 4), new Texture2D(4, 4), new Texture2D(4, 4) });

		BuildCloudMenu();

		exSprite background = SceneKit.Sprite("MainMenuBackground", null, 16f, 10f, 0f, 0f, 5f);
		MenuBgAnim anim = BuildBackgroundAnimation();
		SceneKit.Add<MainMenuBackground>(background.gameObject, "anim", anim);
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
			"headText", SceneKit.Add<exSpriteFont>(SceneKit.Drawn("Head", t, new Mesh())),
			"text", SceneKit.Add<exSpriteFont>(SceneKit.Drawn("Text", t, new Mesh())));
	}

	/// <summary>A three-part cloud button: centre sprite on the button, left and right caps, a text.</summary>
	static T CloudButton<T>(string name, Transform parent) where T : iCloudButton
	{
		exSprite center = SceneKit.Sprite(name, parent, 10f, 1f);
		Transform t = center.transform;
		return SceneKit.Add<T>(center.gameObject,
			"left", SceneKit.Sprite("Left", t, 1f, 1f),
			"right", SceneKit.Sprite("Right", t, 1f, 1f),
			"text", SceneKit.Add<exSpriteFont>(SceneKit.Drawn("Text", t, new Mesh())));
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
