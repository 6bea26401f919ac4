/*
 * These tests drive the game through the shared Play, Engine and Host helpers: most enter a run,
 * let frames pass until a camera distance, a run length or a log line is reached, then check
 * positions, sprite indices, colours or log entries. Each checks its scene objects after the
 * frames have passed. The physics test boots the menu and then loads the developers' scene
 * instead. The pause test reads the prefs file written to a temporary path.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The scenery of the run, the helmet's sleep part, the developers' physics scene and the pause save, through the start.</summary>
public class SceneryTests
{
	/// <summary>
	/// Finds the object by name on every call, so the result is the object's current world x, not a
	/// cached value.
	/// </summary>
	static float X(string name) { return GameObject.Find(name).transform.position.x; }

	[Fact]
	public void StadiumLayersFollowTheCameraAtTheirShareAndRecycleTheirPieces()
	{
		Play.IntoRun(4);
		Transform cam = Camera.mainCamera.transform;
		// Start positions are captured before any frames run, because each layer's expected
		// position is its start plus a share of the camera's travel.
		float cam0 = cam.position.x, road0 = X("StadionBackRoad"), seats0 = X("StadionSeatingPlace"), trees0 = X("StadionTrees"), sand0 = X("StadionForwardRoad");
		Play.Until(() => cam.position.x - cam0 > 60f, 15f);
		float dx = cam.position.x - cam0;
		// With a camera travel of 60, the back road should have moved 45. The seating should have
		// moved 48 and the trees 54.
		Assert.Equal(road0 + 0.75f * dx, X("StadionBackRoad"), 2);
		Assert.Equal(seats0 + 0.8f * dx, X("StadionSeatingPlace"), 2);
		Assert.Equal(trees0 + 0.9f * dx, X("StadionTrees"), 2);
		// The forward road keeps its start position while the camera moves.
		Assert.Equal(sand0, X("StadionForwardRoad"));
		// Pieces left behind the camera by more than a screen went on ahead.
		foreach (string tag in new string[] { "StadionSand", "StadionBackRoad", "StadionArch", "StadionSeating", "StadionTree" })
			foreach (GameObject piece in GameObject.FindGameObjectsWithTag(tag))
				Assert.True(piece.transform.position.x > cam.position.x - 30f, tag + " " + piece.name + " left at " + piece.transform.position.x);
		// Engine.Errors is empty only if nothing during those frames reported an error.
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void RoadPiecesThatGoOnAheadTakeThePitThatSetPitStored()
	{
		Play.IntoRun(4);
		// Both roads are set to pit before the camera travels 150. By then the checked pieces have
		// gone on ahead and must show the "pit" frame.
		StadionBackRoad.Instance.SetPit(true);
		StadionForwardRoad.Instance.SetPit(true);
		Transform cam = Camera.mainCamera.transform;
		float cam0 = cam.position.x;
		Play.Until(() => cam.position.x - cam0 > 150f, 30f);
		foreach (string tag in new string[] { "StadionSand", "StadionBackRoad" })
			foreach (GameObject piece in GameObject.FindGameObjectsWithTag(tag))
				Assert.Equal(piece.GetComponent<exSprite>().atlas.GetIndexByName("pit"), piece.GetComponent<exSprite>().index);
	}

	[Fact]
	public void ZeusComesPastFiveHundredMetresAndTheEveningPastThreeThousand()
	{
		Play.IntoRun(4);
		Assert.False(Zeus.Instance.Showed);
		Assert.Equal(SkyState.Day, Sky.Instance.CurrentState);
		// Adding 480 to the run stands in for the runner covering that distance.
		GameInfo.GetInstance().AddRun(480f); // as if the runner had run them
		Assert.True(Play.Until(() => Zeus.Instance.Showed, 5f));
		// Showed must turn true only once the run reaches 500, within 10 of it.
		Assert.InRange(GameInfo.GetInstance().GetRun(), 500f, 510f);
		GameInfo.GetInstance().AddRun(2480f);
		Assert.True(Play.Until(() => Sky.Instance.CurrentState == SkyState.Evening, 5f));
		Assert.InRange(GameInfo.GetInstance().GetRun(), 3000f, 3010f);
		// The condition is never true, so this just lets 2.2 seconds of frames pass for the colour
		// to settle.
		Play.Until(() => false, 2.2f);
		Color evening = LusterManager.Insatnce.CurrentColor;
		Assert.Equal(103f / 255f, evening.r, 4);
		Assert.Equal(81f / 255f, evening.g, 4);
		Assert.Equal(102f / 255f, evening.b, 4);
		// Colour multiplication is per channel, so the background is the constant scaled by the
		// evening colour.
		Assert.Equal(LusterManager.CAMERA_BACKGROUND_COLOR * LusterManager.Insatnce.CurrentColor, Camera.mainCamera.backgroundColor);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EverySeatHoldsAShownSpectatorSceneInFrontOfTheBackground()
	{
		Play.IntoRun(4);
		GameObject[] seats = GameObject.FindGameObjectsWithTag("StadionSeating");
		Assert.Equal(2, seats.Length);
		foreach (GameObject seat in seats)
		{
			SpectatorScene scene = seat.GetComponentInChildren<SpectatorScene>();
			Spectator[] spectators = scene.GetComponentsInChildren<Spectator>();
			Assert.Equal(3, spectators.Length);
			foreach (Spectator s in spectators)
				Assert.Equal(30f - 2f + 0.01f * (s.transform.localPosition.y + 10f), s.transform.position.z, 3);
			Assert.True(scene.GetComponentInChildren<AnimSpectator>().GetComponent<exSpriteAnimation>().IsPlaying("cheer"));
		}
		// Only one spectator scene is left under the manager.
		Assert.Single(GameObject.Find("SpectatorManager").GetComponentsInChildren<SpectatorScene>());
	}

	[Fact]
	public void AFanOfSeveralLooksShowsEachOfThem()
	{
		Play.IntoRun(4);
		MultySpectator fan = Play.All<MultySpectator>()[0];
		exSprite look = fan.GetComponent<exSprite>();
		System.Collections.Generic.List<int> shown = new System.Collections.Generic.List<int>();
		// Forty refreshes record the frame shown each time. Each texture of the fan must appear at
		// least once among them.
		for (int i = 0; i < 40; i++) { fan.Refresh(); shown.Add(look.index); }
		foreach (Texture2D t in fan.texture) Assert.Contains(look.atlas.GetIndexByName(t.name), shown);
	}

	[Fact]
	public void TheTooltipStripTrailsTheCameraAndDropsATooltipLeftBehind()
	{
		Play.IntoRun(4);
		Camera cam = Camera.mainCamera;
		Tooltip tip = (Tooltip)Object.FindObjectOfType(typeof(Tooltip));
		Assert.False(tip.Show);
		TooltipManager.Instance.SetTooltip("tooltip");
		Assert.True(tip.Show);
		float half = cam.orthographicSize * cam.aspect;
		// The tip starts just off the right edge. With orthographic size 5 and aspect 1.6, half is
		// 8, so its centre sits 8 plus half its width right of the camera.
		Assert.Equal(cam.transform.position.x + half + tip.Width * 0.5f, tip.transform.position.x, 3);
		float cam0 = cam.transform.position.x, strip0 = X("TooltipStrip");
		Play.Until(() => cam.transform.position.x - cam0 > 20f, 5f);
		// The strip moves by 0.75 of the camera's travel, for example 15 for a travel of 20.
		Assert.Equal(strip0 + 0.75f * (cam.transform.position.x - cam0), X("TooltipStrip"), 2);
		Assert.True(tip.Show);
		Assert.True(Play.Until(() => !tip.Show, 20f));
		// Hidden once its right edge is 2 behind the screen's left edge.
		Assert.InRange(cam.transform.position.x - half - tip.transform.position.x - tip.Width * 0.5f, 1.9f, 2.5f);
	}

	[Fact]
	public void LusterManagerAsksForTheStadiumTexturesAndPutsThemOnItsMaterial()
	{
		Play.IntoRun(4);
		// Engine.Get reads the manager's matToChange field, the material the textures are expected
		// on.
		Material mat = (Material)Engine.Get(LusterManager.Insatnce, "matToChange");
		// The files are read off the loop's thread: frames go on in real time until both are handed on.
		for (int i = 0; i < 300 && mat.GetTexture("_Alpha") == null; i++) { System.Threading.Thread.Sleep(10); Engine.Frame(); }
		Assert.NotNull(mat.GetTexture("_MainTex"));
		// The alpha texture is 1 wide.
		Assert.Equal(1, mat.GetTexture("_Alpha").width); // the placeholder PNG's size
		Assert.Contains("background stadion atlas texture changed.", Engine.Log);
		Assert.DoesNotContain(Engine.Log, l => l.Contains("can't load texture"));
	}

	[Fact]
	public void TheHelmetIsWokenByItsPool()
	{
		Play.IntoRun(4);
		// The helmet comes into being only partway through the run, so frames pass for up to 15
		// seconds until one exists.
		Assert.True(Play.Until(() => Object.FindObjectOfType(typeof(Helmet)) != null, 15f, false));
		Helmet helmet = (Helmet)Object.FindObjectOfType(typeof(Helmet));
		// The helmet's Cmp_SleepWhileCreating component holds the helmet itself in its playObject
		// field.
		Assert.Same(helmet, Engine.Get(helmet.GetComponent<Cmp_SleepWhileCreating>(), "playObject"));
	}

	[Fact]
	public void TheMovingBodyHitsTheJoinedBodiesAndTheirContactsArePrinted()
	{
		MenuButtonTests.Boot();
		Application.LoadLevel(SceneryScenes.DEV_PHYSICS);
		Engine.Run(2);
		GameObject a = GameObject.Find("body_A");
		// body_A is held to the frame's rigidbody by a FixedJoint.
		Assert.Same(GameObject.Find("frame").rigidbody, a.GetComponent<FixedJoint>().connectedBody);
		Vector3 at = a.transform.position;
		Assert.True(Host.RunUntil(() => Engine.Log.Contains("body_A"), 2f));
		// The log entry just before "body_A" must be "ball", the body that hit it.
		Assert.Equal("ball", Engine.Log[Engine.Log.IndexOf("body_A") - 1]);
		Assert.Contains("sensor collid with body_A", Engine.Log);
		Host.RunUntil(() => Engine.Log.Contains("sensor collid with body_B"), 1f);
		Assert.Contains("sensor collid with body_B", Engine.Log);
		// body_B is seen by the sensor but never printed as a contact of its own.
		Assert.DoesNotContain("body_B", Engine.Log);
		// Held by the joint, body_A stays exactly where it started despite the hit.
		Assert.Equal(at, a.transform.position);
	}

	[Fact]
	public void GoingToTheBackgroundInTheMenuSavesThePrefsAndTheReturnReportsAPlay()
	{
		string prefs = Path.Combine(Path.GetTempPath(), "scenery-pause-test.prefs");
		// Removes any prefs file left by an earlier run. File.Delete does not throw when the file
		// is absent.
		File.Delete(prefs);
		Play.Boot(4, prefs);
		MainMenuStats.MainComics = true;
		PlayerPrefs.SetInt("probe", 7);
		// Going to the background must clear MainComics and write the prefs to the file, one key
		// and value per line, separated by a tab.
		Engine.Pause(true);
		Assert.False(MainMenuStats.MainComics);
		Assert.Contains("probe\t7", File.ReadAllText(prefs));
		Engine.Pause(false);
		// Returning from the background puts "idle" in the log.
		Assert.Contains("idle", Engine.Log);
		File.Delete(prefs);
	}
}
