using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The market and the store: the shop's pages (the power-ups; the costume page, where the helmets of
/// the outfit catalogue are tried on a manikin) and its close button, and the developers' store
/// scene (TestGameStorage).
/// </summary>
public static class MarketScenes
{
	/// <summary>The developers' store scene (the game names none).</summary>
	public const string DEV_STORE = "DevStore";

	public static void Register()
	{
		Engine.RegisterScene(DEV_STORE, () => SceneKit.Add<TestGameStorage>(SceneKit.Node("TestGameStorage", null)));
		// A second helmet of the catalogue for the costume page, beside the magnet one: it doubles the combo's coins.
		ObstacleScenes.Outfit<HelmetCoin>("HelmetCoin", 0);
	}

	/// <summary>What the game scene holds of this area.</summary>
	public static void BuildGame(GameObject game)
	{
	}

	/// <summary>
	/// The shop's pages under its panel, a row each item (a tap takes it): the power-ups (the quick
	/// start sold for money through the portal, the others for coins), the costume page (a row for
	/// each helmet of the catalogue and the manikin that tries it on), and the close button.
	/// </summary>
	public static void BuildPages(Transform market)
	{
		Transform powerUps = MenuScenes.BuildPowerUps(market);
		powerUps.localPosition = new Vector3(-4f, 0f, 0f);
		List<FM_Item> rows = new List<FM_Item>();
		foreach (Transform row in powerUps) rows.Add(Row<FM_Item>(row.gameObject, rows.Count, 5f));
		SceneKit.Add<AppStoreItem>(powerUps.FindChild("FM2_QuickStart").gameObject, "productIdentifier", "com.elsarex.sh.quickstart_pack");
		SceneKit.Add<FM_Category>(powerUps.gameObject, "items", rows.ToArray(), "categoryName", "Power-ups");

		GameObject costumes = SceneKit.Node("Costumes", market, 3.5f, 0f);
		ModelSheme model = GameScenes.Model("Manikin", costumes, 2, PerseyManikin.ANIM_NAME_RUN, SceneKit.Clip(PerseyManikin.ANIM_NAME_JUMP, 0.5f, false));
		model.transform.localPosition = new Vector3(0f, -3f, 0f);
		SceneKit.Add<PerseyExCloakSetter>(model.gameObject, "m_exCloak", SceneKit.Add<exSpriteAnimation>(SceneKit.Sprite("Cloak", model.transform, 1f, 1f).gameObject));
		PerseyManikin manikin = SceneKit.Add<PerseyManikin>(costumes, "manikinModel", model,
			"outfitHelmetLinker", SceneKit.Add<OutfitLinker>(SceneKit.Node("Head", model.transform, 0f, 1f)));
		List<FM_Item> helmets = new List<FM_Item>();
		foreach (OutfitItem outfit in Resources.LoadAll("_outfit", typeof(OutfitItem)))
			helmets.Add(Row<FM_OutfitItem>(SceneKit.Node(outfit.outfitName, costumes.transform), helmets.Count, 3f,
				"displayName", outfit.outfitName, "outfit", outfit, "manikin", manikin));
		SceneKit.Add<FM_Category>(costumes, "items", helmets.ToArray(), "categoryName", "Costumes");

		SceneKit.Add<MarketCloseButton>(SceneKit.Sprite("Close", market, 1f, 1f, 6.5f, 4f).gameObject);
	}

	/// <summary>
	/// The example's market visit: a new start (the run's coins kept in the prefs file) opens the
	/// market from the menu, buys upgrades while the coins pay for them, tries one they don't, and
	/// closes the market.
	/// </summary>
	public static void Visit(string prefs)
	{
		PlayerPrefs.Save();
		Host.Start(prefs);
		Engine.Run(12);
		System.Console.WriteLine("== a new start: open the market from the menu with " + GameInfo.GetTotalCoin() + " coins");
		Host.Tap((Component)Object.FindObjectOfType(typeof(MainMenuShowMoreButton)));
		Engine.RunSeconds(1f);
		Host.Tap((Component)Object.FindObjectOfType(typeof(MainMenuMarketButton)));
		System.Console.WriteLine("== market open: " + MarketPlace.Instance.IsShowed + ", coins shown: " + MarketPlace.Instance.GetComponentInChildren<exSpriteFont>().text);
		FM2_PowerUpBase row;
		while ((row = Upgrade(true)) != null)
		{
			Host.Tap(row);
			System.Console.WriteLine("== bought " + row.DisplayName + " level " + row.CurrentUpgradeIndex + "; coins left " + GameInfo.GetTotalCoin());
		}
		row = Upgrade(false);
		if (row != null)
		{
			Host.Tap(row);
			System.Console.WriteLine("== tried " + row.DisplayName + " for " + NextPrice(row) + ": level still " + row.CurrentUpgradeIndex
				+ ", the dialog says \"" + MarketDialog.Instance.GetComponentInChildren<exSpriteFont>().text + "\"");
		}
		else System.Console.WriteLine("== every level is bought");
		Host.Tap((Component)Object.FindObjectOfType(typeof(MarketCloseButton)));
		System.Console.WriteLine("== market closed: " + !MarketPlace.Instance.IsShowed);
	}

	/// <summary>The first power-up row sold for coins whose next level the coins pay for (or, affordable false, don't).</summary>
	static FM2_PowerUpBase Upgrade(bool affordable)
	{
		foreach (FM2_PowerUpBase p in Object.FindObjectsOfType(typeof(FM2_PowerUpBase)))
			if (p.GetComponent<AppStoreItem>() == null && NextPrice(p) >= 0 && (NextPrice(p) <= GameInfo.GetTotalCoin()) == affordable) return p;
		return null;
	}

	static int NextPrice(FM2_PowerUpBase p)
	{
		int[] prices = (int[])Engine.Get(p, "upgradePrices");
		return p.CurrentUpgradeIndex < prices.Length ? prices[p.CurrentUpgradeIndex] : -1;
	}

	/// <summary>A row of a page, the i-th from the top, its box the given width.</summary>
	static T Row<T>(GameObject go, int i, float width, params object[] fields) where T : FM_Item
	{
		go.transform.localPosition = new Vector3(0f, 3.2f - 0.8f * i, 0f);
		SceneKit.Add<T>(go, fields);
		return SceneKit.Add<T>(go, "width", width, "height", 0.7f, "offset_x", -width / 2f, "offset_y", -0.35f);
	}
}
