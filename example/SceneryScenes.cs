using UnityEngine;

/// <summary>The scenery of the game scene (the stadium, its spectators, the tooltip strip) and the developers' physics scene.</summary>
public static class SceneryScenes
{
	/// <summary>The developers' physics scene.</summary>
	public const string DEV_PHYSICS = "DevPhysicsTest";

	public static void Register()
	{
		Engine.RegisterScene(DEV_PHYSICS, BuildPhysicsTest);
	}

	/// <summary>
	/// The developers' physics test: a body that TestObjA sends to the right, with a sensor that
	/// reports what it enters, into a frame holding two bodies that TestCollider joins to it.
	/// </summary>
	static void BuildPhysicsTest()
	{
		GameObject frame = SceneKit.Node("frame", null, 5f, 0f);
		SceneKit.Add<Rigidbody>(frame).isKinematic = true;
		for (int i = 0; i < 2; i++) SceneKit.Add<TestCollider>(SceneKit.Add<BoxCollider>(SceneKit.Node(i == 0 ? "body_A" : "body_B", frame.transform, 1.5f * i)).gameObject);
		GameObject ball = SceneKit.Node("ball", null, 0f, 0f);
		SceneKit.Add<BoxCollider>(ball);
		SceneKit.Add<Rigidbody>(ball).useGravity = false;
		SceneKit.Add<TestObjA>(ball, "speed", 5f);
		GameObject sensor = SceneKit.Node("sensor", ball.transform);
		SceneKit.Add<BoxCollider>(sensor, "isTrigger", true);
		SceneKit.Add<TestChild>(sensor);
	}

	/// <summary>The example's step in the menu: the player goes to the background and comes back; what the game logs on the way.</summary>
	public static void PauseAndResume()
	{
		int from = Engine.Log.Count;
		Engine.Pause(true);
		Engine.Frame();
		Engine.Pause(false);
		Engine.Frame();
		System.Console.WriteLine("== to the background and back: " + string.Join("; ",
			Engine.Log.GetRange(from, Engine.Log.Count - from).ConvertAll(l => l.Length > 50 ? l.Substring(0, 50) + "..." : l)));
	}

	/// <summary>The elements of the stadium atlas the scenery shows or switches to.</summary>
	static readonly string[] STADION = { "seat", "arch_1", "arch_2", "arch_3", "arch_4", "arch_5", "column", "flag", "sand", "pit", "road",
		"haron_alone", "haron_dead", "Ikar_1", "Ikar_2", "Ikar_3", "wecome", "wecome_burn", "sun_0000_0", "dragon", "zeus_fist", "zeus_lighthand",
		"tree_1", "tree_2", "cloud_1", "cloud_2", "tooltip", "fan_1", "fan_2", "fan_3" };

