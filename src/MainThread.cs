using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game scene's hub: passes the start and end of a level and the player's death and finish on to
/// every registered IMainThread. It registers the listeners that live outside the scene itself.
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
		foreach (IMainThread listener in listeners.ToArray())
		{
			listener.LevelStart();
		}
	}

	public void EndLevel()
	{
		IsLevelPlaying = false;
		foreach (IMainThread listener in listeners.ToArray())
		{
			listener.LevelEnd();
		}
	}

	public void PlayerDeathStart()
	{
		foreach (IMainThread listener in listeners.ToArray())
		{
			listener.PlayerDeathStart();
		}
	}

	public void PlayerDeath()
	{
		foreach (IMainThread listener in listeners.ToArray())
		{
			listener.PlayerDeath();
		}
	}

	public void PlayerFinish()
	{
		foreach (IMainThread listener in listeners.ToArray())
		{
			listener.PlayerFinish();
		}
	}
}
