using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>The obstacles and pickups of the run: their pool prefabs and the level scenes that hold them.</summary>
public static class ObstacleScenes
{
	/// <summary>The distance (m) from which this area's default scenes come: the runs before are those of the plain scenes.</summary>
	const float FROM = 200f;

	public static void Register()
	{
		// The developers' barriers test: the game scene, run with missions off.
		Engine.RegisterScene("RespawnManager_Test", GameScenes.BuildGame);
		GameScenes.AddToPool("_obstacles/Barrier_micro", () =>
		{
			GameObject micro = GameScenes.Barrier();
			micro.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
			return micro;
		});
		GameScenes.AddToPool("_obstacles/Barrier_big", BigBarrier);
		// The power lifter's stick and bags rest on him without touching him.
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("_other/PowerLifterParts"), LayerMask.NameToLayer("_obstacles/PowerLifter"));
		GameScenes.AddToPool("_other/PowerLifterStick", () => LifterPart<PowerLifterStick, Cmp_VisualBase>("PowerLifterStick", 1, new Vector3(6.5f, 0.3f, 1f)));
		GameScenes.AddToPool("_other/PowerLifterBag", () => LifterPart<PowerLifterBag, Cmp_PowerLifterBagVisual>("PowerLifterBag", 2, new Vector3(1.2f, 1.5f, 1f)));
		GameScenes.AddToPool("_obstacles/PowerLifter", PowerLifter);
		GameScenes.AddToPool("_other/Roper", Roper);
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("_obstacles/Coin"), LayerMask.NameToLayer("_obstacles/Ropers"));
		GameScenes.AddToPool("_other/SheepRope", () => SheepPart<SheepRope>("SheepRope", false));
		GameScenes.AddToPool("_other/SheepFly", () => SheepPart<SheepFly>("SheepFly", true));
		GameScenes.AddToPool("_obstacles/Ropers3", () =>
		{
			GameObject ropers = GameScenes.Pooled<Ropers>("Ropers3", "Untagged", 1, Vector3.zero, false);
			ropers.rigidbody.isKinematic = true;
			return ropers;
		});
		GameScenes.AddToPool("_obstacles/MegaCoin", () => MegaCoin(false));
		GameScenes.AddToPool("_obstacles/MegaCoinSound", () => MegaCoin(true));
		GameScenes.AddToPool("_obstacles/bonusMagnet", () => Bonus<BonusMagnet>("bonusMagnet"));
		GameScenes.AddToPool("_obstacles/bonusShield", () => Bonus<BonusShield>("bonusShield"));
		GameScenes.AddToPool("_obstacles/bonusCoin", () => Bonus<BonusCoin>("bonusCoin"));
		GameScenes.AddToPool("_obstacles/bonusHeart", () =>
		{
			GameObject heart = Bonus<BonusHeart>("bonusHeart");
			exSprite icon = SceneKit.Sprite("heartIcon", null, 1f, 1f);
			SceneKit.Add<FM2_BonusLife>(icon.gameObject, "upgradePrices", new int[] { 100, 250, 500 });
			return SceneKit.Add<BonusHeart>(heart, "heart", SceneKit.Add<FM2_Icon>(icon.gameObject)).gameObject;
		});
		Outfit<HelmetMagnet>("HelmetMagnet", 0, 1, 2);
		// The rest of the catalogue, each in the modes its part works in (0 on foot, 1 on the bull, 3 in Hermes'
		// battle): the gliding, bonus, coin and price helmets on foot, the bull's carry on the bull, the battle's on it.
		Outfit<HelmetAntique>("HelmetAntique", 3);
		Outfit<HelmetFootball>("HelmetFootball", 0);
		Outfit<HelmetFootbull>("HelmetFootbull", 1);
		Outfit<HelmetGoldenWing>("HelmetGoldenWing", 0);
		Outfit<HelmetHermes>("HelmetHermes", 0);
		Outfit<HelmetIrish>("HelmetIrish", 0);
		Outfit<HelmetPerseyDeffence>("HelmetPerseyDeffence", 3);
		Outfit<HelmetPerseyPower>("HelmetPerseyPower", 3);
		Outfit<HelmetPiggyBank>("HelmetPiggyBank", 0);
		Outfit<HelmetPirate>("HelmetPirate", 0);
		Outfit<HelmetPropeller>("HelmetPropeller", 0);
		Outfit<HelmetTrex>("HelmetTrex", 0);
		Outfit<HelmetViking>("HelmetViking", 0);
		Outfit<HelmetX>("HelmetX", 0);
		foreach (string clip in new string[] { "Objects/Ropes/Fall/fall", "Objects/PowerLifter/Fall/fall", "Objects/Runner/Fall/fall", "Helmet/helmet", "Objects/MagnetBonus/magnet", "Objects/ShieldBonus/shield", "Objects/Coin/TakeSuper/coin", "Hero/BonusTake/take" })
			Engine.RegisterResource("Sounds/" + clip, new AudioClip());

		Vector3 micro = new Vector3(0.6f, 0.6f, 1f);
		GameScenes.Scene("Survival/Barriers", SceneInfo.SceneListType.DEFAULT, 30f, 0, FROM, new object[] { typeof(Barrier), "scale", micro }, 5f, 2.1f,
			typeof(BigBarrier), 14f, 3f, new object[] { typeof(Barrier), "scale", micro }, 22f, 2.1f, typeof(Coin), 26f, 2.6f);
		GameScenes.Scene("Survival/BigBarriers", SceneInfo.SceneListType.BARRIERS, 30f, 0, 0f, typeof(BigBarrier), 6f, 3f, typeof(Barrier), 15f, 2.5f,
			typeof(BigBarrier), 24f, 3f);
		GameScenes.Scene("Survival/Lifter", SceneInfo.SceneListType.DEFAULT, 30f, 0, FROM, typeof(Coin), 6f, 2.6f, typeof(PowerLifter), 16f, 3f, typeof(Coin), 26f, 2.6f);
		GameScenes.Scene("Survival/PowerLifters", SceneInfo.SceneListType.POWER, 40f, 0, 0f, typeof(PowerLifter), 10f, 3f, typeof(PowerLifter), 30f, 3f);
		GameScenes.Scene("Survival/Ropers", SceneInfo.SceneListType.DEFAULT, 30f, 0, FROM, typeof(Coin), 6f, 2.6f, typeof(Ropers), 14f, 2.8f, typeof(Coin), 26f, 2.6f);
		GameScenes.Scene("Survival/RopersLine", SceneInfo.SceneListType.ROPER, 40f, 0, 0f, typeof(Ropers), 10f, 2.8f, typeof(Ropers), 28f, 2.8f);
		GameScenes.Scene("Survival/Bonuses", SceneInfo.SceneListType.DEFAULT, 30f, 0, FROM, typeof(BonusMagnet), 6f, 3f, typeof(Coin), 10f, 2.6f, typeof(Coin), 11.5f, 2.6f,
			typeof(Coin), 13f, 2.6f, typeof(BonusShield), 16f, 3f, typeof(BonusCoin), 22f, 3f, typeof(BonusHeart), 28f, 3f);
	}

	/// <summary>The example's part: prints what the run meets of this area, as it comes.</summary>
	public static void Watch()
	{
		new GameObject("RunWatcher").AddComponent<RunWatcher>();
	}

	/// <summary>What the game scene holds of this area.</summary>
	public static void BuildGame(GameObject game)
	{
		// Dropped bonuses (a stomped runner may drop one), and the level-start market's icon material
		// and the row of hearts the heart bonus fills.
		SceneKit.Add<DropBonus>(game, "maxBonusAngle", 0.05f);
		SceneKit.Add<FM_Controller>(game);
		// The bursts of the power lifter's bags.
		SceneKit.Add<EffectManager>(game, "effects", new Transform[] { Effect("PowerSheepExplosion"), Effect("EffectSheepBang") });
		// The lost cape comes back after a while; the one seen falling.
		SceneKit.Add<PlayerCloakController>(game);
		GameObject lost = SceneKit.Node("LostCloak", null);
		SceneKit.Add<LostCloak>(lost, "sprite", SceneKit.Add<exSpriteAnimation>(lost));
		SceneKit.Add<FM2_LevelStartMarket>(game, "iconMaterial", new Material((Shader)null));
		SceneKit.Add<FM2_AdditionalLifesController>(SceneKit.Node("Hearts", GameObject.FindWithTag("UI_Camera").transform, -6f, 3f, 5f));
	}

	/// <summary>
	/// The player's parts of this area: the magnets of the magnet bonus (or helmet) and of the bought
	/// power-up, and the place on his head that wears the saved helmet.
	/// </summary>
	internal static void PlayerParts(GameObject root)
	{
		Transform visual = root.transform.FindChild("visual");
		SceneKit.Add<Cmp_Cloak>(visual.FindChild("exCloak").gameObject, "anchorTransform", visual);
		SceneKit.Add<OutfitLinker>(SceneKit.Node("helmet", root.transform.FindChild("visual").FindChild("head"), 0f, 0.5f));
		SceneKit.Add<Cmp_CoinMagnit>(root);
		SceneKit.Add<Cmp_CoinMagnetPowerUp>(root);
	}

	/// <summary>The thrown helmet's parts: what it hits, the dust of its look where it lands, its sound.</summary>
	internal static void HelmetParts(GameObject root)
	{
		SceneKit.Add<HelmetCollision>(root);
		SceneKit.Add<Cmp_HelmetSounds>(root);
		SceneKit.Add<HelmetVisual>(SceneKit.Sprite("visual", root.transform, 0.6f, 0.6f).gameObject);
	}

	/// <summary>
	/// A helmet of the outfit catalogue (Resources "_outfit"): its picture, and what wearing it does,
	/// a HelmetBase working in the modes given (0 player, 1 bull rider, 2 sheep rider, 3 Hermes fight).
	/// </summary>
	internal static void Outfit<T>(string name, params int[] modes) where T : HelmetBase
	{
		Engine.RegisterResource("_outfit/" + name, Engine.Prefab(() =>
		{
			Array m = Array.CreateInstance(typeof(HelmetBase).GetNestedType("PlayerMode", BindingFlags.NonPublic), modes.Length);
			for (int i = 0; i < modes.Length; i++) m.SetValue(Enum.ToObject(m.GetType().GetElementType(), modes[i]), i);
			GameObject bonus = SceneKit.Node(name + "Bonus", null);
			SceneKit.Add<T>(bonus, "playerModes", m);
			return SceneKit.Add<OutfitItem>(SceneKit.Sprite(name, null, 1f, 0.6f).gameObject, "outfitName", name, "bonus", bonus.transform).gameObject;
		}).GetComponent<OutfitItem>());
	}

	/// <summary>
	/// The cape the runner loses on a hit: it flies off along its loss curves with flapping wings;
	/// when it comes back it chases him high up, and touching it (on the coins' layer) puts it back
	/// on. Its look sways a body with three hanging parts.
	/// </summary>
	internal static GameObject Cloak()
	{
		GameObject root = SceneKit.Node("bonusCloak", null);
		SceneKit.Add<Rigidbody>(root).isKinematic = true;
		BoxCollider box = SceneKit.Add<BoxCollider>(root, "size", new Vector3(1.5f, 1.5f, 2f));
		exSprite fx = SceneKit.Sprite("WingFX", null, 1f, 1f);
		SceneKit.Add<Cmp_BonusWingFX>(fx.gameObject, "selfSprite", fx);
		AnimationCurve line = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		Cmp_BonusCloak cloak = SceneKit.Add<Cmp_BonusCloak>(root, "m_bufferSize", 1, "selfCollider", box, "fxPrefab", fx.gameObject,
			"curvePositionX", line, "curvePositionY", line, "curveAngle", line,
			"leftWing", SceneKit.Add<BonusWing>(SceneKit.Sprite("leftWing", root.transform, 1f, 1f).gameObject),
			"rightWing", SceneKit.Add<BonusWing>(SceneKit.Sprite("rightWing", root.transform, 1f, 1f).gameObject));
		SceneKit.Add<Cmp_BonusCloakCollision>(root, "playObject", cloak);
		GameObject body = SceneKit.Node("body", root.transform);
		object[] parts = new object[18];
		string[] names = { "middle", "left", "right" };
		for (int i = 0; i < 3; i++)
		{
			exSprite part = SceneKit.Sprite(names[i], body.transform, 0.6f, 1f, 0.5f * i - 0.5f, 0f);
			parts[6 * i] = names[i] + "Transform"; parts[6 * i + 1] = part.transform;
			parts[6 * i + 2] = names[i] + "Sprite"; parts[6 * i + 3] = part;
			parts[6 * i + 4] = names[i] + "Weight";
			parts[6 * i + 5] = SceneKit.Add<Cmp_CloakWeight>(SceneKit.Node(names[i] + "Weight", root.transform, 0.5f * i - 0.5f, -1f), "anchor", part.transform);
		}
		SceneKit.Add<Cmp_BonusCloakVisual>(root, parts);
		SceneKit.Add<Cmp_BonusCloakVisual>(root, "body", body.transform);
		return root;
	}

	/// <summary>
	/// The big barrier: a post held in place with two planks joined across the way; running into a
	/// plank costs the cape (or the life) and breaks it: the post tips over and the planks fly off.
	/// </summary>
	static GameObject BigBarrier()
	{
		GameObject root = GameScenes.Pooled<BigBarrier>("BigBarrier", "Untagged", 2, new Vector3(0.4f, 3f, 1f), true);
		Rigidbody[] planks = new Rigidbody[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject plank = SceneKit.Node("plank" + i, root.transform, 0.4f, i * 1.2f - 0.6f, 0f, "BigBarrier");
			SceneKit.Add<BoxCollider>(plank, "size", new Vector3(0.3f, 1f, 1f));
			planks[i] = SceneKit.Add<Rigidbody>(plank);
		}
		BigBarrier big = SceneKit.Add<BigBarrier>(root, "additionalColliders", new GameObject[] { planks[0].gameObject, planks[1].gameObject },
			"additionalBodies", planks, "bodyConnectToJoints", root.rigidbody);
		foreach (Rigidbody plank in planks) SceneKit.Add<BIgBarrierCollision>(plank.gameObject, "bigBarrier", big);
		SceneKit.Add<BigBarrierVisual>(SceneKit.Node("visual", root.transform));
		return root;
	}

	/// <summary>
	/// The power lifter: he stands holding his stick and a bag at each end of it (the pool gives him
	/// those); stomped or run into, he falls, drops the bags and lets the stick go.
	/// </summary>
	static GameObject PowerLifter()
	{
		GameObject root = GameScenes.Pooled<PowerLifter>("PowerLifter", "PowerLifter", 1, new Vector3(1.5f, 2.7f, 1f), false);
		root.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		SceneKit.Add<PowerLifterCollision>(root);
		SceneKit.Add<Cmp_PowerLifterSounds>(root);
		GameObject visual = SceneKit.Sprite("visual", root.transform, 1.5f, 2.7f).gameObject;
		SceneKit.Add<exSpriteAnimation>(visual);
		SceneKit.Add<Cmp_PowerLifterVisual>(visual);
		return root;
	}

	/// <summary>The power lifter's stick or a bag: a body held still until he falls, and its look.</summary>
	static GameObject LifterPart<T, V>(string name, int buffer, Vector3 size) where T : PlayObject where V : Cmp_VisualBase
	{
		GameObject root = GameScenes.Pooled<T>(name, name, buffer, size, true, "_other/PowerLifterParts");
		root.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		SceneKit.Add<V>(SceneKit.Sprite("visual", root.transform, size.x, size.y).gameObject);
		return root;
	}

	/// <summary>A roper: he holds one end of the sheep line; run into (not stomped), he cuts it and falls.</summary>
	static GameObject Roper()
	{
		// Narrower than his step (m_length) less the line's sway, so his own sheep never touch him.
		GameObject root = GameScenes.Pooled<Roper>("Roper", "Ropers", 2, new Vector3(0.7f, 2f, 1f), false);
		root.rigidbody.isKinematic = true;
		SceneKit.Add<Roper>(root, "m_length", 1f);
		SceneKit.Add<RoperCollision>(root);
		GameObject visual = SceneKit.Sprite("visual", root.transform, 0.8f, 2f).gameObject;
		// He stands swaying through three poses, the sheep line swaying with him.
		exSpriteAnimClip stay = new exSpriteAnimClip();
		stay.name = "anim_roper_stay";
		stay.wrapMode = exSpriteAnimClip.WrapMode.Loop;
		stay.fps = 3f;
		for (int i = 0; i < 3; i++) stay.frameInfos.Add(new exSpriteAnimClip.FrameInfo());
		SceneKit.Add<exSpriteAnimation>(visual).animations.Add(stay);
		SceneKit.Add<Cmp_RoperVisual>(visual);
		return root;
	}

	/// <summary>A sheep of the ropers' line, hanging (held still) or thrown (flying along a spline, then falling).</summary>
	static GameObject SheepPart<T>(string name, bool flies) where T : PlayObject
	{
		GameObject root = GameScenes.Pooled<T>(name, name, 5, new Vector3(1f, 1f, 1f), flies, "_obstacles/Ropers");
		root.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
		SceneKit.Sprite("sprite", root.transform, 1f, 1f);
		if (flies) SceneKit.Add<Cmp_SheepFlySplineGuid>(root);
		else SceneKit.Add<SheepRope>(root, "m_length", 1f);
		return root;
	}

	/// <summary>
	/// A runner of the track: body and capsule, the move logic that runs him and jumps what lies
	/// ahead, his tumble when knocked down, his look (run, jump and fall clips; head and face) and
	/// the sound of his fall.
	/// </summary>
	internal static GameObject Runner()
	{
		GameObject root = GameScenes.Pooled<Runner>("Runner", "Runner", 8, Vector3.zero, true, "_obstacles/Runner");
		root.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
		SceneKit.Add<CapsuleCollider>(root, "height", 2f, "radius", 0.3f);
		SceneKit.Add<Cmp_RunnerMoveLogic>(root);
		SceneKit.Add<Cmp_RunnerCollisionRotation>(root, "m_headColliderRotation", SceneKit.Node("head", root.transform, 0f, 0.7f).transform);
		SceneKit.Add<Cmp_RunnerSounds>(root);
		GameObject visual = SceneKit.Node("visual", root.transform);
		ModelSheme model = GameScenes.Model("runner", visual, 0, "run", "run2", "run3", "jump", SceneKit.Clip("fall", 0.6f, false, "landground", 0.4f));
		SceneKit.Add<ModelSheme>(model.gameObject, "namedObjects", new Transform[] { SceneKit.Node("head", model.transform).transform,
			SceneKit.Drawn("face", model.transform, SceneKit.Quad(0.4f, 0.4f)).transform });
		SceneKit.Add<Cmp_RunnerVisual>(visual);
		return root;
	}

	/// <summary>A coin, on the layer the magnets pull.</summary>
	internal static GameObject Coin()
	{
		GameObject root = SceneKit.Add<Cmp_CoinCollision>(GameScenes.Pooled<Coin>("Coin", "Coin", 10, new Vector3(0.8f, 0.8f, 1f), false, "_obstacles/Coin")).gameObject;
		SceneKit.Add<Cmp_CoinVisual>(SceneKit.Node("visual", root.transform));
		return root;
	}

	/// <summary>The mega coin (worth ten), silent or with applause; also what the pool gives when a bonus is not to be.</summary>
	static GameObject MegaCoin(bool applause)
	{
		GameObject root = GameScenes.Pooled<MegaCoin>(applause ? "MegaCoinSound" : "MegaCoin", "Coin", 2, new Vector3(1.2f, 1.2f, 1f), false, "_obstacles/Coin");
		SceneKit.Add<Cmp_MegaCoinCollision>(root);
		SceneKit.Add<Cmp_MegaCoinVisual>(SceneKit.Node("visual", root.transform));
		return SceneKit.Add<MegaCoin>(root, "needApplause", applause, "pEffect", SceneKit.Add<ParticleSystem>(SceneKit.Node("sparks", root.transform)), "pEffCount", 10).gameObject;
	}

	/// <summary>An effect the EffectManager spawns by name.</summary>
	static Transform Effect(string name)
	{
		return Engine.Prefab(() => SceneKit.Add<DustCloud>(SceneKit.Sprite(name, null, 1f, 1f).gameObject).gameObject).transform;
	}

	/// <summary>
	/// A bonus: the body that carries it, its picture first (a trigger the player collects it
	/// through) with flapping wings beside, and the look that flies it to the screen when collected.
	/// </summary>
	static GameObject Bonus<T>(string name) where T : Bonus
	{
		GameObject root = GameScenes.Pooled<T>(name, "Bonus", 1, Vector3.zero, false);
		exSprite picture = SceneKit.Sprite("picture", root.transform, 1f, 1f);
		SceneKit.Add<BoxCollider>(picture.gameObject, "isTrigger", true, "size", new Vector3(1.2f, 1.2f, 1f));
		picture.gameObject.layer = LayerMask.NameToLayer("_obstacles/Bonus");
		foreach (float x in new float[] { -0.6f, 0.6f })
			SceneKit.Add<BonusWing>(SceneKit.Sprite(x < 0f ? "leftWing" : "rightWing", root.transform, 0.6f, 0.4f, x, 0.2f).gameObject);
		SceneKit.Add<Cmp_BonusVisual>(root, "screenPosition", new Vector2(6f, 3.5f));
		return root;
	}
}