	/// <summary>
	/// What the game scene holds of this area: the background (tagged "BackGround") that moves its
	/// layers with the camera (the sand in front, the road behind, the stands, the trees, the clouds,
	/// the buildings and the tooltip strip), the sky with its heights of the day, the spectators the
	/// stands take, Icarus, the sun and the meteors; Zeus shows up over long runs; Haron, the
	/// Terminator, the volcanoes, the mountains and the falling buildings come after Hermes battles;
	/// and the day and night of it all (LusterManager, which the generator asks).
	/// </summary>
	public static void BuildGame(GameObject game)
	{
		exAtlas atlas = SceneKit.Atlas(STADION);
		GameObject stadion = SceneKit.Node("Stadion", null, 0f, 0f, 30f, "BackGround");
		Transform bg = stadion.transform;
		exSprite sky = SceneKit.Sprite("Sky", bg, 60f, 30f, 7f, 10f, 20f);
		SceneKit.Add<Interpolator>(sky.gameObject);
		SceneKit.Add<Sky>(sky.gameObject, "dayY", GameScenes.Mark(stadion, "day", 0f, 10f), "eveningY", GameScenes.Mark(stadion, "evening", 0f, 6f),
			"nightY", GameScenes.Mark(stadion, "night", 0f, 2f));

		// The layers find their pieces by tag; the spacing of the named pairs is the recycle margin.
		GameObject seating = SceneKit.Node("StadionSeatingPlace", bg), road = SceneKit.Node("StadionBackRoad", bg, 0f, 0f, 2f);
		for (int i = 0; i < 2; i++)
		{
			GameScenes.Piece("seat_0" + i, "StadionSeating", seating.transform, atlas, "seat", 10f * i, 4f);
			GameScenes.Piece("arch_0" + i, "StadionArch", seating.transform, atlas, "arch_1", 6f * i, 3f);
			GameScenes.Piece("column_0" + i, "StadionColumn", seating.transform, atlas, "column", 6f * i + 3f, 3f);
			GameScenes.Piece("flag_0" + i, "StadionFlag", seating.transform, atlas, "flag", 6f * i + 3f, 5f);
			GameScenes.Piece("road_0" + i, "StadionBackRoad", road.transform, atlas, "road", 8f * i, 2f);
		}
		SceneKit.Add<StadionSeatingPlace>(seating);
		StadionBackRoad back = SceneKit.Add<StadionBackRoad>(road, "pitTexture", GameScenes.Named("pit"), "txRoad", new Texture[] { GameScenes.Named("road") });
		GameObject forward = SceneKit.Node("StadionForwardRoad", bg, 0f, 0f, -29f);
		for (int i = 0; i < 2; i++) GameScenes.Piece("sand_0" + i, "StadionSand", forward.transform, atlas, "sand", 8f * i, 0f);
		SceneKit.Add<StadionForwardRoad>(forward, "pitTexture", GameScenes.Named("pit"), "txSand", new Texture[] { GameScenes.Named("sand") }, "txStone", new Texture[0]);
		GameObject trees = SceneKit.Node("StadionTrees", bg, 0f, 0f, 3f), clouds = SceneKit.Node("StadionSky", bg, 0f, 0f, 15f);
		for (int i = 0; i < 3; i++)
		{
			GameScenes.Piece("tree_0" + i, "StadionTree", trees.transform, atlas, "tree_1", 5f * i, 3f);
			GameScenes.Piece("cloud_0" + i, "StadionCloud", clouds.transform, atlas, "cloud_1", 0f, 9f);
		}
		SceneKit.Add<StadionTrees>(trees, "txTree", new Texture[] { GameScenes.Named("tree_1"), GameScenes.Named("tree_2") });
		SceneKit.Add<StadionSky>(clouds, "relictCloud", SceneKit.Sprite("relictCloud", clouds.transform, atlas, "cloud_2", 20f, 10f).transform,
			"txRelictCloud", new Texture[] { GameScenes.Named("cloud_1"), GameScenes.Named("cloud_2") });
		GameObject strip = SceneKit.Node("TooltipStrip", bg, 0f, 7f, -20f);
		exSprite tip = SceneKit.Sprite("Tooltip", strip.transform, atlas, "tooltip");
		SceneKit.Add<StadionBackground>(stadion, "forwardRoad", forward.GetComponent<StadionForwardRoad>(), "backRoad", back,
			"seatingPlace", seating.GetComponent<StadionSeatingPlace>(), "trees", trees.GetComponent<StadionTrees>(), "sky", clouds.GetComponent<StadionSky>(),
			"buildingManager", Buildings(bg, game), "tooltipManager", SceneKit.Add<TooltipManager>(strip, "tooltip", SceneKit.Add<Tooltip>(tip.gameObject)));
		Spectators(atlas);

		GameObject ikar = SceneKit.Node("Ikar", bg);
		SceneKit.Add<Ikar>(ikar, "ikar", SceneKit.Sprite("ikar", ikar.transform, atlas, "Ikar_1"), "flag", SceneKit.Sprite("flag", ikar.transform, atlas, "wecome"),
			"flagBurn", SceneKit.Sprite("flagBurn", ikar.transform, atlas, "wecome_burn"), "startPos", GameScenes.Mark(ikar, "start", -5f, 6f),
			"sunPos", GameScenes.Mark(ikar, "sun", 15f, 14f), "downPos", GameScenes.Mark(ikar, "down", 20f, 0f), "mat", new Material((Shader)null));
		exSprite sun = SceneKit.Sprite("Sun", bg, atlas, "sun_0000_0", 15f, 14f, 10f);
		SceneKit.Add<exSpriteAnimation>(sun.gameObject);
		SceneKit.Add<SunLogic>(sun.gameObject, "shineSprite", GameScenes.Part(sun.gameObject, "shine"),
			"leftWings", new exSprite[] { GameScenes.Part(sun.gameObject, "leftWing") }, "rightWings", new exSprite[] { GameScenes.Part(sun.gameObject, "rightWing") });
		exSprite meteor = SceneKit.Sprite("Meteor", bg, 1f, 1f, 20f, 15f, 15f);
		SceneKit.Add<Meteor>(meteor.gameObject, "endPos", GameScenes.Mark(stadion, "meteorEnd", 0f, 5f));
		SceneKit.Add<Meteorits>(SceneKit.Node("Meteorits", bg), "meteors", new Meteor[] { meteor.GetComponent<Meteor>() });

		GameObject zeus = SceneKit.Node("Zeus", null, 7f, 12f, 20f);
		SceneKit.Add<Interpolator>(zeus);
		SceneKit.Add<Zeus>(zeus, "zeus", SceneKit.Sprite("zeus", zeus.transform, 4f, 4f), "browns", GameScenes.Part(zeus, "browns"),
			"hand", GameScenes.Part(zeus, "hand"), "fist", SceneKit.Sprite("fist", zeus.transform, atlas, "zeus_fist"),
			"light1", SceneKit.Sprite("light1", zeus.transform, 1f, 4f), "light2", SceneKit.Sprite("light2", zeus.transform, 1f, 4f),
			"aphine", GameScenes.Part(zeus, "aphine"), "lighting", SceneKit.Add<Interpolator>(GameScenes.Part(zeus, "lighting").gameObject));

		GameObject haron = SceneKit.Node("Haron", bg, 20f, 1f);
		GameObject zombies = SceneKit.Node("zombies", haron.transform);
		GameScenes.Part(zombies, "zombie");
		SceneKit.Add<Haron>(haron, "boat", GameScenes.Part(haron, "boat"), "haron", SceneKit.Sprite("haron", haron.transform, atlas, "haron_alone"),
			"zombies", zombies.transform, "haronAlive", GameScenes.Mark(haron, "alive", 0f, 1f), "haronDead", GameScenes.Mark(haron, "dead", 0f, 0.5f));
		GameObject terminator = SceneKit.Node("Terminator", bg, 30f, 2f);
		SceneKit.Add<Terminator>(terminator, "termSprite", GameScenes.Part(terminator, "terminator"), "laser", GameScenes.Part(terminator, "laser"));
		GameObject small = SceneKit.Node("SmallVolcanos", bg, 40f, 2f);
		SceneKit.Add<SmallVolcanoManager>(small, "volcanos", new Interpolator[] { SceneKit.Add<Interpolator>(GameScenes.Part(small, "volcano").gameObject) });
		GameObject big = SceneKit.Node("VolcanoBig", bg, 50f, 3f);
		exSprite crater = GameScenes.Part(big, "crater");
		SceneKit.Add<Interpolator>(crater.gameObject);
		SceneKit.Add<VolcanoBigMover>(crater.gameObject);
		SceneKit.Add<VolcanoBig>(big, "downInter", SceneKit.Add<Interpolator>(big));
		GameObject right = SceneKit.Node("RightMountain", bg, 60f, 3f);
		SceneKit.Add<RightMountain>(right, "firstPhase", new exSprite[] { GameScenes.Part(right, "body") }, "secondPhase", new exSprite[] { GameScenes.Part(right, "headHand") });
		GameObject left = SceneKit.Node("LeftMountain", bg, -20f, 3f);
		SceneKit.Add<LeftMountain>(left, "fire", GameScenes.Part(left, "fire"), "sprite", GameScenes.Part(left, "mountain"));
		SceneKit.Add<SheepRain>(SceneKit.Node("SheepRain", bg, 0f, 12f));

		SceneKit.Add<LusterManager>(SceneKit.Node("LusterManager", null), "matToChange", new Material((Shader)null));
	}

