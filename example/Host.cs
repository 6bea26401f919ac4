using UnityEngine;

/// <summary>
/// The host's part of a run: points the prefs file and the push server at this machine, opens the page, registers
/// the scenes, starts the loading scene, and turns scripted taps on objects into pointer input.
/// </summary>
public static class Host
{
	/// <summary>Resets the engine and starts the program from its loading scene.</summary>
	public static void Start(string prefsPath)
	{
		Engine.Reset();
		PlayerPrefs.Reset(prefsPath);
		// A start is a new process: the menu's static state, the player id and the speed info are as a process begins with them.
		MainMenuStats.FirstStart = false;
		MainMenuStats.MainComics = false;
		MainMenuStats.SceneToLoad = LoadingScene.MainMenu;
		GameInfo.GetInstance().ResetStats();
		Engine.Set(StreamAssetsLoader.Instance, "receivers", null); // no texture requests left waiting
		RSManager.curState = ResultScreenState.Hide;
		typeof(PushNotifications).GetField("playerID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		typeof(PlayerVelocityInfo).GetField("m_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null); // no speed peak of a revived run
		PushServer.Start();
		PushNotifications.ServerHost = PushServer.Host;
		PortalPage.Open();
		MenuScenes.Register();
		GameScenes.Register();
		Engine.Start(Loader.LoadManager.LOADING_SCENE);
	}

	/// <summary>The screen point of an object as the UI camera (or else the main camera) sees it.</summary>
	public static Vector3 ScreenPoint(Component target)
	{
		GameObject ui = GameObject.FindGameObjectWithTag("UI_Camera");
		Camera cam = ui != null ? ui.camera : Camera.mainCamera;
		return cam.WorldToScreenPoint(target.transform.position);
	}

	/// <summary>Presses and releases the pointer at a screen point, a frame each.</summary>
	public static void Tap(Vector3 screen)
	{
		Engine.Pointer(screen.x, screen.y, true);
		Engine.Frame();
		Engine.Pointer(screen.x, screen.y, false);
		Engine.Frame();
	}

	public static void Tap(Component target)
	{
		Tap(ScreenPoint(target));
	}

	/// <summary>Runs frames until the condition holds or the seconds pass; true if it held.</summary>
	public static bool RunUntil(System.Func<bool> condition, float seconds)
	{
		for (float t = 0f; t < seconds; t += Engine.FrameTime)
		{
			if (condition()) return true;
			Engine.Frame();
		}
		return condition();
	}

	/// <summary>
	/// Plays the survival run: for the first jumpSeconds the jump key is tapped whenever the player
	/// is some 0.32 s from a barrier, a runner or a power lifter still standing, a bull man, a ropers'
	/// line, a big barrier, a sheep or a lifter's bag; then the player runs into what comes. Runs until the level ends or the seconds pass; true if it ended.
	/// </summary>
	public static bool Run(float jumpSeconds, float seconds)
	{
		float start = Time.time;
		bool ended = RunUntil(delegate
		{
			Player player = GameInfo.GetInstance().Player as Player;
			Input.SetKey(KeyCode.Space, Time.time - start < jumpSeconds && player != null && !player.IsFly() && ObstacleAhead(player, 0.32f));
			return !MainThread.GetInstance().IsLevelPlaying;
		}, seconds);
		Input.SetKey(KeyCode.Space, false);
		return ended;
	}

	internal static bool ObstacleAhead(Player player, float seconds)
	{
		foreach (PlayObject o in Object.FindObjectsOfType(typeof(PlayObject)))
		{
			float dx = o.transform.position.x - player.transform.position.x;
			if (dx > 0f && dx < seconds * player.GetVelocityX() && (o is Barrier && !((Barrier)o).IsDead() || o is Runner && !((Runner)o).IsDead() || o is BullMan || o is Ropers || o is BigBarrier || o is Sheep || o is PowerLifterBag
				|| o is PowerLifter && ((PowerLifter)o).IsAlive())) return true;
		}
		return false;
	}
}
