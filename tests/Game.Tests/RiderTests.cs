using UnityEngine;
using Xunit;

/// <summary>The rider modes, met in a survival run played as the example plays it.</summary>
public class RiderTests
{
	static GameInfo Info { get { return GameInfo.GetInstance(); } }

	static T Find<T>() where T : Object
	{
		return (T)Object.FindObjectOfType(typeof(T));
	}

	[Fact]
	public void LandingOnASheepRidesIt_AHitThrowsTheRiderOffBesideTheCorpse()
	{
		PlayerSheepRider rider = null;
		float run = 0f;
		// A ride that a hit ends (not one that goes on onto a bull).
		Assert.True(Play.Meet(delegate
		{
			int sheep = 0;
			// Mounted by landing on a sheep (not from a bag).
			if (!RiderScenes.RideUntil(() => Info.Player is PlayerSheepRider || (sheep = Play.All<Sheep>().Count) < 0, 60f) || Info.GetRideSheep() != 1) return false;
			rider = (PlayerSheepRider)Info.Player;
			Assert.Equal(sheep - 1, Play.All<Sheep>().Count);
			Assert.Same(rider.GetComponent<Cmp_CameraSticker>(), Cmp_CameraStickerBase.currentCameraSticker);

			// The sheep runs at the run speed; the meters on it are counted apart.
			run = Info.GetRun();
			Engine.Run(30);
			Assert.Equal(PlayerVelocityInfo.Instance.GetVelocity(), rider.GetVelocity().x, 1);
			return RiderScenes.RideUntil(() => !(Info.Player is PlayerSheepRider), 30f) && !(Info.Player is PlayerBullRider);
		}));
		Assert.Equal(Info.GetRun() - run, Info.SheepMeters, 0);
		Assert.True(Info.SheepMeters > 5f);
		Assert.IsType<Player>(Info.Player);
		Assert.False(rider.gameObject.active);
		Assert.InRange(Find<SheepCorpse>().transform.position.x - Info.Player.transform.position.x, -3f, 3f);
	}

	[Fact]
	public void AStompedBullManSetsOffTheTimer_TheBullComesFromBehindFasterThanTheRunner()
	{
		BullTimer timer = null;
		Assert.True(Play.Meet(() => RiderScenes.RideUntil(() => (timer = Find<BullTimer>()) != null, 60f)));
		Assert.Equal(1, Info.BullmanCollision);
		Assert.True(Play.All<BullMan>().Exists(m => m.IsDead()));
		Assert.True(Play.Runner != null ? Play.Runner.GetVelocityY() > 15f : ((PlayerSheepRider)Info.Player).GetVelocity().y > 15f);
		Assert.Same(UIComponentCamera.GetInstance().transform, timer.transform.parent);

		// The whole seconds left run out after two: the bull comes in behind the screen's left edge.
		float start = Time.time;
		Bull bull = null;
		Assert.True(RiderScenes.RideUntil(() => (bull = Find<Bull>()) != null, 3f));
		Assert.Equal(2f, Time.time - start, 1);
		Camera cam = Camera.mainCamera;
		Assert.True(bull.transform.position.x < cam.ScreenToWorldPoint(Vector3.zero).x);
		Assert.Equal(Ground.GetInstance().GetHeighGround() + 5f, bull.transform.position.y, 3);
		Engine.Frame();
		Assert.Equal(1.5f * PlayerVelocityInfo.Instance.GetVelocity(), bull.rigidbody.velocity.x, 1);
		Assert.True(RiderScenes.RideUntil(() => !bull.gameObject.active, 5f));
		Assert.IsType<PlayerBullRider>(Info.Player);
	}

	[Fact]
	public void TheBullCarriesTheRiderThroughTheAir_HeLandsOnFootBesideTheFallenBull()
	{
		Assert.True(Play.Meet(() => RiderScenes.RideUntil(() => Info.Player is PlayerBullRider, 60f)));
		PlayerBullRider rider = (PlayerBullRider)Info.Player;
		float ground = Ground.GetInstance().GetHeighGround();
		Assert.Equal(ground + 5f, rider.transform.position.y, 3);
		Assert.Same(rider.GetComponent<Cmp_CameraStickerSlow>(), Cmp_CameraStickerBase.currentCameraSticker);

		// Ten faster than the run, sinking slowly.
		float run = Info.GetRun();
		Engine.Run(60);
		Assert.Equal(PlayerVelocityInfo.Instance.GetVelocity() + 10f, rider.GetSpeed().x, 0);
		Assert.InRange(rider.GetSpeed().y, -1f, 0f);
		Assert.True(rider.transform.position.y > ground + 3f);
		Assert.True(RiderScenes.RideUntil(() => Info.Player is Player, 10f));
		Assert.Equal(Info.GetRun() - run, Info.BullMeters, 0);
		Assert.True(Info.BullMeters > 50f);
		Assert.False(Play.Runner.IsFly());
		Assert.InRange(Play.Runner.transform.position.x - Find<BullFalled>().transform.position.x, 0f, 0.415f);
	}

	[Fact]
	public void TheSheepHelmetStartsTheRunOnASheep_AStickMetRisingKillsTheRider()
	{
		Play.Boot(1);
		OutfitManager.EarnOutfit((OutfitItem)Resources.Load("_outfit/HelmetSheep", typeof(OutfitItem)), OutfitItemAchieveType.WIN_BATTLE);
		Play.ToRun();
		PlayerSheepRider rider = Assert.IsType<PlayerSheepRider>(Info.Player);

		// Rising (not a stomp), he meets a power lifter's stick: he falls and the sheep lies dead.
		Assert.True(Host.RunUntil(() => !rider.IsFly() && !rider.IsInvulnerable(), 2f));
		Input.SetKey(KeyCode.Space, true);
		Assert.True(Host.RunUntil(() => rider.IsFly() && rider.GetVelocity().y > 5f, 1f));
		Input.SetKey(KeyCode.Space, false);
		PlayObjectStorage.GetInstance().CreatePlayObjectByName("_other/PowerLifterStick", rider.transform.position + new Vector3(0.5f, 1.5f, 0f), Quaternion.identity);
		Assert.True(Host.RunUntil(() => !rider.gameObject.active, 1f));
		Assert.NotNull(Find<PlayerFall>());
		Assert.NotNull(Find<SheepCorpse>());
	}
}