	/// <summary>
	/// The row of building scenes behind the stadium: each a house that shakes and sinks, a toilet
	/// with its smoke and a shape that jitters; their dust comes from the effect manager.
	/// </summary>
	static BuildingManagers Buildings(Transform bg, GameObject game)
	{
		GameObject row = SceneKit.Node("Buildings", bg, 0f, 3f, 8f);
		for (int i = 0; i < 2; i++)
		{
			GameObject scene = SceneKit.Node("BuildingScene_0" + i, row.transform, 12f * i, 0f);
			SceneKit.Add<Building>(GameScenes.Part(scene, "house").gameObject);
			exSprite toilet = GameScenes.Part(scene, "toilet");
			SceneKit.Add<ToiletSmoke>(toilet.gameObject, "anim", SceneKit.Add<exSpriteAnimation>(GameScenes.Part(toilet.gameObject, "smoke").gameObject,
				"defaultAnimation", new exSpriteAnimClip()));
			SceneKit.Add<Shape>(GameScenes.Part(scene, "shape").gameObject);
			SceneKit.Add<BuildingScene>(scene, "leftBorder", -6f, "rightBorder", 6f);
		}
		Transform dust = Engine.Prefab(() => SceneKit.Sprite("BuildingDust", null, 2f, 2f).gameObject).transform;
		SceneKit.Add<EffectManager>(game, "dustBuilding", new Transform[] { dust });
		return SceneKit.Add<BuildingManagers>(row);
	}

