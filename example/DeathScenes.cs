using UnityEngine;

/// <summary>
/// After death: the save-me offer (the button with its pulse, the skip button, the 3-2-1 countdown
/// and the market panel it opens), the revival (the devil sheep's sacrifice, the lightning, the smoke,
/// the jump back and the sled) and the result screen (its tooltip, replay, quit, share and side
/// buttons, the leaderboard, the music and sound toggles).
/// </summary>
public static class DeathScenes
{
	/// <summary>The elements of the result screen's button atlas.</summary>
	static readonly string[] BUTTONS = { "retry", "retry_pushed", "menu", "menu_pushed", "shared_sreen", "shared_sreen_pushed",
		"button_animation_1", "button_animation_2", "button_animation_3", "button_animation_4", "button_animation_5", "a0pixel",
		"music_gold", "music_gold_pushed", "sound_gold", "sound_gold_pushed" };

	public static void Register()
	{
		GameScenes.AddToPool("_minigame/SacrificeDevilSheep", DevilSheep);
		GameScenes.AddToPool("_persey/StartRevival", delegate
		{
			GameObject root = GameScenes.Pooled<PlayerRevivalAnimation>("StartRevival", "Untagged", 1, Vector3.zero, false);
			return SceneKit.Add<PlayerRevivalAnimation>(root, "perseyRevivalAnim", GameScenes.Model("jump", root, 0, SceneKit.Clip("jump", 1f, false))).gameObject;
		});
		GameScenes.AddToPool("revivalLightning", delegate
		{
			GameObject root = GameScenes.Pooled<RevivalLightningAnim>("revivalLightning", "Untagged", 1, Vector3.zero, false);
			return SceneKit.Add<RevivalLightningAnim>(root, "lightingTransform", GameScenes.Part(root, "bolt").transform).gameObject;
		});
		GameScenes.AddToPool("revivalSmoke", delegate
		{
			GameObject root = GameScenes.Pooled<RevivalSmokeAnim>("revivalSmoke", "Untagged", 1, Vector3.zero, false);
			return SceneKit.Add<RevivalSmokeAnim>(root, "smokeAnim", GameScenes.Model("smoke", root, 0, SceneKit.Clip("idle", 0.8f, false))).gameObject;
		});
		foreach (string clip in new string[] { "Hero/Resurrect/resurrect", "Hermes/Lightning/lightning", "Hermes/PerseyGetDamage/damage",
			"Hermes/SheepShow/show", "Hermes/SheepHide/hide", "Market/Buy/buy" })
			Engine.RegisterResource("Sounds/" + clip, new AudioClip());
	}

	/// <summary>
	/// The devil sheep that comes for the fallen runner: it idles while the offer stands, hits him
	/// with its arrow when the offer ends, or bursts when the revival is paid.
	/// </summary>
	static GameObject DevilSheep()
	{
		GameObject root = GameScenes.Pooled<SacrificeDevilSheepAnim>("SacrificeDevilSheep", "Untagged", 1, Vector3.zero, false);
		return SceneKit.Add<SacrificeDevilSheepAnim>(root, "devilSheepAnim", GameScenes.Model("devilSheep", root, 1,
			"idle", SceneKit.Clip("hit", 0.6f, false, "attack", 0.3f), SceneKit.Clip("aimIdle", 0.5f, false))).gameObject;
	}

