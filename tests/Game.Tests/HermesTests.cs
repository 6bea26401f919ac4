/*
 * Plays survival runs until Hermes appears and is caught, then checks his teasing states, the
 * battle that follows, its rewards, and its text, background and camera. Heard collects the
 * control's state events except Distance, and Blows counts aimed and landed blows. IntoBattle
 * starts a run, attaches a listener before any state changes and plays until the battle leaves
 * NONE. Part<T> reads a named field through Engine.Get. SetShowUpMultiplier keeps its value beyond
 * a single test, so the test that changes it restores 1 in a finally block.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Hermes in the survival run, played the way the example plays it.</summary>
public class HermesTests
{
	/// <summary>Records Hermes' states as his control tells them.</summary>
	class Heard : IGermesListener
	{
		public readonly List<GermesState> States = new List<GermesState>();
		/// <summary>
		/// Distance events are skipped so that the list holds only state changes, in the order they
		/// were reported.
		/// </summary>
		public void GermesEvent(GermesState germesState, object obj) { if (germesState != GermesState.Distance) States.Add(germesState); }
	}

	class Blows : IBattleGermesListener
	{
		/// <summary>
		/// Counts DamageStart and Damage events separately; the helmet test relies on the gap
		/// between the two.
		/// </summary>
		public int Aimed, Hit;
		public void BattleGermesEvent(Cmp_BattleGermesGame.BattleEvent battleEvent, object data)
		{
			if (battleEvent == Cmp_BattleGermesGame.BattleEvent.DamageStart) Aimed++;
			if (battleEvent == Cmp_BattleGermesGame.BattleEvent.Damage) Hit++;
		}
	}

	/// <summary>Starts a run and plays it, jumping, till Hermes is caught and the battle begins.</summary>
	static Cmp_BattleGermesGame IntoBattle(Heard heard = null)
	{
		Play.IntoRun(4);
		// The listener is added right after the run starts and before Hermes' first state, so no
		// early state is missed.
		if (heard != null) Cmp_GermesControl.AddListener(heard);
		Cmp_BattleGermesGame battle = Cmp_BattleGermesGame.Instance;
		Assert.True(Play.Until(() => battle.curState != Cmp_BattleGermesGame.BattleEvent.NONE, 40f));
		return battle;
	}

	static T Part<T>(object owner, string field) { return (T)Engine.Get(owner, field); }

	[Fact]
	public void TheChoosersHermesOpensTheGameWithHermesAndHisBattle()
	{
		MenuButtonTests.Boot();
		Application.LoadLevel(MenuScenes.DEV_MENU);
		Engine.Run(2);
		// The centre click in the developers' menu starts the game with Hermes enabled but hidden,
		// and with no battle yet.
		Engine.ClickGUI(Screen.width / 2, Screen.height / 2);
		Assert.True(Host.RunUntil(() => MainThread.GetInstance() != null && MainThread.GetInstance().IsLevelPlaying, 3f));
		Assert.Equal(Loader.LoadManager.GAME_SCENE, Application.loadedLevelName);
		Assert.Equal(Cmp_BattleGermesGame.BattleEvent.NONE, Cmp_BattleGermesGame.Instance.curState);
		Assert.True(Germes.GermesController.IsEnabled());
		Assert.Equal(GermesState.Hidden, Cmp_GermesControl.State);
	}

	[Fact]
	public void HermesTeasesThenIsCaughtAndTheBattleStarts()
	{
		Play.IntoRun(2);
		Heard heard = new Heard();
		Cmp_GermesControl.AddListener(heard);
		Assert.True(Play.Until(() => Cmp_GermesControl.State == GermesState.TeaseIn, 20f));
		Germes germes = Play.All<Germes>()[0];
		// He teases from more than 15 units ahead of the runner and keeps moving forward.
		Assert.True(germes.transform.position.x > Play.Runner.transform.position.x + 15f);
		float x = germes.transform.position.x;
		Engine.Run(10);
		Assert.True(germes.transform.position.x > x);

		Cmp_BattleGermesGame battle = Cmp_BattleGermesGame.Instance;
		Assert.True(Play.Until(() => battle.curState != Cmp_BattleGermesGame.BattleEvent.NONE, 30f));
		// Each show-up first hides what is left of the last one.
		Assert.Equal(new[] { GermesState.TeaseIn, GermesState.TeaseAway, GermesState.CatchFly }, heard.States.FindAll(s => s != GermesState.Hidden));
		Assert.Contains(GermesState.Hidden, heard.States);
		// Once he is caught, the player becomes a BattleGermes, the runner and Hermes objects are
		// gone, and the highscore is paused.
		Assert.IsType<BattleGermes>(GameInfo.GetInstance().Player);
		Assert.Empty(Play.All<Player>());
		Assert.Empty(Play.All<Germes>());
		Assert.True(HighscoreManager.Instance.Pause);
		// The scenery hears the catch's countdown: Zeus shows up angry 11 m before it.
		Assert.True(Zeus.Instance.Showed);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ASheepBagKickedOnOverHermesFallsPastHim()
	{
		Play.IntoRun(2);
		Assert.True(Play.Until(() => Cmp_GermesControl.State == GermesState.CatchFly, 30f));
		Collider germes = Play.All<Germes>()[0].collider;
		// A bag just over him, kicked on as a sheep rider's bounce kicks it: at the run's speed, and down.
		Vector3 over = new Vector3(germes.bounds.center.x, germes.bounds.max.y + 0.6f, 0f);
		SheepBag bag = (SheepBag)PlayObjectStorage.GetInstance().CreatePlayObjectByName("_other/SheepBag", over, Quaternion.identity, null, true);
		// The bag moves forward at the run's speed and 7 units per second downward.
		bag.rigidbody.velocity = new Vector3(PlayerVelocityInfo.Instance.GetVelocity(), -7f, 0f);
		Engine.Run(15);
		Assert.Equal(GermesState.CatchFly, Cmp_GermesControl.State);
		// Hermes stays in CatchFly and the bag ends below his top, so it passes him without a hit.
		Assert.True(bag.collider.bounds.max.y < germes.bounds.max.y);
	}

	[Fact]
	public void TheShowUpMultiplierScalesTheIntervalAheadAndNotTheRunBehind()
	{
		Cmp_GermesControl.SetShowUpMultiplier(2f);
		try
		{
			Play.IntoRun(2);
			Heard heard = new Heard();
			Cmp_GermesControl.AddListener(heard);
			// After the first tease he hides, some 70 m on, and shows up again 50-60 m later, twice that here.
			Assert.True(Play.Until(() => heard.States.Contains(GermesState.TeaseAway) && Cmp_GermesControl.State == GermesState.Hidden, 30f));
			// With the multiplier at 2, the next show-up is 100 to 120 m ahead; the lower bound
			// allows for 1 m already run since he hid.
			float ahead = Part<float>(Germes.GermesController, "currentShowUpDistance") - GameInfo.GetInstance().GetRun();
			Assert.InRange(ahead, 2 * 50f - 1f, 2 * 60f);
		}
		finally { Cmp_GermesControl.SetShowUpMultiplier(1f); }
	}

	[Fact]
	public void AWornBattleHelmetTakesHermesFirstBlow()
	{
		Play.Boot(4);
		// The helmet is earned after boot but before the run, so the runner wears it.
		OutfitManager.EarnOutfit((OutfitItem)Resources.Load("_outfit/HelmetPerseyDeffence", typeof(OutfitItem)), OutfitItemAchieveType.WIN_BATTLE);
		Play.ToRun();
		Cmp_BattleGermesGame battle = Cmp_BattleGermesGame.Instance;
		Assert.True(Play.Until(() => battle.curState != Cmp_BattleGermesGame.BattleEvent.NONE, 40f));
		Blows blows = new Blows();
		battle.AddListener(blows);
		// Fight with false plays the battle without tapping, as NotTappingLosesTheBattle also
		// shows.
		HermesScenes.Fight(battle, false);
		// The helmet takes the first blow; each one after costs a life, till none is left.
		Assert.Equal(0, battle.PerseyHealthCurrent);
		Assert.Equal(battle.PerseyHealthMax, blows.Hit);
		Assert.Equal(blows.Hit + 1, blows.Aimed);
	}

	[Fact]
	public void NotTappingLosesTheBattle()
	{
		Heard heard = new Heard();
		Cmp_BattleGermesGame battle = IntoBattle(heard);
		HermesScenes.Fight(battle, false);
		Assert.Equal(0, battle.PerseyHealthCurrent);
		Assert.Equal(battle.GermesHealthMax, battle.GermesHealthCurrent);
		Assert.Equal(0, Cmp_BattleGermesGame.StatTotalWinCount);
		// The lost battle is recorded with winner false, Hermes goes back to TeaseAway, and the
		// player and the run carry on.
		Assert.Equal(false, Cmp_BattleGermesGame.StatBattleInfo[0]["winner"]);
		Assert.Equal(GermesState.TeaseAway, heard.States[heard.States.Count - 1]);
		Assert.IsType<Player>(GameInfo.GetInstance().Player);
		Assert.True(MainThread.GetInstance().IsLevelPlaying);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ASheepTappedWhileHermesIsImmortalLeavesHimWhole()
	{
		Cmp_BattleGermesGame battle = IntoBattle();
		// ImmortalGermes is set by its field name before any sheep is tapped.
		Engine.Set(battle, "ImmortalGermes", true);
		Assert.True(Host.RunUntil(() => battle.curState >= Cmp_BattleGermesGame.BattleEvent.Start && Play.All<DevilSheep>().Count == 1, 10f));
		Host.Tap(Camera.mainCamera.WorldToScreenPoint(Play.All<DevilSheep>()[0].transform.position));
		Engine.Run(2);
		// The tap counts as a success but takes no health from Hermes.
		Assert.Equal(1, Part<int>(battle, "currentSuccessTaps"));
		Assert.Equal(battle.GermesHealthMax, battle.GermesHealthCurrent);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TappingEachSheepWinsTheBattleWhichPaysCoinsAndItsTrophy()
	{
		Heard heard = new Heard();
		Cmp_BattleGermesGame battle = IntoBattle(heard);
		// Holds the coins outside this run's counters; for example, if GetCoin is 500 and
		// CoinCount is 20 before the battle, 480 is kept, and the final balance must equal 480
		// plus both counters.
		int coins = GameInfo.GetInstance().GetCoin() - GameInfo.GetInstance().CoinCount;
		Assert.NotEmpty(OutfitManager.GetPossibleToAchive(OutfitItemAchieveType.WIN_BATTLE)[OutfitType.HELMET]);
		// Fight with true taps each sheep and must report at least nine.
		Assert.True(HermesScenes.Fight(battle, true) >= 9);
		Assert.Equal(0, battle.GermesHealthCurrent);
		Assert.Equal(1, Cmp_BattleGermesGame.StatTotalWinCount);
		Assert.Equal(true, Cmp_BattleGermesGame.StatBattleInfo[0]["winner"]);
		Assert.Contains(GermesState.Beaten, heard.States);
		Assert.IsType<Player>(GameInfo.GetInstance().Player);
		Assert.False(HighscoreManager.Instance.Pause);
		Assert.True(MainThread.GetInstance().IsLevelPlaying);
		// Every blow and every closing hit bursts coins out of Hermes, into the run's coins (beside those the flight picks up).
		Assert.True(GameInfo.GetInstance().HermesCoinCount >= 9 + 3 * 10);
		Assert.Equal(coins + GameInfo.GetInstance().CoinCount + GameInfo.GetInstance().HermesCoinCount, GameInfo.GetInstance().GetCoin());
		// The first won battle gives a helmet to be won: it is the player's now, and not on offer again.
		Dictionary<string, object> info = Cmp_BattleGermesGame.StatBattleInfo[0];
		Assert.Equal("Helmet", info["trofyType"]);
		Assert.DoesNotContain(OutfitManager.GetPossibleToAchive(OutfitItemAchieveType.WIN_BATTLE)[OutfitType.HELMET], h => h.outfitName == (string)info["trofy"]);
		// The fbattle pref drops to 0 after the first win.
		Assert.Equal(0, PlayerPrefs.GetInt("fbattle", 1));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ATrophyPowerUpIsGivenWhenTheLabelIsPickedUp()
	{
		Play.IntoRun(4);
		// With every helmet won already, the first won battle gives a power-up.
		foreach (OutfitItem helmet in OutfitManager.GetPossibleToAchive(OutfitItemAchieveType.WIN_BATTLE)[OutfitType.HELMET])
			OutfitManager.EarnOutfit(helmet, OutfitItemAchieveType.WIN_BATTLE);
		Cmp_BattleGermesGame battle = Cmp_BattleGermesGame.Instance;
		Assert.True(Play.Until(() => battle.curState != Cmp_BattleGermesGame.BattleEvent.NONE, 40f));
		HermesScenes.Fight(battle, true);
		// One of the market's power-ups (not the heart: no slot is bought), a level up once picked up.
		Assert.Equal("Powerup", Cmp_BattleGermesGame.StatBattleInfo[0]["trofyType"]);
		// The trophy's name selects the pref that holds its level.
		string key = "FM2_" + Cmp_BattleGermesGame.StatBattleInfo[0]["trofy"] + "_level";
		Assert.Equal(0, PlayerPrefsWrapper.GetInt(key, 0));
		// The condition is never true, so this only plays six seconds, long enough to reach and
		// pick up the label.
		Play.Until(() => false, 6f);
		Assert.Equal(1, PlayerPrefsWrapper.GetInt(key, 0));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TextBackgroundAndCameraFollowTheBattle()
	{
		Cmp_BattleGermesGame battle = IntoBattle();
		Cmp_BattleAnimText text = battle.GetComponent<Cmp_BattleAnimText>();
		// The three text models are read by field name: the countdown, the tap prompt and the
		// win/lose result.
		ModelSheme fight = Part<ModelSheme>(text, "fight123"), tap = Part<ModelSheme>(text, "tap"), result = Part<ModelSheme>(text, "winLose");
		ParticleSystem lightning = Part<ParticleSystem>(battle.GetComponent<Cmp_BattleBackground>(), "lightning");
		Cmp_BattleCameraSticker sticker = battle.GetComponentInChildren<Cmp_BattleCameraSticker>();
		// The battle's camera sticker takes over, the sky switches to its battle state, and Zeus'
		// battle lightning is on.
		Assert.Same(sticker, Cmp_CameraStickerBase.currentCameraSticker);
		Assert.Equal(SkyState.Battle, Sky.Instance.CurrentState);
		Assert.True(Part<bool>(Zeus.Instance, "showLightingBattleGermes"));

		Assert.True(Host.RunUntil(() => battle.curState == Cmp_BattleGermesGame.BattleEvent.Steady, 3f));
		Assert.True(fight.gameObject.active);
		Assert.Equal("1", fight.GetCurAnimStateName());
		Assert.True(Host.RunUntil(() => battle.curState == Cmp_BattleGermesGame.BattleEvent.Fight, 3f));
		Assert.Equal("fight", fight.GetCurAnimStateName());
		Assert.False(tap.gameObject.active);
		// The tap prompt shows only from Start on, and the background lightning stays off until
		// the end.
		Assert.True(Host.RunUntil(() => battle.curState >= Cmp_BattleGermesGame.BattleEvent.Start, 3f));
		Assert.True(tap.gameObject.active);
		Assert.False(lightning.gameObject.active);
		// The camera follows the flying battle, its offset ahead.
		Engine.RunSeconds(1f);
		Assert.InRange(Camera.mainCamera.transform.position.x - battle.transform.position.x, 3f, 5f);

		Assert.True(Host.RunUntil(() => battle.curState == Cmp_BattleGermesGame.BattleEvent.Final, 20f));
		Assert.True(result.gameObject.active);
		// With no taps the result is Lose, and the background lightning plays.
		Assert.Equal("Lose", result.GetCurAnimStateName());
		Assert.True(lightning.gameObject.active && lightning.isPlaying);
		Assert.False(LusterManager.Insatnce.NeedColorControl);
		// Ending the battle restores colour control, stops the lightning, swaps the camera sticker
		// and turns Zeus' battle lightning off.
		HermesScenes.Fight(battle, false);
		Assert.True(LusterManager.Insatnce.NeedColorControl);
		Assert.False(lightning.isPlaying);
		Assert.NotSame(sticker, Cmp_CameraStickerBase.currentCameraSticker);
		Assert.False(Part<bool>(Zeus.Instance, "showLightingBattleGermes"));
		Assert.Empty(Engine.Errors);
	}
}
