/*
 * Plays into survival runs with chosen missions placed in the slots, and checks how missions
 * complete, pay out, show in the HUD and popup, can be bought, and feed achievement progress. A
 * mission id is written to its slot pref after the boot and before the run, and the run picks it
 * up as it starts. Cases that need a run where something particular happens hand Play.Meet a check
 * and a per-seed setup. Cases that must outlive one start keep prefs in a temp file, which is
 * deleted afterwards.
 */
using UnityEngine;
using Xunit;

/// <summary>The missions in the run, their HUD and popup, buying one, the achievements.</summary>
public class MissionTests
{
	/// <summary>Starts the program with a mission saved in the first slot, and plays into the run.</summary>
	static Objective IntoRunWith(string mission, int seed, string prefs = null)
	{
		Play.Boot(seed, prefs);
		// Must come between Boot and ToRun: the slot is read as the run begins, which the next
		// assert confirms.
		PlayerPrefsWrapper.SetString("Slot_0", mission);
		Play.ToRun();
		Assert.Equal(mission, ObjectiveController.Instance.Slots[0].ID);
		return ObjectiveController.Instance.Slots[0];
	}

	[Fact]
	public void ACompletedMissionPaysItsAwardAndShowsItsPopup()
	{
		Objective runners = null;
		// The setup reassigns runners for every seed it is given, so the check always watches the
		// mission of the current run.
		Assert.True(Play.Meet(() => Play.Until(() => runners.Comleated, 60f), seed => runners = IntoRunWith("1_1", seed)));
		Assert.Equal(50, GameInfo.GetInstance().GetTotalCoinObjectives());
		Assert.Equal(50, GameInfo.GetTotalCoin());
		Interpolator popup = ObjectiveNotificator.Instance.GetComponent<Interpolator>();
		Assert.True(Play.Until(() => popup.GetState() == InterpolationState.ShowUp, 3f));
		IconController icon = ObjectiveNotificator.Instance.GetComponentInChildren<IconController>();
		Assert.Equal(IconType.Runners, icon.GetCurrentIcon());
		// The first sprite under the icon is skipped; of the remaining four, only the first is
		// lit.
		Assert.Equal(new[] { true, false, false, false }, System.Array.ConvertAll(icon.GetComponentsInChildren<exSprite>(), s => s.enabled)[1..]);
		Engine.RunSeconds(1f);
		Assert.Equal(new Vector3(0f, 3f, 4f), popup.transform.localPosition);
		Engine.RunSeconds(2f);
		Assert.Equal(InterpolationState.Hide, popup.GetState());
	}

	[Fact]
	public void DyingBetween300And400MetresMovesTheDistanceMission()
	{
		Objective distance = null;
		// Runs into what comes till the cape is lost, has its distance moved on to 300 m and runs on into what
		// comes; a run that falls before 400 m skips the offer.
		Assert.True(Play.Meet(delegate
		{
			if (!Play.Until(() => PlayerCloakLife.CloakLost, 30f, false)) return false;
			// Adds the difference so that the run reads exactly 300 m; at 42 m it adds 258.
			GameInfo.GetInstance().AddRun(300f - GameInfo.GetInstance().GetRun());
			return DeathScenes.RunToOffer(0f, 60f) && GameInfo.GetInstance().GetRun() < 400f;
		}, seed => distance = IntoRunWith("d_1", seed)));
		DeathScenes.TapSkip();
		Assert.True(Host.RunUntil(() => !MainThread.GetInstance().IsLevelPlaying, 5f));
		Assert.True(distance.Comleated);
	}

	[Fact]
	public void CatchingAndBeatingHermesMovesTheHermesMissions()
	{
		Play.Boot(4);
		PlayerPrefsWrapper.SetString("Slot_0", "j_2");
		PlayerPrefsWrapper.SetString("Slot_1", "m_3");
		Play.ToRun();
		Objective catchOnce = ObjectiveController.Instance.Slots[0], beatOnce = ObjectiveController.Instance.Slots[1];
		Assert.Equal(new[] { "j_2", "m_3" }, new[] { catchOnce.ID, beatOnce.ID });
		Cmp_BattleGermesGame battle = Cmp_BattleGermesGame.Instance;
		// Leaving NONE completes the catch mission, but the beat mission stays open until the
		// fight is won.
		Assert.True(Play.Until(() => battle.curState != Cmp_BattleGermesGame.BattleEvent.NONE, 40f));
		Assert.True(catchOnce.Comleated);
		Assert.False(beatOnce.Comleated);
		HermesScenes.Fight(battle, true);
		Assert.True(beatOnce.Comleated);
	}

