using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the hero's current emotion, shared by every player form (runner, sheep rider, bull rider).
/// A change is told to the listeners; while an emotion is locked (Hermes being caught, a revival)
/// ordinary changes are ignored until UnLockEmotion.
/// </summary>
public static class PlayerEmotionManager
{
	/// <summary>
	/// Told when the current emotion changes.
	/// </summary>
	public interface IListener
	{
		void OnChangeEmotion(PlayerEmotions next, PlayerEmotions prev);
	}

	/// <summary>
	/// The emotions under their older names.
	/// </summary>
	public static class EmotionType
	{
		public const PlayerEmotions HAPPY = PlayerEmotions.HAPPY;
	}

	private static PlayerEmotions current = PlayerEmotions.HAPPY;
	private static PlayerEmotions previous = PlayerEmotions.HAPPY;
	private static bool locked;
	private static List<IListener> listeners = new List<IListener>();

	/// <summary>
	/// True between LockEmotion and UnLockEmotion.
	/// </summary>
	public static bool IsEmotionLocked
	{
		get { return locked; }
	}

	public static PlayerEmotions GetCurrentEmotion()
	{
		return current;
	}

	/// <summary>
	/// The emotion shown before the current one.
	/// </summary>
	public static PlayerEmotions GetPreviousEmotion()
	{
		return previous;
	}

	/// <summary>
	/// Changes the emotion unless one is locked.
	/// </summary>
	public static void ChangeEmotion(PlayerEmotions emotion)
	{
		if (locked)
		{
			return;
		}
		SetEmotion(emotion);
	}

	/// <summary>
	/// Shows the emotion and keeps it until UnLockEmotion.
	/// </summary>
	public static void LockEmotion(PlayerEmotions emotion)
	{
		SetEmotion(emotion);
		locked = true;
	}

	/// <summary>
	/// Lets the emotion change again; the locked emotion stays until the next change.
	/// </summary>
	public static void UnLockEmotion()
	{
		locked = false;
	}

	/// <summary>
	/// A listener is added once, however often it asks.
	/// </summary>
	public static void AddListener(IListener listener)
	{
		if (listener != null && !listeners.Contains(listener))
		{
			listeners.Add(listener);
		}
	}

	public static void RemoveListener(IListener listener)
	{
		listeners.Remove(listener);
	}

	private static void SetEmotion(PlayerEmotions emotion)
	{
		if (emotion == current)
		{
			return;
		}
		previous = current;
		current = emotion;

		// Listeners on destroyed objects are dropped; the list is copied since a listener may
		// remove itself while being told.
		listeners.RemoveAll(IsDestroyed);
		foreach (IListener listener in listeners.ToArray())
		{
			listener.OnChangeEmotion(current, previous);
		}
	}

	private static bool IsDestroyed(IListener listener)
	{
		Object unityObject = listener as Object;
		return listener is Object && unityObject == null;
	}
}
