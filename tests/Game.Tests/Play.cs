using System.Collections.Generic;
using UnityEngine;

/// <summary>The tests' way into the survival run: the program's start, Play and the comic, as the example goes.</summary>
static class Play
{
	/// <summary>Starts the program (prefs in memory, or in the file given) into its main menu.</summary>
	public static void Boot(int seed, string prefs = null)
	{
		Engine.Echo = false;
		Host.Start(prefs);
		Random.seed = seed;
		Engine.Run(10);
	}

	/// <summary>Taps Play, closes the first comic and waits for the run to start.</summary>
	public static void ToRun()
	{
		Host.Tap((Component)Object.FindObjectOfType(typeof(MainMenuPlayButton)));
		Host.RunUntil(() => Comics.Instance != null && Comics.Instance.Showed, 3f);
		Host.Tap(new Vector3(10, 10, 0));
		Host.RunUntil(() => Application.loadedLevelName == Loader.LoadManager.GAME_SCENE, 3f);
		Engine.Run(3);
	}

	public static void IntoRun(int seed, string prefs = null)
	{
		Boot(seed, prefs);
		ToRun();
	}

	/// <summary>
	/// Plays runs (seed after seed, as players' runs differ; each started by start, IntoRun if none)
	/// until one meets its case, whatever order the scenes come in; true if one did.
	/// </summary>
	public static bool Meet(System.Func<bool> play, System.Action<int> start = null)
	{
		for (int seed = 1; seed <= 10; seed++)
		{
			if (start != null) start(seed); else IntoRun(seed);
			if (play()) return true;
		}
		return false;
	}

	public static Player Runner { get { return GameInfo.GetInstance().Player as Player; } }

	/// <summary>
	/// Plays as the example does (jumping what comes close, or not) until the condition holds, the
	/// level ends or the seconds pass; true if the condition held.
	/// </summary>
	public static bool Until(System.Func<bool> condition, float seconds, bool jump = true)
	{
		for (float t = 0f; t < seconds && MainThread.GetInstance().IsLevelPlaying; t += Engine.FrameTime)
		{
			if (condition()) return true;
			Host.Run(jump ? 1000f : 0f, Engine.FrameTime);
		}
		Input.SetKey(KeyCode.Space, false);
		return condition();
	}

	/// <summary>The active objects of a type.</summary>
	public static List<T> All<T>() where T : Object
	{
		List<T> found = new List<T>();
		foreach (Object o in Object.FindObjectsOfType(typeof(T))) found.Add((T)o);
		return found;
	}

	/// <summary>Records what MainThread tells its listeners.</summary>
	public class Listener : IMainThread
	{
		public readonly List<string> Heard = new List<string>();
		public void LevelStart() { Heard.Add("LevelStart"); }
		public void LevelEnd() { Heard.Add("LevelEnd"); }
		public void PlayerDeath() { Heard.Add("PlayerDeath"); }
		public void PlayerFinish() { Heard.Add("PlayerFinish"); }
		public void PlayerDeathStart() { Heard.Add("PlayerDeathStart"); }
	}
}
