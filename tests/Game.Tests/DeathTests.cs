/*
 * Drives whole runs to the moment of death and checks what follows: the save-me offer and its
 * price, the revival sequence, the result screen's Replay and Quit, the statue dropped on a first
 * death, the saved distance record and the friends-score search. ToOffer and SkipToResults are the
 * shared steps. ToOffer boots with a coin balance set before the run begins. SkipToResults only
 * works once an offer is up, since it taps Skip and waits for the result screen's mission state.
 * Several tests end by requiring Engine.Errors to be empty, catching exceptions thrown during
 * frame updates.
 */
using UnityEngine;
using Xunit;

/// <summary>After a death, the save-me offer, the revival, the result screen and the record.</summary>
public class DeathTests
{
	/// <summary>Starts a run with the coins given as saved state and plays it, not jumping, till the offer is up.</summary>
	static void ToOffer(int coins)
	{
		Play.Boot(4);
		// The balance is set after Boot but before ToRun, so it is in place when the run starts.
		GameInfo.SetTotalCoin(coins);
		Play.ToRun();
		Assert.True(DeathScenes.RunToOffer(0f, 30f));
	}

	[Fact]
	public void TheOfferIsRefusedWhenShortPaidWithEnoughAndSkipEndsTheRun()
	{
		ToOffer(50);
		int price = PlayerRevival.Instance.GetResurrectCost();
		// With 50 coins and a first price of 200, the first tap below is short by 150, which the
		// dialog text spells out.
		Assert.Equal(200, price);
		Assert.True(ResurrectButtonAnim.GetInstance().gameObject.active);
		// Ten frames in, the revival countdown is already running.
		Engine.Run(10);
		Assert.True(RevivalTimer321.Instance.IsResurrect());

		Host.Tap(SaveMeButton.GetInstance());
		// A refused offer takes nothing: the balance stays at 50 and the market dialog shows the
		// shortfall.
		Assert.Equal(50, GameInfo.GetTotalCoin());
		Assert.True(MarketDialog.Instance.GetComponentInChildren<exSprite>().enabled);
		Assert.Equal("You need 150 more coins", ((exSpriteFont)Engine.Get(MarketDialog.Instance, "text")).text);

		GameInfo.SetTotalCoin(500);
		Host.Tap(SaveMeButton.GetInstance());
		// 500 − 200 = 300: the price is taken once and a runner is put back into a playing level.
		Assert.Equal(300, GameInfo.GetTotalCoin());
		Assert.True(Host.RunUntil(() => Play.Runner != null, 3f));
		Assert.True(MainThread.GetInstance().IsLevelPlaying);

		// The second offer costs more; skipping it ends the run before the countdown would.
		Assert.True(DeathScenes.RunToOffer(0f, 30f));
		Assert.True(PlayerRevival.Instance.GetResurrectCost() > price);
		// The listener is attached just before Skip, so the death event it waits for comes from
		// this skip.
		Play.Listener heard = new Play.Listener();
		MainThread.GetInstance().AddListener(heard);
		float skipped = Time.time;
		DeathScenes.TapSkip();
		Assert.True(Host.RunUntil(() => heard.Heard.Contains("PlayerDeath"), 2f));
		Assert.True(Time.time - skipped < PlayerRevival.Instance.ResurrectTime);
		Assert.True(Host.RunUntil(() => !MainThread.GetInstance().IsLevelPlaying, 5f));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheRevivalStrikesTheSheepAndPutsTheRunnerBackIntoTheRun()
	{
		ToOffer(1000);
		SacrificeDevilSheepAnim sheep = SacrificeDevilSheepAnim.GetInstance();
		// The sheep is up with the offer, and the fallen player's position is the reference for
		// where the revived runner reappears.
		Assert.True(sheep.gameObject.active);
		Vector3 fallen = GameInfo.GetInstance().Player.transform.position;

		Host.Tap(SaveMeButton.GetInstance());
		Assert.False(sheep.gameObject.active);
		// Lightning must appear within 0.1 s of the tap, then the player becomes a
		// PlayerRevivalAnimation with smoke, and only after that does a runner exist again.
		Assert.True(Host.RunUntil(() => Play.All<RevivalLightningAnim>().Count > 0, 0.1f));
		Assert.True(Host.RunUntil(() => GameInfo.GetInstance().Player is PlayerRevivalAnimation, 1f));
		Assert.True(Play.All<RevivalSmokeAnim>().Count > 0);
		Assert.True(Host.RunUntil(() => Play.Runner != null, 3f));
		// The runner is revived within half a unit of where the player fell, and the revival is
		// counted once.
		Assert.InRange(Play.Runner.transform.position.x, fallen.x - 0.5f, fallen.x + 0.5f);
		Assert.Equal(1, PlayerRevival.Instance.ResurrectCount);

		float x = Play.Runner.transform.position.x;
		Engine.Run(60);
		// Sixty frames later it has moved more than 5 units on, so the run has resumed rather than
		// stalling.
		Assert.True(Play.Runner.transform.position.x > x + 5f);
		Assert.True(MainThread.GetInstance().IsLevelPlaying);
		Assert.Empty(Engine.Errors);
	}

	/// <summary>Skips the offer and waits for the result screen, its buttons in place.</summary>
	static void SkipToResults()
	{
		DeathScenes.TapSkip();
		// ShowMissions is the state in which the result screen's buttons are up; by then the level
		// has stopped playing.
		Assert.True(Host.RunUntil(() => RSManager.curState == ResultScreenState.ShowMissions, 8f));
		Assert.False(MainThread.GetInstance().IsLevelPlaying);
	}

	[Fact]
	public void ReplayStartsANewRunOnAClearedLevelAndQuitGoesToTheMenu()
	{
		Play.IntoRun(4);
		Assert.True(DeathScenes.RunToOffer(8f, 60f));
		// The x at death bounds a later check: after Replay, no play object may remain beyond 10
		// units short of it.
		float died = GameInfo.GetInstance().Player.transform.position.x;
		SkipToResults();
		Assert.True(RSReplayButton.GetInstance().renderer.enabled && RSQuitButton.GetInstance().renderer.enabled);
		// Share stays hidden while Replay and Quit are shown.
		Assert.False(RSShareButton.GetInstance().renderer.enabled);

		Host.Tap(RSReplayButton.GetInstance());
		Engine.Run(3);
		// Three frames after Replay, the result screen is hidden and the game scene plays from its
		// start, with the runner between x 0 and 5 and no faller or far object left from the old
		// run.
		Assert.Equal(ResultScreenState.Hide, RSManager.curState);
		Assert.True(MainThread.GetInstance().IsLevelPlaying);
		Assert.Equal(Loader.LoadManager.GAME_SCENE, Application.loadedLevelName);
		Assert.InRange(Play.Runner.transform.position.x, 0f, 5f);
		Assert.Empty(Play.All<PlayerFall>());
		Assert.Empty(Play.All<PlayObject>().FindAll(o => o.transform.position.x > died - 10f));

		Assert.True(DeathScenes.RunToOffer(0f, 30f));
		SkipToResults();
		Host.Tap(RSQuitButton.GetInstance());
		// Quit loads the main menu within 5 s; the ten frames after it let the menu manager come
		// up.
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == Loader.LoadManager.MAIN_MENU_SCENE, 5f));
		Engine.Run(10);
		Assert.NotNull(MenuScreenManager.GetInstance());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheFallingStatueRestingOnAFelledRoperStillEndsTheRun()
	{
		Play.IntoRun(4);
		Assert.True(DeathScenes.RunToOffer(0f, 30f));
		DeathScenes.TapSkip();
		// A first run's death drops the statue; a felled roper lies under it, and it comes to rest on the roper.
		Assert.True(Host.RunUntil(() => Play.All<Statue>().Count > 0, 3f));
		Statue statue = Play.All<Statue>()[0];
		// A roper is created, killed and then moved to the statue's x, so it lies under the
		// falling statue.
		Roper roper = (Roper)PlayObjectStorage.GetInstance().CreatePlayObjectByName("_other/Roper", Vector3.zero, Quaternion.identity);
		roper.Die();
		roper.transform.position = new Vector3(statue.transform.position.x, 2.76f, 0f);
		Assert.True(Host.RunUntil(() => RSManager.curState == ResultScreenState.ShowMissions, 8f));
		// At the result screen the statue rests above the top of the roper's collider rather than
		// sinking through it.
		Assert.True(statue.transform.position.y > roper.collider.bounds.max.y);
	}

