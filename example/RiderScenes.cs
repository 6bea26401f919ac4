using System;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The rider modes, as their prefab files would hold them: the sheep, the sheep bag, the sheep
/// corpse and the sheep rider; the bull man, his timer, the flying bull, the bull rider and the
/// fallen bull; the slingshot's sheep bullet; and the level scenes with a sheep, a sheep bag and a
/// bull man. RideBoth is the example's ride of both mounts.
/// </summary>
public static class RiderScenes
{
	static readonly Vector3 SHEEP = new Vector3(1.4f, 1f, 1f);

	public static void Register()
	{
		// A start is a new process: the times the bull men and the bags keep across levels are as a
		// process begins with them.
		typeof(BullMan).GetField("lastBullTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, -4f);
		typeof(SheepBag).GetField("lockEndTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, -1f);
		// The project's layers: the flying bull passes through what lies on the track (Default).
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("_other/Bull"), 0);
		GameScenes.AddToPool("_obstacles/Sheep", () => GameScenes.Pooled<Sheep>("Sheep", "Sheep", 2, SHEEP, true, "_obstacles/Sheep"));
		GameScenes.AddToPool("_other/SheepBag", () => GameScenes.Pooled<SheepBag>("SheepBag", "SheepBag", 1, SHEEP, true, "_obstacles/Sheep"));
		// The corpse and the bullet pass through the runner and each other; they land on the ground.
		GameScenes.AddToPool("_other/SheepCorpse", () => GameScenes.Pooled<SheepCorpse>("SheepCorpse", "Untagged", 3, SHEEP, true, "Casper"));
		GameScenes.AddToPool("_other/SheepBullet", () => GameScenes.Pooled<SheepBullet>("SheepBullet", "Untagged", 2, SHEEP, true, "Casper"));
		GameScenes.AddToPool("_persey/PlayerSheepRider", SheepRider);
		GameScenes.AddToPool("_obstacles/BullMan", BullMan);
		GameScenes.AddToPool("_other/BullTimer", BullTimer);
		GameScenes.AddToPool("_other/Bull", Bull);
		GameScenes.AddToPool("_persey/PlayerBullRider", BullRider);
		GameScenes.AddToPool("_other/BullFalled", BullFalled);
		// The sheep helmet of the catalogue: worn, each level (and each revival) starts on a sheep.
		ObstacleScenes.Outfit<HelmetSheep>("HelmetSheep", 0);

		// The rider scenes come from 200 m on, twice as often as a plain one, the bull man's six times (a sheep
		// waits where the bull will come); on the sheep line, a bag, and runners for the sheep rider to run into.
		GameScenes.Scene("Survival/Sheep", 30f, 0, 200f, typeof(Coin), 4f, 2.6f, typeof(Coin), 5.5f, 2.6f, typeof(Sheep), 14f, 2f, typeof(Coin), 24f, 2.6f);
		GameScenes.Scene("Survival/BullMan", 36f, 0, 200f, typeof(BullMan), 6f, 2.75f, typeof(Coin), 18f, 2.6f, typeof(Sheep), 32f, 2f);
		GameScenes.Scene("SurvivalSheepLine/SheepBag", 24f, 0, 200f, typeof(SheepBag), 8f, 2f, typeof(Barrier), 18f, 2.5f);
		GameScenes.Scene("SurvivalSheepLine/Runners", 24f, 0, 0f, typeof(Runner), 4f, 2.5f, typeof(Runner), 10f, 2.5f, typeof(Coin), 18f, 2.6f);
		foreach (string scene in new string[] { "Survival/Sheep", "Survival/BullMan", "SurvivalSheepLine/SheepBag" })
			Engine.Set(((GameObject)Resources.Load("Scenes/" + scene)).GetComponent<SceneInfo>(), "priority", scene == "Survival/BullMan" ? 12 : 4);
	}

	/// <summary>What the game scene holds of this area: nothing beyond the pool's prefabs.</summary>
	public static void BuildGame(GameObject game)
	{
	}

	// ---- prefabs ----

	/// <summary>
	/// The hero on the sheep: body, capsule (its size on the ground) and logic on the root; the look
	/// (body model, cape, head on a rotator) below; the slingshot's arrow.
	/// </summary>
	static GameObject SheepRider()
	{
		GameObject root = GameScenes.Pooled<PlayerSheepRider>("PlayerSheepRider", "PlayerSheepRider", 1, Vector3.zero, true);
		SceneKit.Add<CapsuleCollider>(root, "center", new Vector3(-0.04f, 0.09f, 0f), "height", 2.34f);
		GameObject visual = SceneKit.Node("visual", root.transform);
		GameScenes.Model("body", visual, 2, "Run1", "Run2", "Jump1", SceneKit.Clip("Jump2", 0.8f, false, "inJump2", 0.3f), "JumpPick", "inSerf", "Serf", "Yahoo");
		SceneKit.Add<exSpriteAnimation>(SceneKit.Node("exCloak", visual.transform));
		GameObject head = SceneKit.Node("head", visual.transform);
		Cmp_PlayerSheepRiderHead riderHead = SceneKit.Add<Cmp_PlayerSheepRiderHead>(head,
			"m_eyes", GameScenes.Model("eyes", head, 0, "onBull", "onSheepJump"), "m_face", GameScenes.Model("face", head, 0, "onBull", "onSheepJump", "happy"));
		SceneKit.Add<Cmp_PlayerSheepRiderVisual>(visual, "m_modelHead", riderHead, "cmp_HeadRotator", GameScenes.Model("headRotator", visual, 1));
		SceneKit.Add<PlayerSheepRiderCollision>(root);
		SceneKit.Add<Cmp_PlayerSheepRiderControl>(root);
		SceneKit.Add<PlayerSheepRiderSounds>(root);
		SceneKit.Add<Cmp_RunMetersCounter>(root);
		SceneKit.Add<Cmp_SheepRiderMetersCounter>(root);
		SceneKit.Add<Cmp_CameraSticker>(root, "interpolation", AnimationCurve.Linear(0f, 0f, 1f, 1f), "followSpeed", 1f);
		exSprite arrow = SceneKit.Sprite("arrow", root.transform, 1f, 0.3f);
		SceneKit.Add<PlayerSheepRider>(root, "playerArrow", SceneKit.Add<PlayerArrow>(arrow.gameObject, "sprite", arrow));
		return root;
	}

	/// <summary>The bull man: a capsule standing on the ground; his look (model: fall, hit, idle; swinging tail) below.</summary>
	static GameObject BullMan()
	{
		GameObject root = GameScenes.Pooled<BullMan>("BullMan", "BullMan", 1, Vector3.zero, true);
		SceneKit.Add<CapsuleCollider>(root, "height", 2.5f);
		GameObject visual = SceneKit.Node("visual", root.transform);
		GameScenes.Model("mdlBullMan", visual, 0, SceneKit.Clip("fall", 1f, false, "landground", 0.5f), SceneKit.Clip("hit", 0.5f, false), "idle");
		SceneKit.Add<BullManTail>(SceneKit.Node("tail", visual.transform, -0.6f, 0.3f));
		SceneKit.Add<BullManCollision>(root);
		SceneKit.Add<BullManVisual>(visual);
		SceneKit.Add<BullManSounds>(root);
		return root;
	}

	/// <summary>The bull's countdown: a text the UI camera carries.</summary>
	static GameObject BullTimer()
	{
		GameObject root = SceneKit.Font("BullTimer", null).gameObject;
		SceneKit.Add<BullTimer>(root, "m_bufferSize", 1);
		SceneKit.Add<Cmp_BullTimerVisual>(root);
		SceneKit.Add<Cmp_BullTimerSounds>(root);
		return root;
	}

	/// <summary>The bull flies at its height, without gravity, on its own layer; its body reaches down to a runner's head.</summary>
	static GameObject Bull()
	{
		GameObject root = GameScenes.Pooled<Bull>("Bull", "Bull", 1, new Vector3(2.5f, 4f, 1f), false, "_other/Bull");
		root.GetComponent<BoxCollider>().center = new Vector3(0f, -1.4f, 0f);
		return root;
	}

	/// <summary>
	/// The hero flying on the bull: a body without gravity and its logic on the root; the bull's and
	/// the rider's models, the cape and the head below.
	/// </summary>
	static GameObject BullRider()
	{
		GameObject root = GameScenes.Pooled<PlayerBullRider>("PlayerBullRider", "PlayerBullRider", 1, new Vector3(1.5f, 2.3f, 1f), false);
		GameObject visual = SceneKit.Node("visual", root.transform);
		GameScenes.Model("mdlBull", visual, 0, "fly");
		SceneKit.Add<exSpriteAnimation>(SceneKit.Node("exCloak", visual.transform));
		GameObject head = SceneKit.Node("head", visual.transform);
		Cmp_PlayerBullRiderHead riderHead = SceneKit.Add<Cmp_PlayerBullRiderHead>(head, "bullRider", root.GetComponent<PlayerBullRider>(),
			"m_eyes", GameScenes.Model("eyes", head, 0, "onBull"), "m_face", GameScenes.Model("face", head, 0, "onBull"));
		SceneKit.Add<Cmp_PlayerBullRiderVisual>(visual, "m_modelBullRider", GameScenes.Model("rider", visual, 2, "fly"), "m_modelHead", riderHead);
		SceneKit.Add<PlayerBullRiderCollision>(root);
		SceneKit.Add<Cmp_PlayerBullRiderMoveLogic>(root, "yCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
		SceneKit.Add<PlayerBullRiderSounds>(root);
		SceneKit.Add<Cmp_RunMetersCounter>(root);
		SceneKit.Add<Cmp_CameraStickerSlow>(root);
		return root;
	}

	/// <summary>The bull left behind by a landing rider: it slides on, its model playing.</summary>
	static GameObject BullFalled()
	{
		GameObject root = GameScenes.Pooled<BullFalled>("BullFalled", "Untagged", 1, Vector3.zero, false);
		GameObject visual = SceneKit.Node("visual", root.transform);
		GameScenes.Model("mdlBull", visual, 0, "fly");
		SceneKit.Add<Cmp_BullFalledVisual>(visual);
		return root;
	}

	// ---- the example's ride ----

	/// <summary>Whether RideUntil jumps to come down on a sheep or a bag (else it jumps over them).</summary>
	static bool mountSheep = true;

	/// <summary>
	/// Plays the run as Host.Run does, and besides jumps so as to come down on a sheep, a sheep bag or
	/// a bull man standing ahead (the sheep rider only on a bull man), until the condition holds, the
	/// level ends or the seconds pass; true if the condition held.
	/// </summary>
	public static bool RideUntil(Func<bool> condition, float seconds)
	{
		Host.RunUntil(delegate
		{
			PlayObject p = GameInfo.GetInstance().Player;
			Player player = p as Player;
			PlayerSheepRider rider = p as PlayerSheepRider;
			bool jump = player != null && !player.IsFly() && (Host.ObstacleAhead(player, 0.32f) || JumpOnto(p, player.GetColliderBottom(), player.GetVelocityX(), mountSheep));
			Input.SetKey(KeyCode.Space, jump || rider != null && !rider.IsFly() && JumpOnto(p, rider.GetColliderBottom(), rider.GetVelocity().x, false));
			return condition() || !MainThread.GetInstance().IsLevelPlaying;
		}, seconds);
		Input.SetKey(KeyCode.Space, false);
		return condition();
	}

	/// <summary>
	/// True when a jump now (20 up, the project's gravity) brings the runner down on top of a standing
	/// bull man, or of a sheep or a bag when he may mount.
	/// </summary>
	static bool JumpOnto(PlayObject runner, float bottom, float speed, bool mount)
	{
		float g = -Physics.gravity.y;
		foreach (PlayObject o in Object.FindObjectsOfType(typeof(PlayObject)))
		{
			BullMan man = o as BullMan;
			float dx = o.transform.position.x - runner.transform.position.x;
			if (!(mount && (o is Sheep || o is SheepBag) || man != null && !man.IsDead())) continue;
			float top = o.collider.bounds.max.y - bottom;
			float t = (20f + Mathf.Sqrt(Mathf.Max(0f, 400f - 2f * g * top))) / g;
			dx -= speed * t;
			if (dx > -0.45f && dx < 0.45f) return true;
		}
		return false;
	}

	/// <summary>
	/// The example's rides: plays the run (see RideUntil) till the runner has ridden a sheep and a
	/// bull, or the seconds pass, and prints each ride: where it began, the meters ridden and how it
	/// ended. A death on the way is revived by paying, while the coins do; once a sheep is ridden, sheep
	/// are jumped over.
	/// </summary>
	public static void RideBoth(float seconds)
	{
		System.Console.WriteLine("== survival run, first the rides: jump onto a sheep and a bull man till both mounts are ridden");
		GameInfo info = GameInfo.GetInstance();
		PlayObject riding = null;
		float from = 0f, end = Time.time + seconds;
		int rides = 0, bags = 0;
		bool sheep = false, bull = false, timer = false;
		while (RideUntil(delegate
		{
			bool counting = Object.FindObjectOfType(typeof(BullTimer)) != null;
			if (counting && !timer) System.Console.WriteLine("== stomped the bull man at " + (int)info.GetRun() + "M: the bull timer counts down");
			timer = counting;
			PlayObject player = info.Player;
			if (player == riding) return DeathScenes.OfferUp;
			if (riding != null)
				System.Console.WriteLine("== rode the " + (riding is PlayerSheepRider ? "sheep " + (int)(info.SheepMeters - from) : "bull " + (int)(info.BullMeters - from))
					+ "M, then " + Ending(riding, player));
			riding = player is PlayerSheepRider || player is PlayerBullRider ? player : null;
			if (riding is PlayerSheepRider)
			{
				sheep = true;
				mountSheep = false;
				from = info.SheepMeters;
				System.Console.WriteLine("== mounted a sheep at " + (int)info.GetRun() + "M, "
					+ (info.GetRideSheep() > rides ? "landing on it" : info.SheepBagCollision > bags ? "from a sheep bag" : "by the sheep helmet"));
			}
			else if (riding is PlayerBullRider)
			{
				bull = true;
				from = info.BullMeters;
				System.Console.WriteLine("== the bull caught up at " + (int)info.GetRun() + "M: riding it through the air");
			}
			rides = info.GetRideSheep();
			bags = info.SheepBagCollision;
			return sheep && bull && riding == null || DeathScenes.OfferUp;
		}, end - Time.time) && !(sheep && bull && riding == null) && DeathScenes.Revive()) { }
		mountSheep = true;
	}

	static string Ending(PlayObject ridden, PlayObject now)
	{
		if (now is PlayerBullRider) return "the bull caught up";
		if (!(now is Player)) return "the rider fell";
		if (ridden is PlayerBullRider)
			return "landed on foot beside the fallen bull: " + (Object.FindObjectOfType(typeof(BullFalled)) != null);
		return "thrown off, on foot again beside the sheep corpse: " + (Object.FindObjectOfType(typeof(SheepCorpse)) != null);
	}
}
