/*
 * Opens the market from the main menu, or the developers' store scene, and buys, refuses and tries
 * on items as a player does. OpenMarket sets the coin balance after boot but before opening, so
 * prices are checked against it. ClickGUI drives the store overlay's GUI by screen point. Portal
 * purchases go through PortalPage, which records each request and answers paid or unpaid as set.
 */
using GameStore;
using UnityEngine;
using Xunit;

/// <summary>The market opened from the menu, the store overlay, the portal purchase, the costume preview.</summary>
public class MarketTests
{
	static T Find<T>() where T : Object
	{
		return (T)Object.FindObjectOfType(typeof(T));
	}

	/// <summary>Starts the program and opens the market as a player does: the "more" tray, then the market button.</summary>
	static void OpenMarket(int coins)
	{
		MenuButtonTests.Boot();
		GameInfo.SetTotalCoin(coins);
		Host.Tap(Find<MainMenuShowMoreButton>());
		// The 1.1 s wait lets the tray's buttons slide out before the market button is tapped.
		Engine.RunSeconds(1.1f);
		Host.Tap(Find<MainMenuMarketButton>());
	}

	/// <summary>Clicks the store overlay's GUI at a point (origin top left) and runs a frame.</summary>
	static void ClickGUI(float x, float y)
	{
		Engine.ClickGUI(x, y);
		Engine.Frame();
	}

	/// <summary>Starts the program, then opens the developers' store scene as a dev build would.</summary>
	static void OpenStore()
	{
		MenuButtonTests.Boot();
		Application.LoadLevel(MarketScenes.DEV_STORE);
		Engine.Run(2);
	}

	[Fact]
	public void MarketBuysTheNextLevelForCoinsRefusesWhenShortAndATapBesideClosesIt()
	{
		OpenMarket(40);
		FM2_Hermes hermes = FM2_PowerUpBase.GetPowerUp<FM2_Hermes>();
		Host.Tap(hermes);
		Assert.Equal(1, hermes.CurrentUpgradeIndex);
		// 40 − 30 = 10: the next Hermes level costs 30, and the balance label follows.
		Assert.Equal(10, GameInfo.GetTotalCoin());
		Assert.Equal("10", MarketPlace.Instance.GetComponentInChildren<exSpriteFont>().text);
		Host.Tap(FM2_PowerUpBase.GetPowerUp<FM2_Shield>());
		Assert.Equal(0, FM2_PowerUpBase.GetPowerUp<FM2_Shield>().CurrentUpgradeIndex);
		// At 10 coins the shield's next level is 20 short, so it also costs 30, and nothing is
		// bought.
		Assert.Equal("You need 20 more coins", MarketDialog.Instance.GetComponentInChildren<exSpriteFont>().text);
		Assert.True(MarketDialog.Instance.GetComponent<exSprite>().enabled);
		// The market takes every tap: one beside its rows, on the info button under it, closes it and nothing else.
		Host.Tap(Find<MainMenuInfoButton>());
		Assert.False(Info.Instance.gameObject.active);
		Assert.False(MarketPlace.Instance.IsShowed);
		Assert.False(MarketDialog.Instance.GetComponent<exSprite>().enabled);
		// The menu takes taps again: Play starts the run, where the level bought counts.
		Play.ToRun();
		Assert.Equal(Loader.LoadManager.GAME_SCENE, Application.loadedLevelName);
		// The Hermes level bought gives a Persey power of 13 in the run.
		Assert.Equal(13, PropertiesResolverHermes.ValuePerseyPower);
	}

	[Fact]
	public void PortalPurchaseAnsweredUnpaidGivesNothingAndPaidGivesTheLevel()
	{
		OpenMarket(1000);
		FM2_QuickStart pack = FM2_PowerUpBase.GetPowerUp<FM2_QuickStart>();
		Host.Tap(pack);
		// The tap asks the portal for quickstart_pack; when unpaid, it logs the failure, clears
		// the pending item and leaves the level at 0.
		Assert.Equal(new[] { "quickstart_pack" }, PortalPage.Purchases);
		Assert.Contains("[FM2] purchase of FM2_QuickStart failed", Engine.Log);
		Assert.Null(FM2_PowerUpBase._purchasedItem);
		Assert.Equal(0, pack.CurrentUpgradeIndex);
		PortalPage.SetPaid(true);
		Host.Tap(pack);
		Assert.Equal(1, pack.CurrentUpgradeIndex);
		// Paid through the portal, the pack costs no coins.
		Assert.Equal(1000, GameInfo.GetTotalCoin());
	}

