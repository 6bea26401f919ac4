using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game scene's hub: starts the scene's level and passes the start and end of a level and the
/// player's death and finish on to every registered IMainThread. It registers the listeners that live
/// outside the scene itself.
/// </summary>
public class MainThread : MonoBehaviour
{
	private static MainThread instance;

	public static MainThread GetInstance()
	{
		return instance;
	}

	private readonly List<IMainThread> listeners = new List<IMainThread>();

	public bool IsLevelPlaying { get; private set; }

	private void Awake()
	{
		instance = this;
		AddListener(GameInfo.GetInstance());
		AddListener(AchievementsListener.Instance);
		AddListener(AnaliticsListener.Instance);
		AddListener(RateMe.Instance);
	}

	/// <summary>
	/// The scene's level starts once every object of the scene has started (and registered).
	/// </summary>
	private IEnumerator Start()
	{
		yield return null;
		StartNewLevel();
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public void AddListener(IMainThread listener)
	{
		if (!listeners.Contains(listener))
		{
			listeners.Add(listener);
		}
	}

	public void RemoveListener(IMainThread listener)
	{
		listeners.Remove(listener);
	}

	public void StartNewLevel()
	{
		IsLevelPlaying = true;
		Tell(delegate(IMainThread listener) { listener.LevelStart(); });
	}

	public void EndLevel()
	{
		IsLevelPlaying = false;
		Tell(delegate(IMainThread listener) { listener.LevelEnd(); });
	}

	public void PlayerDeathStart()
	{
		Tell(delegate(IMainThread listener) { listener.PlayerDeathStart(); });
	}

	public void PlayerDeath()
	{
		Tell(delegate(IMainThread listener) { listener.PlayerDeath(); });
	}

	public void PlayerFinish()
	{
		Tell(delegate(IMainThread listener) { listener.PlayerFinish(); });
	}

	/// <summary>
	/// Tells every listener, in the order they were added; by index, so one that joins while the
	/// message goes round (a helmet put on the player made at the level start) hears it too.
	/// Listeners leave only as they are destroyed, after the message.
	/// </summary>
	private void Tell(System.Action<IMainThread> message)
	{
		for (int i = 0; i < listeners.Count; i++)
		{
			message(listeners[i]);
		}
	}
}