	/// <summary>What the game scene holds of this area.</summary>
	public static void BuildGame(GameObject game)
	{
		SceneKit.Add<PlayerRevival>(game, "Sled", GameScenes.Part(SceneKit.Node("Sled", null, -100f, 0f), "sled").transform);
		SceneKit.Add<RevivalTimer321>(game);
		GameObject sounds = SceneKit.Node("DeathSounds", null);
		SceneKit.Add<UISourcesStorage>(sounds, "audioSourceClick", GameScenes.Source(sounds));

		Transform ui = GameObject.FindGameObjectWithTag("UI_Camera").transform;
		// The offer: the pulsing save-me button (its look a child, which hides itself), the skip button below.
		SceneKit.Add<SaveMeMenu>(SceneKit.Node("SaveMeMenu", ui));
		exSprite saveMe = SceneKit.Sprite("SaveMeButton", ui, 3f, 2f, 0f, 1f, 4f);
		exSprite look = SceneKit.Sprite("ResurrectButtonAnim", saveMe.transform, 3f, 2f);
		GameScenes.Part(look.gameObject, "coins");
		SceneKit.Add<SaveMeButton>(saveMe.gameObject, "resurrectButtonAnim", SceneKit.Add<ResurrectButtonAnim>(look.gameObject),
			"width", 3f, "height", 2f, "offset_x", -1.5f, "offset_y", -1f);
		SceneKit.Add<SkipButton>(SceneKit.Sprite("SkipButton", ui, 2f, 1f, 0f, -2.5f, 4f).gameObject, "width", 2f, "height", 1f, "offset_x", -1f);
		// The market panel and its "not enough coins" dialog, as the menu holds them.
		MenuScenes.BuildMarket();

		BuildResultScreen(ui);
	}

	/// <summary>
	/// The result screen: the tooltip the winged sheep carry (plate, three mission scrolls, head,
	/// text, the run's coins), the buttons at the right edge, the leaderboard, the avatars and the
	/// mission icons.
	/// </summary>
	static void BuildResultScreen(Transform ui)
	{
		exAtlas atlas = SceneKit.Atlas(BUTTONS);
		GameObject tooltip = SceneKit.Node("RSTooltip", ui, -1f, 0f, 3f);
		Transform t = tooltip.transform;
		SceneKit.Add<Interpolator>(tooltip, "Speed", 2f);
		GameObject sheeps = SceneKit.Node("sheeps", t, 0f, 3f);
		SceneKit.Add<SheepWingsTooltip>(GameScenes.Part(sheeps, "sheep").gameObject);
		GameObject head = SceneKit.Node("head", t, 0f, 2.5f);
		GameScenes.Part(head, "plate");
		SceneKit.Add<InGameToolTipHead>(head, "title", SceneKit.Font("title", head.transform));
		GameObject plate = SceneKit.Node("plate", t);
		SceneKit.Add<Interpolator>(plate, "Speed", 2f);
		inGameScroll[] scrolls = new inGameScroll[ObjectiveController.MAX_ACTIVE];
		for (int i = 0; i < scrolls.Length; i++)
		{
			GameObject scroll = GameScenes.Part(plate, "scroll" + i).gameObject;
			SceneKit.Add<Interpolator>(scroll, "Speed", 2f);
			scrolls[i] = SceneKit.Add<inGameScroll>(scroll, "missionText", SceneKit.Font("text", scroll.transform), "compleatedMark", GameScenes.Part(scroll, "done"));
			scroll.transform.localPosition = new Vector3(0f, 1f - i, 0f);
		}
		GameObject coins = SceneKit.Node("coinsResult", t, 0f, -2f);
		SceneKit.Add<Interpolator>(coins, "Speed", 2f);
		SceneKit.Add<RSCoinResult>(coins, "coinsText", SceneKit.Font("coins", coins.transform));
		SceneKit.Add<RSTooltip>(tooltip, "coinsResult", new RSCoinResult[] { coins.GetComponent<RSCoinResult>() }, "scrolls", scrolls,
			"top", GameScenes.Part(tooltip, "top"), "bottom", GameScenes.Part(tooltip, "bottom"), "middle", GameScenes.Part(tooltip, "middle"),
			"sheeps", sheeps.transform, "mainText", SceneKit.Font("mainText", t, 0f, -1f), "plate", plate.transform);

		// The buttons place themselves at the right edge as they wake.
		exSprite replay = Button("RSReplay", ui, atlas, "retry", 0f, 0f);
		exSprite shine = SceneKit.Sprite("shine", replay.transform, atlas, "button_animation_1");
		SceneKit.Add<ButtonAnimation>(shine.gameObject);
		SceneKit.Add<RSReplayButton>(replay.gameObject, "plate", replay.transform.GetChild(0).GetComponent<exSprite>());
		SceneKit.Add<RSQuitButton>(Button("RSQuit", ui, atlas, "menu", 0f, 0f).gameObject);
		exSprite share = Button("RSShare", ui, atlas, "shared_sreen", 0f, 0f);
		SceneKit.Add<RSShareButton>(share.gameObject, "plate", share.transform.GetChild(0).GetComponent<exSprite>());
		SceneKit.Add<RSSideButton>(SceneKit.Sprite("RSSideButton", ui, 1f, 3f, -6f, 0f, 3f).gameObject);
		GameObject avatars = SceneKit.Node("RSAvatars", ui, 3f, 0f, 3f);
		SceneKit.Add<RSAvatarsManager>(avatars, "avatars", new Transform[] { GameScenes.Part(avatars, "avatar").transform });
		SceneKit.Add<RSMissionIconManager>(SceneKit.Node("RSMissionIcons", ui, 0f, -3.5f, 3f), "icons", new RSIconController[0]);
		GameObject board = SceneKit.Node("GameOverLeaderboard", ui, 3f, 0f, 3f);
		GameScenes.Part(board, "board");
		SceneKit.Add<GameOverLeaderboard>(board);
		SceneKit.Add<InGameMusic>(Button("InGameMusic", ui, atlas, "music_gold", -5f, -4f).gameObject);
		SceneKit.Add<InGameSound>(Button("InGameSound", ui, atlas, "sound_gold", -3.8f, -4f).gameObject);
	}