	[Fact]
	public void StoreSellsForCoinsRefusesWhenShortAndSellsNoPortalItemForCoins()
	{
		OpenStore();
		Stuff life = InGameStorage.GetInstance().GetStuffByID("BonusLife"), pack = InGameStorage.GetInstance().GetStuffByID("LevelPack_1");
		int lives = life.GetCount();
		GameInfo.SetTotalCoin(40);
		ClickGUI(420f, 487f);
		// With 40 coins the bonus life is not bought, and nothing is taken.
		Assert.Equal(lives, life.GetCount());
		Assert.Equal(40, GameInfo.GetTotalCoin());
		ClickGUI(250f, 20f);
		ClickGUI(420f, 487f);
		// After the click at the top, the same purchase goes through and leaves 990, so that click
		// raised the balance.
		Assert.Equal(lives + 1, life.GetCount());
		Assert.Equal(990, GameInfo.GetTotalCoin());
		ClickGUI(60f, 487f);
		// The level pack sells only through the portal, so a click on it buys nothing for coins.
		Assert.Equal(0, pack.GetCount());
		Assert.Equal(990, GameInfo.GetTotalCoin());
	}

	[Fact]
	public void StoreOverlayListsTheItemsAndBackLeavesIt()
	{
		OpenStore();
		GameInfo.SetTotalCoin(70);
		Engine.Frame();
		foreach (string id in new[] { "BabyHelm", "GoldHelm", "LuckyHelm", "Cannibal", "Spartaman", "Superman", "LevelPack_1", "LevelPack_2", "BonusLife", "BonusStart" })
			Assert.Contains("id:" + id, GUI.Labels);
		// Portal items also list their store id on an aid: label.
		Assert.Contains("aid:com.elsarex.sh.levelpack_2", GUI.Labels);
		Assert.Contains("coin: 70", GUI.Labels);
		ClickGUI(60f, 615f);
		Engine.Run(3);
		Assert.Equal(Loader.LoadManager.MAIN_MENU_SCENE, Application.loadedLevelName);
	}

	[Fact]
	public void ChosenHelmetIsWornByTheManikinAndInTheNextRun()
	{
		OpenMarket(0);
		foreach (Object o in Resources.LoadAll("_outfit", typeof(OutfitItem)))
			OutfitManager.EarnOutfit((OutfitItem)o, OutfitItemAchieveType.WIN_BATTLE);
		// Earning every outfit leaves HelmetMagnet in the helmet slot.
		Assert.Equal("HelmetMagnet", OutfitManager.GetOutfitInTypeSlot(OutfitType.HELMET, null).outfitName);
		Host.Tap(Play.All<FM_OutfitItem>().Find(r => r.DisplayName == "HelmetCoin"));
		Assert.Equal("HelmetCoin", Find<PerseyManikin>().GetComponentInChildren<OutfitLinker>().GetComponentInChildren<OutfitItem>().outfitName);
		ModelSheme model = Find<PerseyManikin>().GetComponentInChildren<ModelSheme>();
		// The manikin jumps in the new helmet, then runs again within 0.6 s.
		Assert.True(model.IsPlaying(PerseyManikin.ANIM_NAME_JUMP));
		Engine.RunSeconds(0.6f);
		Assert.True(model.IsPlaying(PerseyManikin.ANIM_NAME_RUN));
		Host.Tap(Find<MarketCloseButton>());
		Play.ToRun();
		Assert.Equal("HelmetCoin", Play.Runner.GetComponentInChildren<OutfitLinker>().GetComponentInChildren<OutfitItem>().outfitName);
		// In the run, only the chosen helmet's component is present and enabled.
		Assert.True(Find<HelmetCoin>().enabled);
		Assert.Null(Find<HelmetMagnet>());
	}

	[Fact]
	public void AHelmetNotOwnedIsOnlyTriedOn()
	{
		OpenMarket(0);
		Host.Tap(Play.All<FM_OutfitItem>().Find(r => r.DisplayName == "HelmetCoin"));
		Assert.Equal("HelmetCoin", Find<PerseyManikin>().GetComponentInChildren<OutfitLinker>().GetComponentInChildren<OutfitItem>().outfitName);
		// Trying on a helmet that is not owned changes only the manikin; the slot stays empty.
		Assert.Null(OutfitManager.GetOutfitInTypeSlot(OutfitType.HELMET, null));
	}
}
