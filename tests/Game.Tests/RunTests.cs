/*
 * Plays survival runs through the real start and checks the run itself: start and end events,
 * pausing, how scenes and the record statue are laid ahead, the play-object pool, spawning, speed,
 * jumps and glides, the cape and the second hit, the slingshot, animations and sounds, saved
 * totals, combos, the camera and the lost helmet. Each case starts with Play.IntoRun, or Boot then
 * ToRun, and steps the engine by frames, step counts or seconds. It checks positions, speeds and
 * payouts against formulas worked out in the case.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The survival run, played the way the example plays it.</summary>
public class RunTests
{
	/// <summary>Where the runner's centre rests: the ground's top, half the landing margin, the capsule's bottom offset.</summary>
	const float STAND_Y = 1.5f + 0.005f + 1.15f;

	[Fact]
	public void LevelStartsInSurvivalAndTheDeathEndsIt()
	{
		Play.IntoRun(4);
		LevelController lc = LevelController.Instance;
		Assert.True(MainThread.GetInstance().IsLevelPlaying);
		Assert.Same(lc.SurvivalGenerator, lc.CurrentGenerator);
		Assert.True(GameInfo.GetInstance().IsSurvival);
		Play.Listener heard = new Play.Listener();
		// The listener records event names in arrival order, so the death must come as start,
		// death, then level end.
		MainThread.GetInstance().AddListener(heard);

		Assert.True(Host.Run(0f, 30f));
		Assert.Equal(new[] { "PlayerDeathStart", "PlayerDeath", "LevelEnd" }, heard.Heard);
		// Once the level ends no generator is current and the session time stops counting, so
		// thirty more steps leave it unchanged.
		Assert.Null(lc.CurrentGenerator);
		float session = lc.GameSessionTime;
		Engine.Run(30);
		Assert.Equal(session, lc.GameSessionTime);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PauseStopsTimeAndTheRunUntilResume()
	{
		Play.IntoRun(4);
		Host.Tap((Component)Object.FindObjectOfType(typeof(InGamePauseButton)));
		Assert.Equal(0f, Time.timeScale);
		Vector3 at = Play.Runner.transform.position;
		// With the time scale at 0, steps still run but the runner does not move; back at 1,
		// thirty steps carry him more than 3 units.
		Engine.Run(30);
		Assert.Equal(at, Play.Runner.transform.position);
		Assert.Equal(1, GameInfo.GetInstance().PauseCount);

		Host.Tap(InGameResume.GetInstance());
		Assert.Equal(1f, Time.timeScale);
		Engine.Run(30);
		Assert.True(Play.Runner.transform.position.x > at.x + 3f);
	}

	[Fact]
	public void ScenesComeAheadOfTheRunnerAndTheStatueStandsAtTheRecord()
	{
		Play.Boot(1);
		// The record is set before the run, so the statue is placed at 150 m.
		LevelLoader.Instance.SetLevelProgress(Constants.LevelPack.SURVIVAL, 0, 150);
		Play.ToRun();
		// The first scene starts 35 in; the level is filled 35 ahead of the runner.
		Play.Until(() => Play.Runner.transform.position.x > 20f, 5f);
		float x = Play.Runner.transform.position.x;
		List<PlayObject> placed = Play.All<PlayObject>().FindAll(o => o is Coin || o is Barrier || o is global::Runner);
		Assert.NotEmpty(placed);
		// Nothing laid out lies before 35, or beyond the runner's x plus 35 ahead plus a 30-unit
		// margin; at runner x 21 that bound is 86.
		placed.ForEach(o => Assert.InRange(o.transform.position.x, 35f, x + 35f + 30f));

		Statue statue = null;
		Assert.True(Play.Until(() => (statue = (Statue)Object.FindObjectOfType(typeof(Statue))) != null, 30f));
		float run = GameInfo.GetInstance().GetRun();
		// When the statue is first found, run + 25 + 10 × speed coefficient lies in 150..152. At a
		// coefficient of 0.1, that means a run of 124 to 126 m.
		Assert.InRange(run + 25f + 10f * PlayerVelocityInfo.Instance.VelocityCoef, 150f, 152f);
		// The statue's x less the run's origin (runner x minus run) must be 150 to one decimal.
		Assert.Equal(150f, statue.transform.position.x - (Play.Runner.transform.position.x - run), 1);
		Assert.True(Play.Until(() => GameInfo.GetInstance().GetRun() >= 151f, 10f));
		Assert.True(ObjectsSourcesStorage.Instance.AudioSourceApplause.isPlaying);
	}

	[Fact]
	public void ADifficultyStepTurnsGroupsOnAndTheirScenesCome()
	{
		// 700 m on, past the first step (600 to 700 m), with the cape on: a group the step turned on lays its scenes.
		SceneInfo scene = null;
		Assert.True(Play.Meet(delegate
		{
			GameInfo.GetInstance().AddRun(700f);
			return Play.Until(delegate
			{
				GameObject laid = (GameObject)Resources.Load("Scenes/" + LevelGeneratorStats.CurrentSceneName);
				// The laid scene's prefab is loaded by name to read its list type. Any non-default
				// type must have its flag on in the generator's groupsEnabled.
				return laid != null && (scene = laid.GetComponent<SceneInfo>()).ListType != SceneInfo.SceneListType.DEFAULT;
			}, 30f);
		}));
		Assert.True(((bool[])Engine.Get(Object.FindObjectOfType(typeof(LevelGenerator)), "groupsEnabled"))[(int)scene.ListType]);
	}

	[Fact]
	public void ThePoolIsFilledBeforeTheRunAndReusesWhatIsLeftBehind()
	{
		Play.IntoRun(3);
		PlayObjectStorage pool = PlayObjectStorage.GetInstance();
		Assert.True(pool.ObjectIsActive("_obstacles/Coin"));
		// The ten coins preloaded are in the pool or already laid out in the first scene.
		Assert.Equal(10, pool.GetComponentsInChildren<Coin>(true).Length + Play.All<Coin>().FindAll(c => c.transform.parent == null).Count);
		// The editor's stray coin is cleaned away; the pawn puts a pooled coin in its place.
		Engine.Run(5);
		Assert.Null(Object.FindObjectOfType(typeof(PlayObjectPawn)));
		// The pawn's spot is (20, 2.6, 0), and the coin now there must be laid out, not pooled.
		Assert.Contains(Play.All<Coin>(), c => c.transform.position == new Vector3(20f, 2.6f, 0f) && c.transform.parent == null);

		Dictionary<Coin, List<float>> seen = new Dictionary<Coin, List<float>>();
		// For 20 s, gathers every coin's distinct x positions; the wait never succeeds and only
		// runs for its time.
		Play.Until(delegate
		{
			foreach (Coin c in Play.All<Coin>())
			{
				if (!seen.ContainsKey(c)) seen[c] = new List<float>();
				float x = c.transform.position.x;
				if (!seen[c].Contains(x)) seen[c].Add(x);
			}
			return false;
		}, 20f);
		int placed = 0;
		foreach (List<float> xs in seen.Values) placed += xs.Count;
		// Each coin counts once per distinct x, so more than seen.Count + 10 means at least eleven
		// re-placements: 12 coins must show at least 23 positions. A coin whose first and last x
		// differ by more than 25 was taken back and laid again further on.
		Assert.True(placed > seen.Count + 10);
		Assert.Contains(seen.Values, xs => xs.Count > 1 && xs[xs.Count - 1] - xs[0] > 25f);
	}

	[Fact]
	public void WhatAwaitsItsReturnWhenTheLevelIsClearedIsPooledOnce_APawnThePoolGivesNothingGoes()
	{
		Play.IntoRun(3);
		Engine.Run(5);
		PlayObjectStorage pool = PlayObjectStorage.GetInstance();
		Vector3 far = Camera.mainCamera.transform.position + new Vector3(500f, 0f, 0f);
		Coin coin = Play.All<Coin>().Find(c => c.transform.parent == null);
		// The coin is set to return after 0.5 s, and the pool is cleared before that happens.
		// After a second the coin must be in the pool exactly once.
		pool.DeactivatePlayObject(coin, 0.5f);
		pool.KillEveryBody();
		Engine.RunSeconds(1f);
		// Emptied, the pool hands the coin out once.
		List<PlayObject> given = new List<PlayObject>();
		while (pool.ObjectIsActive(coin.GetKeyName())) given.Add(pool.CreatePlayObjectByName(coin.GetKeyName(), far, Quaternion.identity));
		// Draws until the key is no longer available, placing each object 500 units ahead of the
		// camera.
		Assert.Single(given.FindAll(c => c == coin));

		// A bonus made only from the pool, with no stand-in, and none left there.
		string key = "_obstacles/bonusMagnet";
		PlayObject made = ((GameObject)PrefabsManager.Instance[key]).GetComponent<PlayObject>();
		// Both flags off leave the pool as the only source for this key, and the loop that follows
		// drains it.
		Engine.Set(made, "m_createIfBufferIsEmpty", false);
		Engine.Set(made, "m_alternativeObjectCreate", false);
		while (pool.ObjectIsActive(key)) pool.CreatePlayObjectByName(key, far, Quaternion.identity, null, true);
		Engine.Set(new GameObject("MagnetPawn").AddComponent<PlayObjectPawn>(), "keyName", key);
		Engine.Run(6);
		// A pawn for the drained key must still remove itself without logging errors.
		Assert.Null(Object.FindObjectOfType(typeof(PlayObjectPawn)));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ThePooledRunnerSpawnsAtTheStartAndLands()
	{
		Play.IntoRun(4);
		Player player = Play.Runner;
		Assert.InRange(player.transform.position.x, 2.9f, 3.5f);
		Assert.Same(player.GetComponent<Cmp_CameraSticker>(), Cmp_CameraStickerBase.currentCameraSticker);
		Assert.True(Play.Until(() => !Play.Runner.IsFly(), 2f, false));
		Assert.Equal(STAND_Y, player.transform.position.y, 3);
		Assert.Equal(RigidbodyConstraints.FreezePositionY, player.rigidbody.constraints & RigidbodyConstraints.FreezePositionY);
	}

	[Fact]
	public void TheSpeedFollowsItsCurveAndATapJumpsAHoldGlides()
	{
		Play.IntoRun(4);
		Play.Until(() => false, 2f, false);
		Player player = Play.Runner;
		float coef = PlayerVelocityInfo.Instance.VelocityCoef;
		// The coefficient grows 0.02 per second since the level loaded, and the speed is 8 + 8.5 ×
		// log2(1 + coefficient). At 2 s the coefficient is 0.04 and the speed about 8.48.
		Assert.Equal(0.02f * Time.timeSinceLevelLoad, coef, 2);
		Assert.Equal(8f + 8.5f * Mathf.Log(1f + coef) / Mathf.Log(2f), player.GetVelocityX(), 2);

		Input.SetKey(KeyCode.Space, true);
		Engine.Frame();
		Assert.True(player.IsFly());
		Assert.Equal(1, GameInfo.GetInstance().JumpCount);
		Assert.True(Play.Until(() => player.GetVelocityY() < -3f, 2f, false));
		// Holding during the fall switches to levitation, which holds the fall at -2.5.
		Input.SetKey(KeyCode.Space, true);
		Engine.Run(5);
		Assert.True(player.IsLevitation);
		Assert.Equal(-2.5f, player.GetVelocityY(), 2);
		Input.SetKey(KeyCode.Space, false);
		Assert.True(Play.Until(() => !player.IsFly(), 3f, false));
		Assert.Equal(STAND_Y, player.transform.position.y, 3);

		// A press held on past the next landing neither jumps again nor counts as a jump.
		Input.SetKey(KeyCode.Space, true);
		Engine.Frame();
		// The press right after the landing is the second jump. Holding it through the next
		// landing and twenty more steps leaves him grounded, with the count at 2.
		Assert.True(Host.RunUntil(() => !player.IsFly(), 5f));
		Engine.Run(20);
		Input.SetKey(KeyCode.Space, false);
		Assert.False(player.IsFly());
		Assert.Equal(2, GameInfo.GetInstance().JumpCount);
	}

	[Fact]
	public void TheFirstHitCostsTheCapeTheNextKills()
	{
		// A run whose first hit is a barrier's.
		Assert.True(Play.Meet(() => Play.Until(() => PlayerCloakLife.CloakLost && GameInfo.GetInstance().Killer is Barrier, 10f, false)));
		Barrier first = (Barrier)GameInfo.GetInstance().Killer;
		Assert.Equal(1, GameInfo.GetInstance().BarrierCollision);
		Assert.Same(Play.Runner, GameInfo.GetInstance().Player);
		// The first hit leaves the runner in control and invulnerable, kills the barrier, turns on
		// its collision effect and shows the cape-lost text.
		Assert.True(Play.Runner.IsInvulnerable());
		Assert.True(first.IsDead());
		Assert.True(first.GetComponent<EffectOnCollision>().enabled);
		Assert.Contains(Play.All<exSpriteFont>(), t => t.text == "CAPE LOST" && t.enabled);

		// The next hit turns the player into a fall. Its killer is another barrier or runner, and
		// by then the first barrier's effect is off.
		Assert.True(Play.Until(() => GameInfo.GetInstance().Player is PlayerFall, 10f, false));
		PlayObject killer = GameInfo.GetInstance().Killer;
		Assert.NotSame(first, killer);
		Assert.True(killer is Barrier || killer is global::Runner);
		Assert.False(first.GetComponent<EffectOnCollision>().enabled);
	}

	[Fact]
	public void TheSlingshotAimsInSlowMotionAndFiresAGrantedSheep_WithoutOneNothingFires()
	{
		Play.IntoRun(4);
		GameInfo.GetInstance().SheepBulletCount = 1;
		Camera cam = Camera.mainCamera;
		// Pressing with a sheep in hand slows time to 0.2. The drag of 100 right and 50 up on
		// screen becomes the pull in world space, flattened in z.
		Engine.Pointer(400f, 300f, true, 1);
		Engine.Frame();
		Assert.Equal(0.2f, Time.timeScale);
		Engine.Pointer(500f, 350f, true, 1);
		Engine.Frame();
		Vector3 pull = cam.ScreenToWorldPoint(new Vector3(500f, 350f, 0f)) - cam.ScreenToWorldPoint(new Vector3(400f, 300f, 0f));
		pull.z = 0f;
		// Power is four times the pull's length, clamped to 20..35. The asserted arrow offset 1.3
		// = 0.3 + 20 / 20 means this pull gives the floor of 20, so the pull is at most 5 units
		// long.
		float power = Mathf.Clamp(pull.magnitude * 4f, 20f, 35f);
		PlayerArrow arrow = Play.Runner.GetComponentInChildren<PlayerArrow>();
		Assert.True(arrow.GetComponent<exSprite>().enabled);
		// The arrow stands off the runner by 0.3 + power / 20 along the pull, and points against it.
		Vector3 local = pull.normalized * (0.3f + power / 20f);
		Assert.Equal(1.3f, arrow.transform.localPosition.magnitude, 3);
		Assert.Equal(local.x, arrow.transform.localPosition.x, 2);
		Assert.Equal(local.y, arrow.transform.localPosition.y, 2);
		// Adding 180 to the pull's angle turns the arrow against the pull; a pull at 26.6 degrees
		// gives an arrow at 206.6.
		Assert.Equal(Mathf.Atan2(local.y, local.x) * Mathf.Rad2Deg + 180f, arrow.transform.localRotation.eulerAngles.z, 0);

		// Let go: the sheep flies off along the pull at that power, with the runner's speed added.
		Engine.Pointer(500f, 350f, false, 1);
		Engine.Frame();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(arrow.GetComponent<exSprite>().enabled);
		Assert.Equal(0, GameInfo.GetInstance().SheepBulletCount);
		SheepBullet sheep = Play.All<SheepBullet>()[0];
		Vector3 shot = pull.normalized * power;
		// The sheep's x speed is the shot's plus the runner's, checked to whole units; its y speed
		// is the shot's alone. Ten steps on, it must be more than 3 units ahead and higher.
		Assert.Equal(shot.x + Play.Runner.GetVelocityX(), sheep.rigidbody.velocity.x, 0);
		Assert.Equal(shot.y, sheep.rigidbody.velocity.y, 3);
		Vector3 from = sheep.transform.position;
		Engine.Run(10);
		Assert.True(sheep.transform.position.x > from.x + 3f && sheep.transform.position.y > from.y);

		// With none left a drag neither slows time nor fires.
		Engine.Pointer(400f, 300f, true, 1);
		Engine.Frame();
		Engine.Pointer(500f, 350f, false, 1);
		Engine.Frame();
		// With the count at 0, time stays at scale 1 and only the first sheep exists.
		Assert.Equal(1f, Time.timeScale);
		Assert.Single(Play.All<SheepBullet>());
	}

	[Fact]
	public void TheRunnerLooksAndSoundsAsHeRunsJumpsAndSpeedsUp()
	{
		Play.IntoRun(4);
		System.Func<ModelSheme> body = () => Play.Runner.transform.FindChild("visual").FindChild("body").GetComponent<ModelSheme>();
		System.Func<ModelSheme> eyes = () => Play.Runner.GetComponentInChildren<Cmp_PlayerVHead>().transform.FindChild("eyes").GetComponent<ModelSheme>();
		Play.Until(() => false, 1f, false);
		Assert.Equal("run1", body().GetCurAnimStateName());
		Assert.True(PlayerSourcesStorage.Instance.AudioSourceStepLeft.isPlaying);
		Assert.True(PlayerSourcesStorage.Instance.AudioSourceLand.isPlaying);

		Input.SetKey(KeyCode.Space, true);
		Engine.Frame();
		Input.SetKey(KeyCode.Space, false);
		Assert.Equal("jump", body().GetCurAnimStateName());
		Assert.Equal("surprise", eyes().GetCurAnimStateName());

		// At a quarter of the top speed the hero gets suspicious: another run, and his lines follow (this run
		// on, or another where Hermes' catch, which makes him angry, doesn't come just then).
		Assert.True(Play.Meet(() =>
		{
			// Seed 1 does nothing in the setup, so the first try goes on in the run already
			// started; later seeds start a new run. The extra frame lets the emotion be read after
			// he reaches 0.26 on the ground.
			bool fast = Play.Until(() => PlayerVelocityInfo.Instance.VelocityCoef >= 0.26f && !Play.Runner.IsFly(), 20f);
			Engine.Frame();
			return fast && PlayerEmotionManager.GetCurrentEmotion() == PlayerEmotions.SUSPICIOUS;
		}, seed => { if (seed > 1) Play.IntoRun(seed); }));
		Assert.Equal(PlayerEmotions.SUSPICIOUS, PlayerSounds.LastEmotion);
		Assert.Equal("run2", body().GetCurAnimStateName());
		Assert.Equal("suspicious", eyes().GetCurAnimStateName());
	}

	[Fact]
	public void MetersAndCoinsOfEachRunAddUpToTheSavedTotals()
	{
		string prefs = System.IO.Path.GetTempFileName();
		try
		{
			float meters = 0f, best = 0f;
			int coins = 0;
			for (int i = 0; i < 2; i++)
			{
				// Both runs share one prefs file, so the second run starts with the first run's
				// coin total.
				Play.IntoRun(2 + i, prefs);
				Assert.Equal(coins, GameInfo.GetInstance().GetTotalCoinInStart());
				Assert.True(Host.Run(15f, 60f));
				GameInfo info = GameInfo.GetInstance();
				// Mega coins count ten each: 20 coins, 5 combo coins, 1 mega and 0 Hermes coins
				// make 35.
				Assert.Equal(info.CoinCount + info.ComboCoinCount + 10 * info.MegaCoinCount + info.HermesCoinCount, info.GetCoin());
				// The timer shows whole seconds since the level loaded, so 27.8 s reads "27 sec".
				Assert.Equal(Mathf.FloorToInt(Time.timeSinceLevelLoad) + " sec", ((exSpriteFont)Engine.Get(Object.FindObjectOfType(typeof(Timer)), "font")).text);
				meters += info.GetRun();
				// The saved total adds each run's coins and mission awards, and the best run in
				// whole metres is the survival record. Metres accumulate in MetersCompleted.
				coins += info.GetCoin() + info.GetTotalCoinObjectives();
				best = Mathf.Max(best, (int)info.GetRun());
				Assert.Equal((int)best, LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0));
				Assert.Equal(meters, PlayerPrefs.GetFloat("MetersCompleted", 0f), 2);
				Assert.Equal(coins, GameInfo.GetTotalCoin());
				Assert.True(TimeCounter.Instance.AirTime > 0.5 && TimeCounter.Instance.AirTime < TimeCounter.Instance.ElapsedTime);
				// Saved so the next IntoRun reads what this run stored.
				PlayerPrefs.Save();
			}
			Assert.True(meters > 100f && coins > 10);
		}
		finally
		{
			System.IO.File.Delete(prefs);
		}
	}

	[Fact]
	public void StompsInARowMakeACombo_TheLandingPaysIt()
	{
		Combo popup = null;
		Assert.True(Play.Meet(() => Play.Until(() => (popup = (Combo)Object.FindObjectOfType(typeof(Combo))) != null, 15f)));
		// While the combo shows, its popup hangs under the UI camera; the point is at least 1 and
		// no combo coins are paid yet.
		Assert.Same(UIComponentCamera.GetInstance().transform, popup.transform.parent);
		int point = ComboManager.GetInstance().GetPoint();
		Assert.True(point >= 1 && GameInfo.GetInstance().ComboCoinCount == 0);

		Assert.True(Play.Until(() => GameInfo.GetInstance().ComboCount == 1, 5f));
		GameInfo info = GameInfo.GetInstance();
		point = info.ComboMax;
		// Pays point² rounded down to a multiple of 5, plus 5 per point: 3 gives 9 - 4 + 15 = 20,
		// and 5 gives 25 - 0 + 25 = 50.
		Assert.Equal(point * point - point * point % 5 + 5 * point, info.ComboCoinCount);
		Assert.Equal(info.CoinCount + info.ComboCoinCount, info.GetCoin());
		Assert.True(Play.Until(() => !popup.gameObject.active, 3f));
		// Once hidden, the popup goes back under the pool.
		Assert.Same(PlayObjectStorage.GetInstance().transform, popup.transform.parent);
	}

	[Fact]
	public void TheCameraLeadsTheRunnerThenFollowsHisFall()
	{
		Play.IntoRun(4);
		Play.Until(() => false, 3f, false);
		Transform cam = Camera.mainCamera.transform;
		Player player = Play.Runner;
		Assert.InRange(cam.position.x - player.transform.position.x, 6f, 7f);
		// k runs from 0 at speed 8 to 1 at speed 16.5, sizing the view between 6.51 and 7.49;
		// speed 12.25 gives k 0.5 and size 7.
		float k = (player.GetVelocityX() - 8f) / 8.5f;
		Assert.Equal(7f * Mathf.Lerp(0.93f, 1.07f, k), Camera.mainCamera.orthographicSize, 1);

		Assert.True(Play.Until(() => GameInfo.GetInstance().Player is PlayerFall, 10f, false));
		PlayObject fall = GameInfo.GetInstance().Player;
		// After the fall, the fall object's sticker takes the camera, which within 3 s sits within
		// a unit of it in x.
		Assert.Same(fall.GetComponent<Cmp_PlayerFallCameraSticker>(), Cmp_CameraStickerBase.currentCameraSticker);
		Play.Until(() => false, 3f, false);
		Assert.InRange(cam.position.x - fall.transform.position.x, -1f, 1f);
	}

	[Fact]
	public void TheLostHelmetFliesWithItsOwnGravityAndRaisesDustWhereItLands()
	{
		Play.IntoRun(4);
		Assert.True(Play.Until(() => Object.FindObjectOfType(typeof(Helmet)) != null, 15f, false));
		Helmet helmet = (Helmet)Object.FindObjectOfType(typeof(Helmet));
		Rigidbody body = helmet.rigidbody;
		Assert.True(body.freezeRotation);
		Vector3 v = body.velocity;
		float fixedTime = Time.fixedTime, time = Time.time;
		// Six steps; if they span 0.1 s of fixed time and 0.1 s of frames, the y speed drops by 5
		// + 2 = 7.
		Engine.Run(6);
		// The engine's gravity each fixed step, and 20 more each frame.
		Assert.Equal(v.y - 50f * (Time.fixedTime - fixedTime) - 20f * (Time.time - time), body.velocity.y, 2);

		// The helmet's dust (a knocked-down runner raises his own).
		DustCloud cloud = null;
		Assert.True(Play.Until(() => (cloud = Play.All<DustCloud>().Find(d => Mathf.Abs(d.transform.position.x - helmet.transform.position.x) < 2f)) != null, 3f, false));
		exSprite dust = cloud.GetComponent<exSprite>();
		// Thirty steps on, the cloud's alpha lies between 0.3 and 0.7. Forty more and it is
		// destroyed, which Unity's overloaded == reports as null.
		Engine.Run(30);
		Assert.InRange(dust.color.a, 0.3f, 0.7f);
		Assert.False(body.IsSleeping());
		// The body stays awake, frozen in z and in rotation about x and y, and its freeze child is
		// off.
		Assert.Equal(RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY, body.constraints);
		Assert.False(helmet.transform.FindChild("freeze").gameObject.active);
		Engine.Run(40);
		Assert.True(dust == null);
	}
}
