using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game scene and the prefabs its pool loads (by their aliases, under Resources), as their files
/// would hold them: the cameras, the ground, the level's managers, the runner and its death fall, the
/// coins, barriers and rival runners, the combo popup, the lost cape, the record statue, the scenery
/// of the stadium and a few level scenes.
/// </summary>
public static class GameScenes
{
	static readonly string[] Pool = { "_persey/Player", "_persey/PlayerFall", "_other/Helmet", "_effects/Combo", "_obstacles/Coin",
		"_obstacles/Barrier", "_obstacles/Runner", "_obstacles/bonusCloak", "_obstacles/HighScoreStatue", "_obstacles/HighScoreStatueFall" };

	/// <summary>The aliases the pool preloads: the ones above, then those each area adds with AddToPool.</summary>
	static readonly List<string> Bind = new List<string>();

	public static void Register()
	{
		Bind.Clear();
		Bind.AddRange(Pool);
		// The project's physics settings: gravity, and the layers the player passes through.
		Physics.gravity = new Vector3(0f, -50f, 0f);
		int player = LayerMask.NameToLayer("_persey/Player"), casper = LayerMask.NameToLayer("Casper");
		Physics.IgnoreLayerCollision(casper, player);
		Physics.IgnoreLayerCollision(casper, casper);
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("DeadBarrier"), player);
		// What the code moves to Default when done with it (a felled roper, lifter or bull man, Hermes
		// out of reach, the cape while the hero falls) no longer meets him: the track and what he meets
		// lie on layers of their own.
		Physics.IgnoreLayerCollision(0, player);

		Prefab(Pool[0], Player);
		Prefab(Pool[1], PlayerFall);
		Prefab(Pool[2], Helmet);
		Prefab(Pool[3], Combo);
		Prefab(Pool[4], ObstacleScenes.Coin);
		Prefab(Pool[5], Barrier);
		Prefab(Pool[6], ObstacleScenes.Runner);
		Prefab(Pool[7], ObstacleScenes.Cloak);
		Prefab(Pool[8], () => Statue("HighScoreStatue", false));
		Prefab(Pool[9], () => Statue("HighScoreStatueFall", true));