	[Fact]
	public void BuyingAMissionChargesItsRansomAndRefusesWhenShortAndItsSlotShowsTheMark()
	{
		string prefs = System.IO.Path.GetTempFileName();
		try
		{
			Objective runners = IntoRunWith("1_1", 2, prefs);
			ObjectiveController missions = ObjectiveController.Instance;
			// 99 is below the price, so the buy is refused and nothing is charged.
			GameInfo.SetTotalCoin(99);
			Assert.False(missions.BuyObjectiveSlot(0));
			Assert.Equal(99, GameInfo.GetTotalCoin());
			Assert.False(runners.Comleated);

			// 130 less the price leaves 30, so the price here is 100. A bought mission is marked
			// done without adding its award to the objective coins.
			GameInfo.SetTotalCoin(130);
			Assert.True(missions.BuyObjectiveSlot(0));
			Assert.Equal(30, GameInfo.GetTotalCoin());
			Assert.True(runners.Comleated);
			Assert.Equal(0, GameInfo.GetInstance().GetTotalCoinObjectives());
			Engine.Run(1);
			Assert.True(((exSprite)Engine.Get(((ObjectiveSlotUI[])Engine.Get(ObjectivesUI.Instance, "objectivesSlot"))[0], "completSprite")).enabled);
			// The next run refills the slot, as for a completed mission.
			Assert.True(Host.Run(0f, 60f));
			// Saving writes the prefs to the temp file, so the next start reads the completed slot
			// back.
			PlayerPrefs.Save();
			Play.IntoRun(2, prefs);
			Assert.NotEqual("1_1", ObjectiveController.Instance.Slots[0].ID);
			Assert.False(ObjectiveController.Instance.Slots[0].Comleated);
		}
		finally
		{
			System.IO.File.Delete(prefs);
		}
	}

	[Fact]
	public void TheHudShowsTheThreeSlotsTillTheRunEnds()
	{
		IntoRunWith("1_1", 2);
		ObjectiveSlotUI[] slots = (ObjectiveSlotUI[])Engine.Get(ObjectivesUI.Instance, "objectivesSlot");
		Engine.RunSeconds(1f);
		Assert.Equal(new Vector3(-6f, 4f, 5f), ObjectivesUI.Instance.transform.localPosition);
		for (int i = 0; i < slots.Length; i++)
		{
			Assert.Equal(ObjectiveController.Instance.Slots[i].Icon, slots[i].GetComponentInChildren<IconController>().GetCurrentIcon());
			Assert.True(slots[i].GetComponent<exSprite>().enabled);
			Assert.False(((exSprite)Engine.Get(slots[i], "completSprite")).enabled);
		}
		Assert.True(Host.Run(0f, 60f));
		Engine.RunSeconds(1f);
		Assert.False(slots[0].GetComponent<exSprite>().enabled);
	}

	[Fact]
	public void AchievementsAtRunEndAreKeptAcrossStartsAndHandedToThePortal()
	{
		string prefs = System.IO.Path.GetTempFileName();
		try
		{
			// A run that completes the runners mission, each tried from empty prefs.
			Objective runners = null;
			Assert.True(Play.Meet(() => Host.Run(1000f, 120f) && runners.Comleated, delegate (int seed)
			{
				// Empties the prefs file before each attempt, so a failed run leaves no progress
				// behind for the next one.
				System.IO.File.WriteAllText(prefs, "");
				runners = IntoRunWith("1_1", seed, prefs);
			}));
			float run = GameInfo.GetInstance().GetRun();
			// Each completed mission adds a thirtieth to Mega Combo.
			int done = System.Array.FindAll(ObjectiveController.Instance.Slots, o => o.Comleated).Length;
			// Stored as a float and compared to four places, while the portal gets it truncated:
			// two completed missions store 6.6667 and hand over 6.
			Assert.Equal(done * 100f / 30f, PlayerPrefsWrapper.GetFloat(AchNames.MEGA_COMBO, 0f), 4);
			Assert.Equal((int)(done * 100f / 30f), PortalPage.Stats[AchNames.MEGA_COMBO]);
			PlayerPrefs.Save();

			Play.IntoRun(4, prefs);
			Assert.True(Host.Run(0f, 60f));
			// Distance adds up over both starts; 1250 m in all stores 1.25 and hands the portal 1.
			run += GameInfo.GetInstance().GetRun();
			Assert.Equal(run * 100f / 100000f, PlayerPrefsWrapper.GetFloat(AchNames.WELLTRAINED, 0f), 3);
			Assert.Equal((int)(run * 100f / 100000f), PortalPage.Stats[AchNames.WELLTRAINED]);
		}
		finally
		{
			System.IO.File.Delete(prefs);
		}
	}

	[Fact]
	public void ProgressReaches100OnceAndIsNeverLowered()
	{
		Play.Boot(1);
		// Twenty-nine steps of a thirtieth stay below 100 and return false. The thirtieth reaches
		// 100 and returns true once. Later additions, up or down, return false and leave 100
		// stored.
		for (int i = 1; i < 30; i++) Assert.False(AchievementsListener.AddProgress(AchNames.MEGA_COMBO, 100.0 / 30.0));
		Assert.True(AchievementsListener.AddProgress(AchNames.MEGA_COMBO, 100.0 / 30.0));
		Assert.False(AchievementsListener.AddProgress(AchNames.MEGA_COMBO, 10.0));
		Assert.False(AchievementsListener.AddProgress(AchNames.MEGA_COMBO, -50.0));
		Assert.Equal(100f, PlayerPrefsWrapper.GetFloat(AchNames.MEGA_COMBO, 0f));
		Assert.Equal(100, PortalPage.Stats[AchNames.MEGA_COMBO]);
	}
}