	/// <summary>A round button of the result screen: its sprite, with a plate as its first child.</summary>
	static exSprite Button(string name, Transform parent, exAtlas atlas, string element, float x, float y)
	{
		exSprite s = SceneKit.Sprite(name, parent, atlas, element, x, y, 3f);
		GameScenes.Part(s.gameObject, "plate");
		SceneKit.Add<Interpolator>(s.gameObject, "Speed", 3f);
		return s;
	}

	// ---- the example's steps ----

	/// <summary>Gives the player coins as saved state, before the start reads it.</summary>
	public static void GiveCoins(string prefs, int coins)
	{
		PlayerPrefs.Reset(prefs);
		if (GameInfo.GetTotalCoin() < coins) GameInfo.SetTotalCoin(coins);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Plays as Host.Run does (jumping what comes close for jumpSeconds) until the save-me offer is up,
	/// or the level ends or the seconds pass; true if the offer came.
	/// </summary>
	public static bool RunToOffer(float jumpSeconds, float seconds)
	{
		float end = Time.time + jumpSeconds;
		for (float t = 0f; t < seconds && MainThread.GetInstance().IsLevelPlaying && !OfferUp; t += Engine.FrameTime)
			Host.Run(end - Time.time, Engine.FrameTime);
		bool offer = OfferUp && MainThread.GetInstance().IsLevelPlaying;
		if (offer) diedAt = GameInfo.GetInstance().Player.transform.position.x;
		if (offer)
			Print("death at " + (int)GameInfo.GetInstance().GetRun() + "M: save-me offer for " + PlayerRevival.Instance.GetResurrectCost()
				+ " coins (the player has " + GameInfo.GetTotalCoin() + "), the 3-2-1 countdown running");
		return offer;
	}

	/// <summary>Where the runner fell last.</summary>
	static float diedAt;

	/// <summary>The save-me button's look is out while the offer stands.</summary>
	internal static bool OfferUp
	{
		get { return ResurrectButtonAnim.GetInstance() != null && ResurrectButtonAnim.GetInstance().gameObject.active; }
	}

	/// <summary>
	/// A death while the offer stands: pays for the revival if the coins do, and follows the runner
	/// back into the run; true if he is back.
	/// </summary>
	public static bool Revive()
	{
		int coins = GameInfo.GetTotalCoin();
		if (coins < PlayerRevival.Instance.GetResurrectCost()) return false;
		Host.Tap(SaveMeButton.GetInstance());
		bool back = Host.RunUntil(() => GameInfo.GetInstance().Player is Player, 4f);
		Print("death at " + (int)GameInfo.GetInstance().GetRun() + "M, revived: coins " + coins + " -> " + GameInfo.GetTotalCoin() + "; back in the run: " + back);
		return back;
	}

	/// <summary>The first death: the offer is skipped and the result screen comes up.</summary>
	public static bool Skip()
	{
		Print("tap Skip");
		TapSkip();
		return ResultScreen();
	}

	/// <summary>Taps the skip button once it has slid up into place.</summary>
	public static void TapSkip()
	{
		Host.RunUntil(() => SkipButton.GetInstance().transform.localPosition.y > -2.6f, 1f);
		Host.Tap(SkipButton.GetInstance());
	}

	/// <summary>Waits for the level's end and the result screen, with the run's coins moved into place.</summary>
	static bool ResultScreen()
	{
		bool ended = Host.RunUntil(() => !MainThread.GetInstance().IsLevelPlaying, 5f);
		Host.RunUntil(() => RSManager.curState == ResultScreenState.ShowMissions, 5f);
		exSpriteFont coins = (exSpriteFont)Engine.Get(Object.FindObjectOfType(typeof(RSCoinResult)), "coinsText");
		Print("result screen: " + RSTooltip.Instance.GetComponentInChildren<InGameToolTipHead>().Text + ", coins of the run " + coins.text
			+ ", replay and quit shown: " + (RSReplayButton.GetInstance().renderer.enabled && RSQuitButton.GetInstance().renderer.enabled));
		return ended;
	}

	/// <summary>
	/// Replays: a new run in the same scene, whose death is revived by paying; the revived runner
	/// runs on till the next death, the countdown ends it, and quit goes back to the main menu.
	/// </summary>
	public static void ReplayRevived()
	{
		Host.RunUntil(() => RSManager.curState == ResultScreenState.ShowMissions, 5f);
		diedAt = GameInfo.GetInstance().Player.transform.position.x;
		Print("tap Replay");
		Host.Tap(RSReplayButton.GetInstance());
		Engine.Run(3);
		int left = System.Array.FindAll(Object.FindObjectsOfType(typeof(PlayObject)), o => ((PlayObject)o).transform.position.x > diedAt - 10f).Length;
		Print("new run in " + Application.loadedLevelName + ": " + (int)GameInfo.GetInstance().GetRun() + "M, playing: "
			+ MainThread.GetInstance().IsLevelPlaying + ", objects left where the old run ended: " + left);
		if (!RunToOffer(5f, 60f)) return;
		int coins = GameInfo.GetTotalCoin();
		Print("tap Save me");
		Host.Tap(SaveMeButton.GetInstance());
		Print("paid: coins " + coins + " -> " + GameInfo.GetTotalCoin());
		Host.RunUntil(() => GameInfo.GetInstance().Player is PlayerRevivalAnimation, 1f);
		Print("revival: lightning " + Object.FindObjectsOfType(typeof(RevivalLightningAnim)).Length + ", smoke " + Object.FindObjectsOfType(typeof(RevivalSmokeAnim)).Length
			+ ", the devil sheep burst: " + !SacrificeDevilSheepAnim.GetInstance().gameObject.active + ", the runner jumps back (" + GameInfo.GetInstance().Player.GetType().Name + ")");
		Host.RunUntil(() => GameInfo.GetInstance().Player is Player, 3f);
		Print("back in the run as " + GameInfo.GetInstance().Player.GetType().Name + " at " + (int)GameInfo.GetInstance().GetRun() + "M");
		if (RunToOffer(0f, 60f))
		{
			Print("let the countdown run out");
			ResultScreen();
		}
		Print("run ended: " + (int)GameInfo.GetInstance().GetRun() + "M; record " + LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0) + "M");
		Print("tap Quit");
		Host.Tap(RSQuitButton.GetInstance());
		Host.RunUntil(() => Application.loadedLevelName == Loader.LoadManager.MAIN_MENU_SCENE, 5f);
		Engine.Run(10);
		Print("scene: " + Application.loadedLevelName + ", record on the menu: " + LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0) + "M");
	}

	static void Print(string line)
	{
		System.Console.WriteLine("== " + line);
	}
}
