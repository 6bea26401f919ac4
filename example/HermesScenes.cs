using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Hermes: the chase in the run (the pooled Hermes with his survival control, look, sounds and coin
/// trail) and the tap battle (the pooled battle with its control, camera, text, background, life
/// bars, reward and levels; the devil sheep and their burst), the record avatar of the game scene
/// and the developers' "BattleGermes" scene.
/// </summary>
public static class HermesScenes
{
	public static void Register()
	{
		GameScenes.AddToPool("_minigame/Germes", Germes);
		// The project's layers: the bull rider flies over Hermes and a kicked sheep bag falls past him
		// (neither's contacts know the other).
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("_other/Germes"), LayerMask.NameToLayer("_persey/PlayerBullRider"));
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("_other/Germes"), LayerMask.NameToLayer("_obstacles/Sheep"));
		GameScenes.AddToPool("_minigame/BattleGermes", Battle);
		GameScenes.AddToPool("_minigame/DevilSheep", DevilSheep);
		GameScenes.AddToPool("_minigame/DevilSheepBoom", () =>
		{
			GameObject root = Root<DevilSheepBoom>("DevilSheepBoom", 2);
			return SceneKit.Add<DevilSheepBoom>(root, "boomAnim", GameScenes.Model("boom", root, 0, SceneKit.Clip("boom", 0.4f, false))).gameObject;
		});
		// The developers' Hermes test: the game scene, opened by the loader as Play opens it, so that its
		// pool holds Hermes and his battle; the battle comes by the game's rules.
		Engine.RegisterScene("BattleGermes", delegate
		{
			MainMenuStats.SceneToLoad = LoadingScene.Game;
			SceneKit.Add<Loader.LoadManager>(SceneKit.Node("LoadManager", null));
		});
		// The reward label the battle writes its trophy on.
		Engine.RegisterResource("_bmpText/bmpText", Engine.Prefab(() =>
		{
			exSpriteFont font = SceneKit.Font("bmpText", null);
			SceneKit.Add<Interpolator>(font.gameObject);
			return font.gameObject;
		}).GetComponent<exSpriteFont>());
	}

	/// <summary>What the game scene holds of this area: the record avatar and Hermes' sound sources.</summary>
	public static void BuildGame(GameObject game)
	{
		exSprite avatar = SceneKit.Sprite("Avatar", null, 1f, 1f, 0f, 4f, 1f);
		SceneKit.Add<Interpolator>(avatar.gameObject);
		SceneKit.Add<HighscoreManager>(game, "avatar", SceneKit.Add<Avatar>(avatar.gameObject));
		GameObject sounds = SceneKit.Node("HermesSounds", null);
		SceneKit.Add<HermesSourcesStorage>(sounds, "hermes", GameScenes.Source(sounds), "hero", GameScenes.Source(sounds),
			"sheepShow", GameScenes.Source(sounds), "sheepHide", GameScenes.Source(sounds), "lightning", GameScenes.Source(sounds),
			"lightning_2", GameScenes.Source(sounds));
	}

	/// <summary>
	/// The example's meeting with Hermes: runs (jumping what comes close) till he is caught, printing
	/// his states; then taps each devil sheep of the battle and prints how it went and the reward.
	/// </summary>
	public static void Meet()
	{
		System.Console.WriteLine("== Hermes: run till he shows up and is caught");
		GermesState seen = Cmp_GermesControl.State;
		Cmp_BattleGermesGame battle = Cmp_BattleGermesGame.Instance;
		for (float t = 0f; t < 60f && battle.curState == Cmp_BattleGermesGame.BattleEvent.NONE && MainThread.GetInstance().IsLevelPlaying; t += Engine.FrameTime)
		{
			Host.Run(1000f, Engine.FrameTime);
			if (Cmp_GermesControl.State != seen)
				System.Console.WriteLine("== Hermes " + (seen = Cmp_GermesControl.State) + " at " + (int)GameInfo.GetInstance().GetRun() + "M");
		}
		if (battle.curState == Cmp_BattleGermesGame.BattleEvent.NONE) return;
		int coins = GameInfo.GetInstance().GetCoin(), level = FM2_PowerUpBase.GetPowerUp<FM2_Hermes>().CurrentUpgradeIndex;
		System.Console.WriteLine("== battle: " + battle.curState + "; tap each devil sheep");
		int taps = Fight(battle, true);
		Dictionary<string, object> info = Cmp_BattleGermesGame.StatBattleInfo[Cmp_BattleGermesGame.StatBattleInfo.Count - 1];
		System.Console.WriteLine("== battle over: " + ((bool)info["winner"] ? "Perseus won" : "Hermes won") + " in " + Cmp_BattleGermesGame.StatMaxSheeps
			+ " rounds, " + taps + " taps (" + info["staps"] + " on a sheep), hero " + battle.PerseyHealthCurrent + "/" + battle.PerseyHealthMax
			+ ", Hermes " + battle.GermesHealthCurrent + "/" + battle.GermesHealthMax + "; coins +" + (GameInfo.GetInstance().GetCoin() - coins));
		// The reward label comes in, holds and is picked up (some 6 s); the run goes on meanwhile.
		Host.Run(1000f, 7f);
		object type, trophy;
		info.TryGetValue(Cmp_BattleGermesGame.BATTLE_INFO_PARAM_TROFY_TYPE, out type);
		info.TryGetValue(Cmp_BattleGermesGame.BATTLE_INFO_PARAM_TROFY_NAME, out trophy);
		System.Console.WriteLine("== reward: " + (type ?? "none") + " " + trophy + "; Hermes attack level " + level + " -> "
			+ FM2_PowerUpBase.GetPowerUp<FM2_Hermes>().CurrentUpgradeIndex + "; runner back: " + (GameInfo.GetInstance().Player is Player)
			+ ", Hermes " + Cmp_GermesControl.State);
	}

	/// <summary>Plays the battle to its end, tapping each sheep once it is the target (or never); the taps made.</summary>
	public static int Fight(Cmp_BattleGermesGame battle, bool tap)
	{
		int taps = 0;
		Host.RunUntil(delegate
		{
			List<DevilSheep> sheep = new List<DevilSheep>();
			foreach (DevilSheep s in UnityEngine.Object.FindObjectsOfType(typeof(DevilSheep))) sheep.Add(s);
			if (tap && sheep.Count == 1 && battle.curState >= Cmp_BattleGermesGame.BattleEvent.Start && battle.curState < Cmp_BattleGermesGame.BattleEvent.Lose)
			{
				Host.Tap(Camera.mainCamera.WorldToScreenPoint(sheep[0].transform.position));
				taps++;
			}
			return battle.curState == Cmp_BattleGermesGame.BattleEvent.NONE;
		}, 60f);
		return taps;
	}

	// ---- prefabs ----

	/// <summary>
	/// Hermes: his collider, the control set with the survival control it copies, his look (body with
	/// the coin point, the puff of the flyout), his run sounds and the coin trail he drops.
	/// </summary>
	static GameObject Germes()
	{
		GameObject root = Root<Germes>("Germes", 1);
		root.tag = "Germes";
		SceneKit.Add<BoxCollider>(root, "size", new Vector3(1.5f, 1.5f, 1f));
		GameObject visual = SceneKit.Node("visual", root.transform);
		ModelSheme puk = Engine.Prefab(() => SceneKit.Add<ModelSheme>(SceneKit.Node("puk", null), "clips", new ModelSheme.AnimClip[] { SceneKit.Clip("puk", 0.5f, false) }).gameObject).GetComponent<ModelSheme>();
		SceneKit.Add<Cmp_GermesVisual>(visual, "m_germesBody", GameScenes.Model("body", visual, 1, "fly", "runAway", "flyoutStart", "beaten"), "m_puk", puk);
		SceneKit.Add<Cmp_HermesRunSounds>(root);
		SceneKit.Add<Cmp_CoinEmitter>(root, "emitDistance", 2f);
		// Shows up 50-60 m on; teases once from 15 m, the second time he can be caught; 80-120 m after a battle.
		Cmp_GermesControl survival = Engine.Prefab(() => SceneKit.Add<Cmp_GermesControl>(SceneKit.Node("GermesSurvival", null), "isEnable", true,
			"flyHeight", 2f, "startDistance", 80, "showUpIntervalMin", 50f, "showUpIntervalMax", 60f, "showUpAfterBattleMin", 80f,
			"showUpAfterBattleMax", 120f, "speedCoefTeaser", 0.5f, "speedCoefCatch", 0.6f, "teaserNumber", 2, "teaserFlyAwayMaxDistance", 15f,
			"sheepFactor", 1f, "bullFactor", 1f, "sheppHitFactor", 1f, "coinStartDistance", 3f, "speedFlyAway", 10f, "speedAway", 10f).gameObject).GetComponent<Cmp_GermesControl>();
		SceneKit.Add<Cmp_GermesControlSet>(root, "germesSurvival", survival, "germesLevel", new Cmp_GermesControl[] { survival });
		return root;
	}

	/// <summary>
	/// The tap battle: the game and its parts on the root (its text models, reward, background and
	/// life bars), the flight control, the camera, the look of the pair with the hero's cape, and one
	/// level of three sheep spots, each with its path.
	/// </summary>
	static GameObject Battle()
	{
		GameObject root = Root<BattleGermes>("BattleGermes", 1);
		// The game first: its parts find it made when they are.
		SceneKit.Add<Cmp_BattleGermesGame>(root);
		Transform t = root.transform;
		SceneKit.Add<Cmp_BattleAnimText>(root, "fight123", GameScenes.Model("fight123", root, 0, Once("1"), Once("2"), Once("3"), Once("fight")),
			"tap", GameScenes.Model("tap", root, 0, Once("Tap"), "Loop"), "winLose", GameScenes.Model("winLose", root, 0, Once("Win"), Once("Lose")));
		AnimationCurve line = AnimationCurve.Linear(0f, 0f, 1f, 1f), hold = AnimationCurve.Linear(0f, 1f, 1f, 1f);
		SceneKit.Add<Cmp_BattleBonus>(root, "chanceNONE", 1f, "chanceBonus", 2f, "chancePowerUp", 2f, "chanceHelmet", 1f, "chanceCloak", 1f,
			"winBonusTextPrefab", Engine.Prefab(() => SceneKit.Font("winBonus", null).gameObject), "powerUps", Array.ConvertAll(MenuScenes.PowerUps, powerUp => Engine.Prefab(() => PowerUpIcon(powerUp)).GetComponent<FM2_Icon>()),
			"crvShowUp", line, "crvCycle", hold);
		SceneKit.Add<Cmp_BattleBackground>(root, "lightning", SceneKit.Add<ParticleSystem>(SceneKit.Node("lightning", t)));
		SceneKit.Add<Cmp_BattleLifeBar>(root, "perseyTeeth", Teeth(t, "persey", -3f), "germesTeeth", Teeth(t, "germes", 3f));

		GameObject control = SceneKit.Node("control", t);
		SceneKit.Add<Cmp_RunMetersCounter>(control);
		SceneKit.Add<Cmp_BattleControl>(control, "maxFlyHeight", 8f, "flySpeedMax", 6f, "flySpeedMin", 2f);
		Cmp_BattleCameraSticker sticker = SceneKit.Add<Cmp_BattleCameraSticker>(SceneKit.Node("camera", t), "interpolation", line,
			"offset", new Vector3(4f, 2f, 0f), "followSpeed", 1f, "zoomSpeed", 1f);

		GameObject visual = SceneKit.Node("visual", t);
		Transform hero = SceneKit.Node("hero", visual.transform, -1f).transform;
		SceneKit.Add<Cmp_BattleCloack>(SceneKit.Sprite("cloak", visual.transform, 1f, 1f).gameObject, "anchor", hero, "xOffset", 0.5f, "springForce", 0.2f, "dumpForce", 5f);
		SceneKit.Add<Cmp_BattleGermesVisual>(visual, "battleModel", GameScenes.Model("pair", visual, 0, "idle", Once("hit"), Once("dmg"), Once("sequenceHit"), Once("sequenceKick")),
			"germesBody", SceneKit.Node("germes", visual.transform, 1f).transform, "targetPoint", hero,
			"coinsEffect", SceneKit.Add<ParticleSystem>(SceneKit.Node("coins", visual.transform)));

		// The level's sheep spots (viewport points) and the paths they wander.
		Vector2[] spots = { new Vector2(0.8f, 0.8f), new Vector2(0.65f, 0.5f), new Vector2(0.8f, 0.2f) };
		Type levelType = typeof(Cmp_BattleGermesGame).GetNestedType("BattleLevel", BindingFlags.NonPublic);
		Type sheepType = typeof(Cmp_BattleGermesGame).GetNestedType("SheepParameters", BindingFlags.NonPublic);
		Array sheeps = Array.CreateInstance(sheepType, spots.Length);
		for (int i = 0; i < spots.Length; i++)
		{
			object sheep = Activator.CreateInstance(sheepType);
			Engine.Set(sheep, "startPosition", spots[i]);
			Engine.Set(sheep, "pathGuides", new PathGuideBase[] { SceneKit.Add<PathGuideBase>(SceneKit.Node("path" + i, t),
				"points", new Vector3[] { new Vector3(0f, 0.5f, 0f), new Vector3(-0.5f, 0f, 0f) }, "speed", 1f) });
			sheeps.SetValue(sheep, i);
		}
		object level = Activator.CreateInstance(levelType);
		Engine.Set(level, "sheeps", sheeps);
		Array levels = Array.CreateInstance(levelType, 1);
		levels.SetValue(level, 0);

		SceneKit.Add<Cmp_BattleGermesGame>(root, "m_battle_visual", visual.GetComponent<Cmp_BattleGermesVisual>(), "m_lifeBar", root.GetComponent<Cmp_BattleLifeBar>(),
			"m_battle_control", control.GetComponent<Cmp_BattleControl>(), "startGameDelay", 2f, "regionMaxChangeInterval", 0.5f,
			"firstTapInterval", 3f, "maxTapInterval", 2f, "minTapInterval", 1f, "tapDivider", 1f, "globalMinTapInterval", 0.6f,
			"maxCointPerTap", 10, "cointFactor", 2, "germesHitPowerAddition", 0f, "finalHitSeqWin", 3, "finalHitSeqLose", 2,
			"cameraStriker", sticker, "battleLevels", levels, "TapDelay", 0.25f);
		return root;
	}

	/// <summary>A devil sheep: its model (idle, aim, the shot whose "attack" hits the hero; its arrow the first named object).</summary>
	static GameObject DevilSheep()
	{
		GameObject root = Root<DevilSheep>("DevilSheep", 4);
		SceneKit.Add<Interpolator>(root);
		ModelSheme model = GameScenes.Model("model", root, 0, "idle", Once("aimIdle"), SceneKit.Clip("hit", 0.5f, false, "attack", 0.25f));
		SceneKit.Sprite("arrow", model.transform, 1f, 0.2f);
		Engine.Set(model, "namedObjects", new Transform[] { model.transform.FindChild("arrow") });
		return SceneKit.Add<DevilSheep>(root, "devilSheepAnim", model).gameObject;
	}

	/// <summary>The icon of a power-up of the market that a won battle can give.</summary>
	static GameObject PowerUpIcon(Type powerUp)
	{
		GameObject icon = SceneKit.Drawn(powerUp.Name + "Icon", null, SceneKit.Quad(1f, 1f));
		Engine.Set(icon.AddComponent(powerUp), "upgradePrices", MenuScenes.Prices);
		return SceneKit.Add<FM2_Icon>(icon).gameObject;
	}

	static GameObject Root<T>(string name, int buffer) where T : PlayObject
	{
		GameObject root = SceneKit.Node(name, null);
		SceneKit.Add<T>(root, "m_bufferSize", buffer);
		return root;
	}

	static ModelSheme.AnimClip Once(string name)
	{
		return SceneKit.Clip(name, 0.3f, false);
	}

	static GameObject[] Teeth(Transform parent, string name, float x)
	{
		GameObject[] teeth = new GameObject[3];
		for (int i = 0; i < teeth.Length; i++) teeth[i] = SceneKit.Sprite(name + i, parent, 0.3f, 0.3f, x + 0.4f * i, 5f).gameObject;
		return teeth;
	}
}