		Scene("Survival/Coins", 30f, 0, 0f, typeof(Coin), 4f, 2.6f, typeof(Coin), 5.5f, 2.6f, typeof(Coin), 7f, 2.6f, typeof(Barrier), 14f, 2.5f,
			typeof(Coin), 13f, 6f, typeof(Coin), 14f, 6.5f, typeof(Coin), 15f, 6f, typeof(Coin), 22f, 2.6f, typeof(Coin), 23.5f, 2.6f);
		object[] runners = new object[36];
		for (int i = 0; i < 12; i++) { runners[3 * i] = typeof(Runner); runners[3 * i + 1] = 8f + 1.2f * i; runners[3 * i + 2] = 2.5f; }
		Scene("Survival/Runners", 30f, 0, 0f, runners);
		Scene("Survival/Hurdles", 30f, 30, 200f, typeof(Barrier), 5f, 2.5f, typeof(Barrier), 15f, 2.5f, typeof(Barrier), 25f, 2.5f);
		Scene("SurvivalSheepLine/Barriers", 24f, 0, 0f, typeof(Barrier), 6f, 2.5f, typeof(Coin), 12f, 2.6f, typeof(Barrier), 18f, 2.5f);
		foreach (string clip in new string[] { "Hero/Jump/jump", "Hero/Landing/landing", "Hero/Steps/Left/step", "Hero/Steps/Right/step", "Objects/Coin/Take/coin", "Applause/applause" })
			Engine.RegisterResource("Sounds/" + clip, new AudioClip());
		ObstacleScenes.Register();
		RiderScenes.Register();
		HermesScenes.Register();
		DeathScenes.Register();
		MissionScenes.Register();
		SceneryScenes.Register();
		MarketScenes.Register();
		Engine.RegisterScene(Loader.LoadManager.GAME_SCENE, BuildGame);
	}

	internal static void BuildGame()
	{
		GameObject camera = SceneKit.Node("Main Camera", null, 7f, 7.3f, -10f, "MainCamera");
		SceneKit.Add<Camera>(camera, "orthographicSize", 7f);
		SceneKit.Add<CameraControllerNew>(camera);
		// Whatever is left far behind the camera goes back to the pool.
		GameObject wiper = SceneKit.Node("Wiper", camera.transform, -30f, 0f, 10f);
		SceneKit.Add<BoxCollider>(wiper, "isTrigger", true, "size", new Vector3(1f, 40f, 40f));
		SceneKit.Add<PlayObjectWiper>(wiper);
		GameObject ui = SceneKit.Node("UICamera", null, 0f, 100f, -10f, "UI_Camera");
		SceneKit.Add<Camera>(ui, "orthographicSize", 5f);
		SceneKit.Add<UIComponentCamera>(ui);
		SceneKit.Add<BoxButtonListener>(ui);
		SceneKit.Add<InfoPanel>(SceneKit.Node("InfoPanel", ui.transform, 0f, 4f, 5f),
			"coinText", SceneKit.Font("Coins", ui.transform), "distanceText", SceneKit.Font("Distance", ui.transform));
		SceneKit.Add<Timer>(ui, "font", SceneKit.Font("Timer", ui.transform));
		SceneKit.Add<InGamePauseButton>(SceneKit.Sprite("PauseButton", ui.transform, 1f, 1f, -6f, 4f, 5f).gameObject);
		SceneKit.Add<InGamePauseMenu>(SceneKit.Sprite("PauseMenu", ui.transform, 6f, 6f, 0f, 0f, 6f).gameObject);
		SceneKit.Add<InGameResume>(SceneKit.Sprite("Resume", ui.transform, 2f, 1f, 0f, 0f, 5f).gameObject, "width", 2f, "offset_x", -1f);

		GameObject ground = SceneKit.Node("Ground", null, 0f, 0.5f, 0f, "Ground");
		SceneKit.Add<BoxCollider>(ground, "size", new Vector3(300f, 2f, 4f));
		ground.layer = LayerMask.NameToLayer("Ground");
		SceneKit.Add<Ground>(ground);

		MenuScenes.BuildPowerUps();
		GameObject game = SceneKit.Node("Game", null);
		SceneKit.Add<MainThread>(game);
		SceneKit.Add<LevelController>(game, "levelGenerator", SceneKit.Add<LevelGenerator>(game));
		SceneKit.Add<PlayerCreator>(game);
		SceneKit.Add<ObjectiveController>(game);
		SceneKit.Add<ComboManager>(game);
		SceneKit.Add<TimeCounter>(game);
		Transform dust = Engine.Prefab(() => SceneKit.Add<DustCloud>(SceneKit.Sprite("Dust", null, 1f, 1f).gameObject).gameObject).transform;
		SceneKit.Add<EffectManager>(game, "dustSplash", new Transform[] { dust }, "dustCloud", dust);
		SceneKit.Add<PlayerSpawner>(SceneKit.Node("PlayerSpawner", null, 2.9f, 3.4f));
		SceneKit.Add<StadionStart>(SceneKit.Node("StadionStart", null, -5f, 0f));
		SceneKit.Add<PlayObjectStorage>(SceneKit.Node("PlayObjectStorage", null), "m_bindArray", Bind.ToArray());
		// A coin left in the scene by its editor is cleaned away; a pawn puts a pooled coin in its place.
		SceneKit.Add<SceneCleaner>(game, "m_showWarnings", false);
		SceneKit.Add<Coin>(SceneKit.Node("Coin", null, 20f, 2.6f));
		SceneKit.Add<PlayObjectPawn>(SceneKit.Node("CoinPawn", null, 20f, 2.6f), "keyName", Pool[4]);

		GameObject sounds = SceneKit.Node("Sounds", null);
		SceneKit.Add<PlayerSourcesStorage>(sounds, "audioSourceReplic", Source(sounds), "audioSourceSay", Source(sounds),
			"audioSourceJump", Source(sounds), "audioSourceLand", Source(sounds), "audioSourceStepLeft", Source(sounds),
			"audioSourceStepRight", Source(sounds), "audioSourceCollision", Source(sounds), "audioSourceEffect", Source(sounds),
			"audioSourceLevitation", Source(sounds), "audioSourceCloak", Source(sounds));
		SceneKit.Add<ObjectsSourcesStorage>(sounds, "audioSourceCoin", Source(sounds), "audioSourceApplause", Source(sounds),
			"audioSourceStadium", Source(sounds), "audioSourceBullMan", Source(sounds), "audioSourceTimer", Source(sounds),
			"audioSourceSheepHermes", Source(sounds));

		ObstacleScenes.BuildGame(game);
		RiderScenes.BuildGame(game);
		HermesScenes.BuildGame(game);
		DeathScenes.BuildGame(game);
		MissionScenes.BuildGame(game);
		SceneryScenes.BuildGame(game);
		MarketScenes.BuildGame(game);
	}

	// ---- prefabs ----

	/// <summary>The runner: body, capsule and logic on the root; its look, head, dust and cloak below.</summary>
	static GameObject Player()
	{
		GameObject root = Pooled<Player>("Player", "Player", 1, Vector3.zero, true);
		SceneKit.Add<CapsuleCollider>(root, "center", new Vector3(0f, -0.15f, 0f));
		GameObject visual = SceneKit.Node("visual", root.transform);
		ModelSheme body = Model("body", visual, 2, Run(1), Run(2), Run(3), Run(4), Run(5), "jump", "jump1", "jump2", "jump3", "comboJump1", "comboJump2",
			"jumpIdle", "levitation", "levitationIdle", "levitationNoCloak", "damageRun");
		GameObject head = SceneKit.Node("head", visual.transform);
		SceneKit.Add<Cmp_PlayerVHead>(head, "m_player", root.GetComponent<Player>(),
			"m_eyes", Model("eyes", head, 0, "happy", "suspicious", "scary", "hysteric", "surprise", "damage"),
			"m_face", Model("face", head, 0, "happy", "suspicious", "scary", "hysteric", "jump", "damage"));
		SceneKit.Add<exSpriteAnimation>(SceneKit.Node("exCloak", visual.transform));
		SceneKit.Add<exSpriteAnimation>(SceneKit.Node("exCloakLevitation", visual.transform));
		SceneKit.Add<PlayerCollision>(root);
		SceneKit.Add<Cmp_PlayerControl>(root);
		SceneKit.Add<PlayerSounds>(root);
		SceneKit.Add<Cmp_RunMetersCounter>(root);
		SceneKit.Add<Cmp_CameraSticker>(root, "interpolation", AnimationCurve.Linear(0f, 0f, 1f, 1f), "followSpeed", 1f);
		SceneKit.Add<Cmp_PlayerVisual>(visual, "cmp_PlayerHead", head.GetComponent<Cmp_PlayerVHead>(), "cmp_HeadRotator", Model("headRotator", visual, 1));
		SceneKit.Add<Cmp_PlayerEffect>(visual, "pSysDust", SceneKit.Add<ParticleSystem>(SceneKit.Node("dust", visual.transform)), "m_modelBody", body);
		exSprite arrow = SceneKit.Sprite("arrow", root.transform, 1f, 0.3f);
		ObstacleScenes.PlayerParts(root);
		SceneKit.Add<Player>(root, "m_curveHelmet", AnimationCurve.Linear(0f, 0f, 1f, 1f), "playerArrow", SceneKit.Add<PlayerArrow>(arrow.gameObject, "sprite", arrow));
		return root;
	}

	/// <summary>The body that falls when the runner dies, moved along its fall clip's events.</summary>
	static GameObject PlayerFall()
	{
		GameObject root = Pooled<PlayerFall>("PlayerFall", "Player", 1, new Vector3(1f, 2f, 1f), false);
		root.rigidbody.isKinematic = true;
		root.tag = "PlayerFall"; // as Hermes' chase tells the fallen body from the runner
		// The fall's engine clip runs as long as the model's, so a second fall starts it from its beginning.
		AnimationClip fall = new AnimationClip();
		fall.name = "fallStart";
		fall.length = 1.5f;
		SceneKit.Add<Animation>(SceneKit.Node("boomFall", root.transform), "clip", fall);
		GameObject boom = SceneKit.Node("boom", root.transform);
		SceneKit.Add<ModelSheme>(SceneKit.Node("model", boom.transform), "clips", new ModelSheme.AnimClip[] {
			SceneKit.Clip("fallStart", 1.5f, false, "phaseOneEnd", 0.4f, "hitGround", 0.6f, "phaseTwoEnd", 1.2f), SceneKit.Clip("ups", 0.5f, false) });
		AnimationCurve zero = AnimationCurve.Linear(0f, 0f, 1f, 0f);
		SceneKit.Add<Cmp_PlayerFallAnimationPlayer>(root, "m_curveStabilization", zero, "m_curveVelocity", AnimationCurve.Linear(0f, 1f, 1f, 1f),
			"m_curveDrag", AnimationCurve.Linear(0f, 1f, 1f, 0f), "m_curveScaleX", zero, "m_curveScaleY", zero);
		SceneKit.Add<Cmp_PlayerFallCollision>(root);
		SceneKit.Add<Cmp_PlayerFallCameraSticker>(root);
		return root;
	}

	/// <summary>The combo popup: the number model with its digit mesh, the light, the break and the leaf.</summary>
	static GameObject Combo()
	{
		GameObject root = SceneKit.Node("Combo", null);
		GameObject main = SceneKit.Node("main", root.transform), digits = SceneKit.Drawn("digits", main.transform, SceneKit.Quad(0.5f, 1f));
		SceneKit.Add<FrameScaler>(digits);
		SceneKit.Add<ModelSheme>(main, "clips", new ModelSheme.AnimClip[] {
			SceneKit.Clip("number", 0.5f, false, "numberEnd", 0.4f), SceneKit.Clip("idle", 1f, true), SceneKit.Clip("coin", 1f, false, "end", 0.9f) },
			"namedObjects", new Transform[] { digits.transform, SceneKit.Node("leafHolder", main.transform).transform });
		SceneKit.Add<Cmp_ComboVisual>(root, "combo", SceneKit.Add<Combo>(root, "m_bufferSize", 1), "mdlMain", main.GetComponent<ModelSheme>(),
			"mdlLight", Model("light", root, 0, "roll"), "mdlNumBreak", Model("break", root, 0, "break"), "mdlLeaf", Model("leaf", root, 0, "showUp"));
		return root;
	}

	/// <summary>
	/// The helmet the runner loses when he dies: thrown with extra gravity, its spin held for a moment,
	/// kept awake, it raises dust where it lands.
	/// </summary>
	static GameObject Helmet()
	{
		GameObject root = Pooled<Helmet>("Helmet", "Helmet", 1, new Vector3(0.6f, 0.6f, 1f), true);
		SceneKit.Add<Cmp_CustomGravity>(root);
		SceneKit.Add<Cmp_SplashEffect>(root, "scale", 0.02f, "defaultOnGround", false);
		SceneKit.Add<WakeUp>(root);
		SceneKit.Add<Cmp_FreezWhileCreating>(SceneKit.Node("freeze", root.transform));
		SceneKit.Add<Cmp_SleepWhileCreating>(root);
		ObstacleScenes.HelmetParts(root);
		return root;
	}

	internal static GameObject Barrier()
	{
		GameObject root = Pooled<Barrier>("Barrier", "Barrier", 4, new Vector3(0.4f, 2f, 1f), true);
		SceneKit.Add<Barrier>(root, "bottom", SceneKit.Node("bottom", root.transform, 0f, -1f));
		SceneKit.Add<BarrierCollision>(root);
		SceneKit.Add<EffectOnCollision>(root, "effect", SceneKit.Add<ParticleSystem>(SceneKit.Node("hit", null)), "pCount", 5,
			"tag_exclude", new string[] { "Ground" }, "tag_only", new string[0]);
		SceneKit.Add<Cmp_BarrierVisual>(SceneKit.Node("visual", root.transform));
		return root;
	}

	/// <summary>
	/// The record statue: the standing one is a trigger the run passes; the falling one has a body
	/// that passes through the fallen runner and lands on the ground.
	/// </summary>
	static GameObject Statue(string name, bool falls)
	{
		GameObject root = Pooled<Statue>(name, "HighScoreStatue", 1, new Vector3(1f, 3f, 1f), true, falls ? "Casper" : "_obstacles/Statue");
		if (!falls)
		{
			UnityEngine.Object.DestroyImmediate(root.rigidbody);
			root.collider.isTrigger = true;
		}
		return SceneKit.Add<Statue>(root, "keyName", "_obstacles/" + name, "sounds", SceneKit.Add<Cmp_StatueSounds>(root)).gameObject;
	}

	// ---- helpers ----

	internal static void Prefab(string alias, Func<GameObject> build)
	{
		Engine.RegisterResource(alias, Engine.Prefab(build));
	}

	/// <summary>A prefab the pool preloads.</summary>
	internal static void AddToPool(string alias, Func<GameObject> build)
	{
		Prefab(alias, build);
		Bind.Add(alias);
	}

	/// <summary>
	/// A pooled object's root: its PlayObject (preloaded buffer times), a body (with or without
	/// gravity), a box collider of the given size (none when zero), a tag and a layer (Default when
	/// none). Lying in the level, it goes back to the pool once the camera has left it behind (the
	/// player and the helmet excepted).
	/// </summary>
	internal static GameObject Pooled<T>(string name, string tag, int buffer, Vector3 box, bool gravity, string layer = null) where T : PlayObject
	{
		GameObject go = SceneKit.Node(name, null, 0f, 0f, 0f, tag);
		if (layer != null) go.layer = LayerMask.NameToLayer(layer);
		SceneKit.Add<Rigidbody>(go, "useGravity", gravity);
		if (box != Vector3.zero) SceneKit.Add<BoxCollider>(go, "size", box);
		SceneKit.Add<T>(go, "m_bufferSize", buffer);
		if (tag != "Player" && tag != "Helmet") SceneKit.Add<Cmp_Deactivate>(go);
		return go;
	}

	/// <summary>
	/// A level scene: its length, the speed (hundredths of the speed coefficient) and distance from
	/// which it may come, and the objects laid out from its left edge (type, x, y triples).
	/// </summary>
	internal static void Scene(string path, float length, int fromSpeed, float fromDistance, params object[] items)
	{
		Scene(path, SceneInfo.SceneListType.DEFAULT, length, fromSpeed, fromDistance, items);
	}

	/// <summary>
	/// A level scene in one of the generator's lists; an item's type may come with fields of its
	/// component (an array: type, then name, value pairs; "scale" scales the object). A default scene
	/// weighs 2 (1 once a difficulty step turns a group on), a group's scene 4.
	/// </summary>
	internal static void Scene(string path, SceneInfo.SceneListType list, float length, int fromSpeed, float fromDistance, params object[] items)
	{
		Engine.RegisterResource("Scenes/" + path, Engine.Prefab(() =>
		{
			GameObject root = SceneKit.Node(path, null);
			SceneKit.Add<SceneInfo>(root, "size", new Vector2(length, 10f), "perseySpeed", fromSpeed, "createFromDistance", fromDistance, "listType", list,
				"priority", list == SceneInfo.SceneListType.DEFAULT ? 2 : 4);
			for (int i = 0; i < items.Length; i += 3)
			{
				object[] what = items[i] as object[] ?? new object[] { items[i] };
				GameObject go = SceneKit.Node(((Type)what[0]).Name, root.transform, (float)items[i + 1], (float)items[i + 2]);
				Component c = go.AddComponent((Type)what[0]);
				for (int k = 1; k < what.Length; k += 2)
					if ((string)what[k] == "scale") go.transform.localScale = (Vector3)what[k + 1]; else Engine.Set(c, (string)what[k], what[k + 1]);
			}
			return root;
		}));
	}

	/// <summary>A run clip: two steps a cycle.</summary>
	internal static ModelSheme.AnimClip Run(int i)
	{
		return SceneKit.Clip("run" + i, 0.6f, true, "stepL", 0.15f, "stepR", 0.45f);
	}

	/// <summary>A model with named child objects and clips (a name alone: a looped clip of one second).</summary>
	internal static ModelSheme Model(string name, GameObject parent, int namedObjects, params object[] clips)
	{
		GameObject go = SceneKit.Node(name, parent.transform);
		Transform[] named = new Transform[namedObjects];
		for (int i = 0; i < namedObjects; i++) named[i] = SceneKit.Node(name + i, go.transform).transform;
		ModelSheme.AnimClip[] all = new ModelSheme.AnimClip[clips.Length];
		for (int i = 0; i < clips.Length; i++) all[i] = clips[i] as ModelSheme.AnimClip ?? SceneKit.Clip((string)clips[i], 1f, true);
		return SceneKit.Add<ModelSheme>(go, "clips", all, "namedObjects", named);
	}

	/// <summary>A tagged piece of a background layer, showing an element of the stadium atlas.</summary>
	internal static exSprite Piece(string name, string tag, Transform parent, exAtlas atlas, string element, float x, float y)
	{
		exSprite s = SceneKit.Sprite(name, parent, atlas, element, x, y);
		s.gameObject.tag = tag;
		return s;
	}

	/// <summary>A unit sprite under a prop.</summary>
	internal static exSprite Part(GameObject parent, string name)
	{
		return SceneKit.Sprite(name, parent.transform, 1f, 1f);
	}

	/// <summary>An empty object marking a place under a prop.</summary>
	internal static Transform Mark(GameObject parent, string name, float x, float y)
	{
		return SceneKit.Node(name, parent.transform, x, y).transform;
	}

	/// <summary>A source texture of an atlas element, known by its name.</summary>
	internal static Texture Named(string name)
	{
		Texture2D t = new Texture2D(1, 1);
		t.name = name;
		return t;
	}

	internal static AudioSource Source(GameObject parent)
	{
		return SceneKit.Node("Source", parent.transform).AddComponent<AudioSource>();
	}
}
