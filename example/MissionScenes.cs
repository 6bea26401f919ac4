using System;
using UnityEngine;

/// <summary>The missions' HUD and popups in the game scene, and the online services with the developers' portal panel.</summary>
public static class MissionScenes
{
	/// <summary>The developers' portal scene (the game names none): the bridge's state, its items and log, a test purchase.</summary>
	public const string DEV_PORTAL = "DevPortal";

	public static void Register()
	{
		Engine.RegisterScene(DEV_PORTAL, () => SceneKit.Add<KongregateGUI>(SceneKit.Node("KongregateGUI", null)));
	}

	/// <summary>
	/// What the game scene holds of this area: the mission listener on the game object; under the UI
	/// camera the popup of a completed mission (its icon with the stars, sliding down and back) and the
	/// HUD of the three mission slots (a plate each, with the mission's icon and its completed mark).
	/// </summary>
	public static void BuildGame(GameObject game)
	{
		SceneKit.Add<ObjectiveListener>(game);
		Transform ui = GameObject.Find("UICamera").transform;
		exAtlas icons = SceneKit.Atlas(Enum.GetNames(typeof(IconType)));
		GameObject popup = SceneKit.Node("ObjectiveNotificator", ui, 0f, 7f, 4f);
		SceneKit.Add<Interpolator>(popup, "Curve", AnimationCurve.Linear(0f, 0f, 1f, 1f), "Speed", 2f,
			"from", new Vector3(0f, 7f, 4f), "to", new Vector3(0f, 3f, 4f));
		Icon(popup.transform, icons);
		SceneKit.Add<ObjectiveNotificator>(popup);

		GameObject hud = SceneKit.Node("ObjectivesUI", ui, -6f, 4f, 5f);
		ObjectiveSlotUI[] slots = new ObjectiveSlotUI[ObjectiveController.MAX_ACTIVE];
		for (int i = 0; i < slots.Length; i++)
		{
			Transform plate = SceneKit.Sprite("Slot" + i, hud.transform, 1f, 1f, 1.2f * i, 0f).transform;
			slots[i] = SceneKit.Add<ObjectiveSlotUI>(plate.gameObject, "icon", Icon(plate, icons),
				"completSprite", SceneKit.Sprite("Complete", plate, 0.5f, 0.5f, 0.3f, -0.3f, -0.1f));
		}
		SceneKit.Add<ObjectivesUI>(hud, "objectivesSlot", slots);
	}

	/// <summary>A mission icon showing an element of the icons' atlas, with four difficulty stars below.</summary>
	static IconController Icon(Transform parent, exAtlas atlas)
	{
		exSprite icon = SceneKit.Sprite("Icon", parent, atlas, IconType.Runners.ToString(), 0f, 0f, -0.05f);
		for (int i = 0; i < 4; i++) SceneKit.Sprite("Star" + i, icon.transform, 0.25f, 0.25f, 0.3f * i - 0.45f, -0.6f);
		return SceneKit.Add<IconController>(icon.gameObject);
	}

	/// <summary>The example's report of this area after the run: the missions and what they paid, two achievements, the portal and the player id.</summary>
	public static void Report()
	{
		foreach (Objective o in ObjectiveController.Instance.Slots)
			System.Console.WriteLine("== mission " + o.ID + " \"" + o.Description + "\": " + o.Progress + "/" + o.NeedProgress + (o.Comleated ? ", done (" + o.Award + " coins)" : ""));
		System.Console.WriteLine("== missions paid " + GameInfo.GetInstance().GetTotalCoinObjectives() + " coins this run; achievements: well trained "
			+ PlayerPrefsWrapper.GetFloat(AchNames.WELLTRAINED, 0f).ToString("0.###") + "%, mega combo " + PlayerPrefsWrapper.GetFloat(AchNames.MEGA_COMBO, 0f).ToString("0.##") + "%");
		System.Console.WriteLine("== portal: " + (Kongregate.IsGuest ? "a guest" : Kongregate.UserName) + ", " + PortalPage.Stats.Count + " stats submitted; player id "
			+ PushNotifications.PlayerID + ", the push server has " + PushServer.Registrations.Count + " registration(s) this start");
	}
}
