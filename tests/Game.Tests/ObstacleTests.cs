using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>C1, C3-C5, D1-D4: obstacles and pickups met in a survival run started as a player starts it.</summary>
public class ObstacleTests
{
	[Fact]
	public void D2_ACollectedShieldKeepsTheRunnerFromHarm()
	{
		Play.IntoRun(2);
		Assert.True(Play.Until(() => BonusShield.Instance != null && BonusShield.Instance.State == Bonus.States.Activated, 60f));
		Assert.True(Play.Runner.IsInvulnerable());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void D4_TheWornMagnetHelmetPullsTheCoinsAhead()
	{
		Play.Boot(4);
		OutfitManager.EarnOutfit((OutfitItem)Resources.Load("_outfit/HelmetMagnet", typeof(OutfitItem)), OutfitItemAchieveType.WIN_BATTLE);
		Play.ToRun();
		HelmetMagnet worn = (HelmetMagnet)Object.FindObjectOfType(typeof(HelmetMagnet));
		Assert.True(worn.enabled);
		Assert.Equal("HelmetMagnet", OutfitManager.GetOutfitInTypeSlot(OutfitType.HELMET, null).outfitName);
		Coin coin = null;
		Assert.True(Play.Until(() => (coin = Play.All<Coin>().Find(c => c.transform.position.x - Play.Runner.transform.position.x < 6f
			&& c.transform.position.x > Play.Runner.transform.position.x)) != null, 20f));
		float y = coin.transform.position.y, x = coin.transform.position.x;
		Engine.Frame();
		Assert.True(PropertiesResolverMagnet.ValueUseHelmet);
		Assert.NotEqual(x, coin.transform.position.x);
	}
}
