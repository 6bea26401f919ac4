/*
 * Plays survival runs and checks how the runner meets obstacles and pickups: magnets and magnet
 * helmets pulling coins, bonuses paying out, sheep riders, runners, power lifters, ropers and
 * barriers falling, the lost cape returning, and pooled barriers coming back whole. Most cases
 * wait with Play.Until for a condition in the running level. Those needing an event that only some
 * runs bring wrap the wait in Play.Meet. Those needing an upgrade or outfit set it between Boot
 * and ToRun, so the run starts with it.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Obstacles and pickups met in a survival run started as a player starts it.</summary>
public class ObstacleTests
{
	[Fact]
	public void TheBoughtMagnetPullsCoinsNearByIntoTheRunner()
	{
		Play.Boot(4);
		// Set between the boot and the run, so the run starts with the magnet at level 1.
		PlayerPrefsWrapper.SetInt("FM2_FM2_Magnet_level", 1);
		Play.ToRun();
		Coin coin = null;
		// A null parent picks a coin laid out in the level rather than one held in the pool.
		Assert.True(Play.Until(() => (coin = Play.All<Coin>().Find(c => c.transform.parent == null
			&& Vector3.Distance(c.transform.position, Play.Runner.transform.position) < 2.9f)) != null, 20f));
		Vector3 at = coin.transform.position;
		int coins = GameInfo.GetInstance().GetCoin();
		Engine.Frame();
		// After one frame the coin is either already taken (inactive) or has moved; within a
		// second it is taken and the count rises by exactly one.
		Assert.True(!coin.gameObject.active || coin.transform.position != at);
		Assert.True(Play.Until(() => !coin.gameObject.active, 1f));
		Assert.Equal(coins + 1, GameInfo.GetInstance().GetCoin());
	}

	[Fact]
	public void ACollectedCoinBonusPaysAMegaCoin()
	{
		int coins = 0, megas = 0;
		Assert.True(Play.Meet(() => Play.Until(delegate
		{
			// Until the bonus activates, the counts are refreshed every frame, so they hold the
			// values from the frame just before. From there the bonus must add 10 coins and one
			// mega coin.
			if (BonusCoin.Instance.State == Bonus.States.Activated) return true;
			coins = GameInfo.GetInstance().GetCoin();
			megas = GameInfo.GetInstance().MegaCoinCount;
			return false;
		}, 60f)));
		Assert.Equal(coins + 10, GameInfo.GetInstance().GetCoin());
		Assert.Equal(megas + 1, GameInfo.GetInstance().MegaCoinCount);
		Assert.True(Engine.Errors.Count == 0, Engine.Errors.Count > 0 ? Engine.Errors[0].ToString() : "");
	}

	[Fact]
	public void ASheepRiderRunningIntoARunnerKnocksHimDownAndHeDropsABonus()
	{
		// The sheep line (a capeless runner's) holds runners; the dropped bonus rises ahead, out of reach till it floats back.
		Assert.True(Play.Meet(() => PlayerCloakLife.KillCloak(false) && RiderScenes.RideUntil(() => ((System.Collections.ICollection)Engine.Get(DropBonus.Instance, "bonuses")).Count > 0, 90f)));
		// The dropped bonus is the one not yet collectable.
		Bonus bonus = Play.All<Bonus>().Find(b => !b.CanCollect);
		float y = bonus.transform.position.y;
		Engine.Run(10);
		Assert.True(bonus.transform.position.y > y);
		Assert.True(GameInfo.GetInstance().GetDeadRunner() > 0);
	}

	[Fact]
	public void AHelmetWornOutOfItsModesStaysOff()
	{
		// The bull's carry helmet works on the bull rider; on the runner it is off.
		Play.Boot(4);
		// Earned as a battle win, the helmet is worn into the run; its component is found on the
		// runner but stays disabled.
		OutfitManager.EarnOutfit((OutfitItem)Resources.Load("_outfit/HelmetFootbull", typeof(OutfitItem)), OutfitItemAchieveType.WIN_BATTLE);
		Play.ToRun();
		Assert.False(((HelmetFootbull)Object.FindObjectOfType(typeof(HelmetFootbull))).enabled);
	}

	[Fact]
	public void TheWornMagnetHelmetPullsTheCoinsAhead()
	{
		Play.Boot(4);
		OutfitManager.EarnOutfit((OutfitItem)Resources.Load("_outfit/HelmetMagnet", typeof(OutfitItem)), OutfitItemAchieveType.WIN_BATTLE);
		Play.ToRun();
		HelmetMagnet worn = (HelmetMagnet)Object.FindObjectOfType(typeof(HelmetMagnet));
		Assert.True(worn.enabled);
		Assert.Equal("HelmetMagnet", OutfitManager.GetOutfitInTypeSlot(OutfitType.HELMET, null).outfitName);
		Coin coin = null;
		// Picks a coin less than 6 units ahead of the runner in x. After one frame its x must have
		// changed and the resolver must report the helmet in use.
		Assert.True(Play.Until(() => (coin = Play.All<Coin>().Find(c => c.transform.position.x - Play.Runner.transform.position.x < 6f
			&& c.transform.position.x > Play.Runner.transform.position.x)) != null, 20f));
		float y = coin.transform.position.y, x = coin.transform.position.x;
		Engine.Frame();
		Assert.True(PropertiesResolverMagnet.ValueUseHelmet);
		Assert.NotEqual(x, coin.transform.position.x);
	}

	[Fact]
	public void RunnersRunAndAStompedOneFallsAndLiesAsADeadBarrier()
	{
		global::Runner runner = null;
		Assert.True(Play.Meet(() => Play.Until(() => (runner = Play.All<global::Runner>().Find(r => !r.IsDead())) != null, 30f)));
		float x = runner.transform.position.x;
		Engine.Run(30);
		Assert.True(runner.transform.position.x > x + 2f);
		// Needs a dead runner while the player object is still a Player. Thirty steps on, that
		// runner lies at 270 degrees on the DeadBarrier layer with its sound playing.
		Assert.True(Play.Until(() => Play.All<global::Runner>().Exists(r => r.IsDead() && GameInfo.GetInstance().Player is Player), 30f));
		global::Runner dead = Play.All<global::Runner>().Find(r => r.IsDead());
		Engine.Run(30);
		Assert.Equal(270f, dead.transform.rotation.eulerAngles.z, 1);
		Assert.Equal(LayerMask.NameToLayer("DeadBarrier"), dead.gameObject.layer);
		Assert.True(dead.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void TheLostCapeComesBackAndIsCaughtWithAHighJump()
	{
		// After its wait (the shortest, with the cape upgrades bought) it chases the runner, on foot or on a
		// sheep, from far ahead, high up, down to him; a long jump there puts it back on.
		Cmp_BonusCloak cape = null;
		int capes = 0;
		Assert.True(Play.Meet(delegate
		{
			// Each attempt needs the cape lost within 20 s, then a live cape more than 5 units up
			// and within 1.5 units of the player in x.
			if (!Play.Until(() => PlayerCloakLife.CloakLost, 20f, false) || !Play.Until(() => (cape = Play.All<Cmp_BonusCloak>().Find(c => c.collider.enabled
				&& c.transform.position.y > 5f && Mathf.Abs(c.transform.position.x - GameInfo.GetInstance().Player.transform.position.x) < 1.5f)) != null, 60f)) return false;
			capes = GameInfo.GetInstance().CapeCollectCount;
			for (int i = 0; i < 600 && MainThread.GetInstance().IsLevelPlaying && PlayerCloakLife.CloakLost; i++)
			{
				PlayerSheepRider rider = GameInfo.GetInstance().Player as PlayerSheepRider;
				// The key is held while grounded or rising and let go once falling, whether on
				// foot or on a sheep, so each jump is as long as it can be. This lasts up to 600
				// frames and stops when the level ends or the cape is back.
				Input.SetKey(KeyCode.Space, Play.Runner != null ? !Play.Runner.IsFly() || Play.Runner.GetVelocityY() > 0f : rider != null && (!rider.IsFly() || rider.GetVelocity().y > 0f));
				Engine.Frame();
			}
			// Released so the key does not stay held into later steps.
			Input.SetKey(KeyCode.Space, false);
			return !PlayerCloakLife.CloakLost;
		}, delegate (int seed)
		{
			Play.Boot(seed);
			PlayerPrefsWrapper.SetInt("FM2_FM2_Cloak_level", 3);
			Play.ToRun();
		}));
		Assert.Equal(capes + 1, GameInfo.GetInstance().CapeCollectCount);
		Assert.False(cape.gameObject.active);
	}

	[Fact]
	public void ARunIntoBigBarrierBreaksAndAHitBarrierTipsOverRaisingDust()
	{
		BigBarrier big = null;
		// Picks a big barrier that was run into: at least one big-barrier collision, and this one
		// has moved onto TransparentFX.
		Assert.True(Play.Meet(() => Play.Until(() => GameInfo.GetInstance().BigBarrierCollision > 0
			&& (big = Play.All<BigBarrier>().Find(b => b.gameObject.layer == LayerMask.NameToLayer("TransparentFX"))) != null, 60f)));
		// Run into, the post tips over; the planks, no longer joined to it, fly off and are passed through.
		Transform plank = big.transform.FindChild("plank1");
		Vector3 at = plank.localPosition;
		Engine.Run(10);
		Assert.Null(plank.GetComponent<FixedJoint>());
		Assert.Equal(LayerMask.NameToLayer("DeadBarrier"), plank.gameObject.layer);
		Assert.NotEqual(at, plank.localPosition);
		Assert.NotEqual(0f, big.transform.rotation.eulerAngles.z);
		// Back in the pool and out again (far behind, whence it goes back), it is whole and weighs what it did.
		PlayObjectStorage pool = PlayObjectStorage.GetInstance();
		pool.DeactivatePlayObject(big);
		// The pool may hand out other barriers under the same key first, so it is asked until it
		// returns this one. Each call places one 100 units behind the camera.
		while (pool.CreatePlayObjectByName(big.GetKeyName(), Camera.mainCamera.transform.position - new Vector3(100f, 0f, 0f), Quaternion.identity) != big) { }
		Rigidbody[] made = ((GameObject)PrefabsManager.Instance[big.GetKeyName()]).GetComponentsInChildren<Rigidbody>();
		Rigidbody[] now = big.GetComponentsInChildren<Rigidbody>();
		for (int i = 0; i < made.Length; i++)
		{
			Assert.Equal(made[i].mass, now[i].mass);
			// Index 0 is the root, which is placed where it was asked for, so only the children
			// are compared by local position. Every rigidbody's mass must match the prefab's.
			if (i > 0) Assert.Equal(made[i].transform.localPosition, now[i].transform.localPosition);
		}

		Barrier hit = null;
		// Any barrier the runner hit will do. It must start tipping within a second, and a dust
		// cloud must appear within 1 unit of it.
		Assert.True(Play.Until(() => (hit = Play.All<Barrier>().Find(b => b.collisionWithPlayer)) != null, 20f, false));
		float angle = hit.transform.rotation.eulerAngles.z;
		Assert.True(Play.Until(() => hit.transform.rotation.eulerAngles.z != angle, 1f));
		Assert.True(Play.Until(() => Play.All<DustCloud>().Exists(d => Mathf.Abs(d.transform.position.x - hit.transform.position.x) < 1f), 1f));
	}

	[Fact]
	public void AStompedPowerLifterFallsDroppingHisBagsAndStick()
	{
		PowerLifter lifter = null;
		// Felled with a bag still on the barbell (a bag the runner hits bursts and leaves).
		Assert.True(Play.Meet(() => Play.Until(() => (lifter = Play.All<PowerLifter>().Find(p => !p.IsAlive() && (p.LeftBag.gameObject.active || p.RightBag.gameObject.active))) != null
			&& Play.Runner != null && Play.Runner.IsFly(), 60f)));
		// Exactly one lifter is counted dead. Ten steps on, his stick has turned, and every bag
		// still active is no longer kinematic.
		Assert.Equal(1, GameInfo.GetInstance().GetDeadPowerLifter());
		float stick = lifter.Stick.transform.rotation.eulerAngles.z;
		Engine.Run(10);
		Assert.NotEqual(stick, lifter.Stick.transform.rotation.eulerAngles.z);
		Assert.DoesNotContain(new[] { lifter.LeftBag, lifter.RightBag }, b => b.gameObject.active && b.rigidbody.isKinematic);
		Assert.True(lifter.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void CutRopersFallAndTheirSheepFlyOffAlongSplines()
	{
		SheepFly sheep = null;
		// A free, kinematic flying sheep marks a cut roper. No rope may remain within 1 unit of
		// its x, and it must move over ten steps.
		Assert.True(Play.Meet(() => Play.Until(() => (sheep = Play.All<SheepFly>().Find(f => f.transform.parent == null && f.rigidbody.isKinematic)) != null, 60f)));
		Assert.True(GameInfo.GetInstance().GetSheepFly() > 0);
		Assert.Empty(Play.All<SheepRope>().FindAll(r => Mathf.Abs(r.transform.position.x - sheep.transform.position.x) < 1f));
		Vector3 at = sheep.transform.position;
		Engine.Run(10);
		Assert.NotEqual(at, sheep.transform.position);
		Assert.Empty(Engine.Errors);
	}
}