	/// <summary>
	/// The spectator scenes the stands take from the manager (one seat each, so one more than the
	/// seats): a still fan and one of a few looks, a cheering one, and a unique crowd.
	/// </summary>
	static void Spectators(exAtlas atlas)
	{
		GameObject manager = SceneKit.Node("SpectatorManager", null, -100f, 0f, 0f, "SpectatorManager");
		SceneKit.Add<SpectatorManager>(manager);
		for (int i = 0; i < 3; i++)
		{
			GameObject scene = SceneKit.Node("SpectatorScene_0" + i, manager.transform);
			SceneKit.Add<SingleSpectator>(SceneKit.Sprite("single", scene.transform, atlas, "fan_1", 0f, 1f).gameObject);
			SceneKit.Add<MultySpectator>(SceneKit.Sprite("multy", scene.transform, atlas, "fan_2", 1f, 1f).gameObject,
				"texture", new Texture2D[] { (Texture2D)GameScenes.Named("fan_2"), (Texture2D)GameScenes.Named("fan_3") });
			exSpriteAnimClip cheer = new exSpriteAnimClip();
			cheer.name = "cheer";
			cheer.wrapMode = exSpriteAnimClip.WrapMode.Loop;
			exSprite anim = SceneKit.Sprite("anim", scene.transform, atlas, "fan_3", 2f, 1f);
			SceneKit.Add<exSpriteAnimation>(anim.gameObject).animations.Add(cheer);
			SceneKit.Add<AnimSpectator>(anim.gameObject, "animRandom", 1f, "randomPoint", new float[] { 1f });
			SceneKit.Add<SpectatorScene>(scene, "points", 100f, "unique", i == 2);
		}
	}
}
