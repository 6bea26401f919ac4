using UnityEngine;

/// <summary>
/// The host's part of a run: points the prefs file and the push server at this machine, registers
/// the scenes, starts the loading scene, and turns scripted taps on objects into pointer input.
/// </summary>
public static class Host
{
	/// <summary>Resets the engine and starts the program from its loading scene.</summary>
	public static void Start(string prefsPath)
	{
		Engine.Reset();
		PlayerPrefs.Reset(prefsPath);
		PushNotifications.ServerHost = "127.0.0.1";
		MenuScenes.Register();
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
}
