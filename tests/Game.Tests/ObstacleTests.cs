using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>C1, C3-C5, D1-D4: obstacles and pickups met in a survival run started as a player starts it.</summary>
public class ObstacleTests
{
	[Fact]
	public void D2_ACollectedShieldKeepsTheRunnerFromHarm()
	{
		Play.IntoRun(4);
		Assert.True(Play.Until(() => BonusShield.Instance != null && BonusShield.Instance.State == Bonus.States.Activated, 60f));
		Assert.True(Play.Runner.IsInvulnerable());
		Assert.Empty(Engine.Errors);
	}
}
