using System;
using System.Reflection;
using UnityEngine;

/// <summary>The obstacles and pickups of the run: their pool prefabs and the level scenes that hold them.</summary>
public static class ObstacleScenes
{
	/// <summary>The distance (m) from which this area's default scenes come: the runs before are those of the plain scenes.</summary>
	const float FROM = 200f;

	public static void Register()
	{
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
		foreach (string clip in new string[] { "Helmet/helmet", "Objects/MagnetBonus/magnet", "Objects/ShieldBonus/shield", "Objects/Coin/TakeSuper/coin", "Hero/BonusTake/take" })
			Engine.RegisterResource("Sounds/" + clip, new AudioClip());

		Level("Survival/Bonuses", SceneInfo.SceneListType.DEFAULT, 30f, 0, FROM, typeof(BonusMagnet), 6f, 3f, typeof(Coin), 10f, 2.6f, typeof(Coin), 11.5f, 2.6f,
			typeof(Coin), 13f, 2.6f, typeof(BonusShield), 16f, 3f, typeof(BonusCoin), 22f, 3f, typeof(BonusHeart), 28f, 3f);
	}

	/// <summary>What the game scene holds of this area.</summary>
	public static void BuildGame(GameObject game)
	{
		// Dropped bonuses (a stomped runner may drop one), and the level-start market's icon material
		// and the row of hearts the heart bonus fills.
		SceneKit.Add<DropBonus>(game, "maxBonusAngle", 0.05f);
		SceneKit.Add<FM_Controller>(game);
		SceneKit.Add<FM2_LevelStartMarket>(game, "iconMaterial", new Material((Shader)null));
		SceneKit.Add<FM2_AdditionalLifesController>(SceneKit.Node("Hearts", GameObject.FindWithTag("UI_Camera").transform, -6f, 3f, 5f));
	}

	/// <summary>
	/// The player's parts of this area: the magnets of the magnet bonus (or helmet) and of the bought
	/// power-up, and the place on his head that wears the saved helmet.
	/// </summary>
	internal static void PlayerParts(GameObject root)
	{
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

	/// <summary>A coin, on the layer the magnets pull.</summary>
	internal static GameObject Coin()
	{
		GameObject root = SceneKit.Add<Cmp_CoinCollision>(GameScenes.Pooled<Coin>("Coin", "Coin", 10, new Vector3(0.8f, 0.8f, 1f), false)).gameObject;
		SceneKit.Add<Cmp_CoinVisual>(SceneKit.Node("visual", root.transform));
		root.layer = LayerMask.NameToLayer("_obstacles/Coin");
		return root;
	}

	/// <summary>The mega coin (worth ten), silent or with applause; also what the pool gives when a bonus is not to be.</summary>
	static GameObject MegaCoin(bool applause)
	{
		GameObject root = GameScenes.Pooled<MegaCoin>(applause ? "MegaCoinSound" : "MegaCoin", "Coin", 2, new Vector3(1.2f, 1.2f, 1f), false);
		root.layer = LayerMask.NameToLayer("_obstacles/Coin");
		SceneKit.Add<Cmp_MegaCoinCollision>(root);
		SceneKit.Add<Cmp_MegaCoinVisual>(SceneKit.Node("visual", root.transform));
		return SceneKit.Add<MegaCoin>(root, "needApplause", applause, "pEffect", SceneKit.Add<ParticleSystem>(SceneKit.Node("sparks", root.transform)), "pEffCount", 10).gameObject;
	}

	/// <summary>
	/// A level scene of a group (the generator switches groups at its difficulty steps): its length,
	/// the speed (hundredths of the speed coefficient) and distance from which it may come, and its
	/// objects laid out from its left edge (x, y after each): a type, or a type with its fields
	/// (name, value pairs; "scale" scales the object).
	/// </summary>
	static void Level(string path, SceneInfo.SceneListType list, float length, int fromSpeed, float fromDistance, params object[] items)
	{
		Engine.RegisterResource("Scenes/" + path, Engine.Prefab(() =>
		{
			GameObject root = SceneKit.Node(path, null);
			SceneKit.Add<SceneInfo>(root, "size", new Vector2(length, 10f), "perseySpeed", fromSpeed, "createFromDistance", fromDistance, "listType", list);
			for (int i = 0; i < items.Length; i += 3)
			{
				object[] what = items[i] as object[] ?? new object[] { items[i] };
				GameObject go = SceneKit.Node(((Type)what[0]).Name, root.transform, (float)items[i + 1], (float)items[i + 2]);
				Component c = go.AddComponent((Type)what[0]);
				for (int k = 1; k < what.Length; k += 2)
					if ((string)what[k] == "scale") go.transform.localScale = (Vector3)what[k + 1]; else Engine.Set(c, (string)what[k], what[k + 1]);
			}
			return root;
		}));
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
		foreach (float x in new float[] { -0.6f, 0.6f })
			SceneKit.Add<BonusWing>(SceneKit.Sprite(x < 0f ? "leftWing" : "rightWing", root.transform, 0.6f, 0.4f, x, 0.2f).gameObject);
		SceneKit.Add<Cmp_BonusVisual>(root, "screenPosition", new Vector2(6f, 3.5f));
		return root;
	}
}