	[Fact]
	public void TheRecordIsSavedAndShownAndAShorterRunLeavesIt()
	{
		Play.IntoRun(3);
		Assert.True(DeathScenes.RunToOffer(8f, 60f));
		// The distance at the offer, as an int, is what the survival level 0 progress slot must
		// hold once results show.
		int record = (int)GameInfo.GetInstance().GetRun();
		SkipToResults();
		Assert.Equal(record, LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0));

		Host.Tap(RSReplayButton.GetInstance());
		Assert.True(DeathScenes.RunToOffer(0f, 30f));
		// The replayed run stops sooner, so its shorter distance must leave the stored record
		// unchanged.
		Assert.True(GameInfo.GetInstance().GetRun() < record);
		SkipToResults();
		Assert.Equal(record, LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0));

		Host.Tap(RSQuitButton.GetInstance());
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == Loader.LoadManager.MAIN_MENU_SCENE, 5f));
		Engine.Run(10);
		// The menu's banner bakes the record's digits and its "M" into the border.
		Mesh baked = ((SkinnedMeshRenderer)Object.FindObjectOfType(typeof(SkinnedMeshRenderer))).sharedMesh;
		// For example, a record of 123 gives 4 + 4 × (3 + 1) = 20 vertices.
		Assert.Equal(4 + 4 * (record.ToString().Length + 1), baked.vertexCount);
	}

	[Fact]
	public void TheLowestFriendsScoreAboveADistanceIsFoundAndNoneAboveTheTopScore()
	{
		Play.IntoRun(1);
		// The scores are sorted from high to low: 300, 200, 100.
		HighscoreInfo[] scores = System.Array.ConvertAll(new[] { 300, 200, 100 }, s => new HighscoreInfo { Score = s });
		int above = -2;
		// The search runs on a background thread joined with a 5 s limit, so a search that never
		// ends fails the test instead of hanging it; the background flag lets the process exit
		// anyway, and the starting -2 shows whether a result was written.
		System.Threading.Thread search = new System.Threading.Thread(() => above = HighscoreManager.Instance.IndexBinarySearch(scores, 300));
		search.IsBackground = true;
		search.Start();
		Assert.True(search.Join(5000));
		// -1 means no score lies above the top one, 300.
		Assert.Equal(-1, above);
		// For 150, the lowest score above it is 200, at index 1.
		Assert.Equal(1, HighscoreManager.Instance.IndexBinarySearch(scores, 150));
	}
}
