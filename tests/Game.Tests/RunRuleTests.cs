using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The rules the survival run rests on: the hit's grace time, the jump's climb, the generator's gates.</summary>
public class RunRuleTests
{
	[Fact]
	public void AfterTheCapeIsLostTheHitsOfHalfASecondPass()
	{
		// A run whose cape a runner takes.
		float lost = 0f;
		Assert.True(Play.Meet(() => Play.Until(() => PlayerCloakLife.CloakLost, 20f, false) && GameInfo.GetInstance().Killer is global::Runner
			&& (lost = Time.time) > 0f && Play.Until(() => GameInfo.GetInstance().Player is PlayerFall, 5f, false)));
		// Runners run 1.2 apart, slower than the runner: each run into within the grace time falls, the runner lives on.
		Assert.True(Time.time - lost >= Player.INVULNERABLE_TIME);
		Assert.True(GameInfo.GetInstance().GetDeadRunner() >= 2);
		Assert.Equal(GameInfo.GetInstance().RunnerCollision, GameInfo.GetInstance().GetDeadRunner());
	}

	[Fact]
	public void AHeldJumpClimbsHigherThanATap()
	{
		float[] apex = new float[2];
		for (int held = 0; held < 2; held++)
		{
			Play.IntoRun(4);
			Play.Until(() => !Play.Runner.IsFly(), 2f, false);
			Player player = Play.Runner;
			Input.SetKey(KeyCode.Space, true);
			Engine.Frame();
			Input.SetKey(KeyCode.Space, held == 1);
			apex[held] = player.transform.position.y;
			for (int i = 0; i < 60 && player.IsFly(); i++)
			{
				Engine.Frame();
				apex[held] = Mathf.Max(apex[held], player.transform.position.y);
			}
			Input.SetKey(KeyCode.Space, false);
		}
		// A tap flies free: 20 up against a gravity of 50 rises about 20 * 20 / 2 / 50 = 4; a hold keeps
		// the climb going for a while.
		Assert.InRange(apex[0] - 2.655f, 3.7f, 4f);
		Assert.True(apex[1] > apex[0] + 2f);
	}

	[Fact]
	public void GatedScenesComeOnlyPastTheirSpeedAndDistanceAndTheSheepLineOnlyWithoutTheCape()
	{
		List<string> entered = new List<string>();
		float hurdlesAt = -1f;
		// A run that enters hurdles, then the sheep line once the cape is lost.
		Assert.True(Play.Meet(() => Play.Until(delegate
		{
			string name = LevelGeneratorStats.CurrentSceneName;
			if (entered.Count > 0 && entered[entered.Count - 1] == name) return false;
			entered.Add(name);
			if (name == "Survival/Hurdles" && hurdlesAt < 0f) hurdlesAt = GameInfo.GetInstance().GetRun();
			Assert.True(PlayerCloakLife.CloakLost || !name.StartsWith("SurvivalSheepLine"));
			return name.StartsWith("SurvivalSheepLine") && hurdlesAt >= 0f;
		}, 60f)));
		// Hurdles may be laid from 200 m (and a speed of 0.3) on; the runner enters one 35 m after it is laid.
		Assert.True(hurdlesAt >= 200f + 35f);
		Assert.Contains("Survival/Runners", entered);
	}

	[Fact]
	public void WhileNoSheepLineSceneFitsTheNormalScenesAreLaid()
	{
		// A game whose sheep-line scenes all come from 200 m on; the cape is lost before that.
		float next = 0f;
		System.Func<float> nextX = () => (float)Engine.Get(LevelController.Instance.SurvivalGenerator, "nextSceneX");
		Assert.True(Play.Meet(() => Play.Until(() => PlayerCloakLife.CloakLost, 15f, false) && GameInfo.GetInstance().GetRun() < 150f
			&& (next = nextX()) > 0f && Play.Until(() => nextX() > next, 5f), delegate (int seed)
		{
			Play.Boot(seed);
			Engine.RegisterResource("Scenes/SurvivalSheepLine/Barriers", null);
			Engine.RegisterResource("Scenes/SurvivalSheepLine/Runners", null);
			Play.ToRun();
		}));
	}
}