/// <summary>The example's eye on the run: a line for each thing met, with the distance it was met at.</summary>
public class RunWatcher : MonoBehaviour
{
	readonly Dictionary<string, int> seen = new Dictionary<string, int>();

	void Update()
	{
		GameInfo g = GameInfo.GetInstance();
		Say("barrier hit, it tips over", g.BarrierCollision);
		Say("big barrier run into, it breaks", g.BigBarrierCollision);
		Say("runner knocked down, he falls", g.GetDeadRunner());
		Say("power lifter felled, his bags and stick drop", g.GetDeadPowerLifter());
		Say("ropers' line cut, sheep flying off", g.GetSheepFly());
		Say("mega coin taken (+10)", g.MegaCoinCount);
		Say("cape lost", PlayerCloakLife.CloakLost ? 1 : 0);
		Say("the cape came back", Returned(UnityEngine.Object.FindObjectsOfType(typeof(Cmp_BonusCloak))));
		Say("cape caught back", g.CapeCollectCount);
		Say("magnet bonus taken, coins pulled in", Taken(BonusMagnet.Instance));
		Say("shield bonus taken", Taken(BonusShield.Instance));
		Say("coin bonus taken", Taken(BonusCoin.Instance));
		Say("heart bonus taken (extra life)", Taken(BonusHeart.Instance));
		Say("a bonus dropped by a runner the sheep rider met", ((System.Collections.ICollection)Engine.Get(DropBonus.Instance, "bonuses")).Count);
	}

	static int Taken(Bonus bonus)
	{
		return bonus != null && bonus.State == Bonus.States.Activated ? 1 : 0;
	}

	/// <summary>1 while a cape chases the runner high up (its collider is on only then).</summary>
	static int Returned(UnityEngine.Object[] capes)
	{
		foreach (Cmp_BonusCloak c in capes) if (c.collider.enabled && c.transform.position.y > 5f) return 1;
		return 0;
	}

	void Say(string what, int count)
	{
		int was;
		seen.TryGetValue(what, out was);
		seen[what] = count;
		if (count > was) System.Console.WriteLine("   " + (int)GameInfo.GetInstance().GetRun() + "M: " + what + (count > 1 ? " (" + count + ")" : ""));
	}
}
