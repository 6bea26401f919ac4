using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sounds on the audio sources the scene holds: a sound is a clip, or a random clip
/// of a SoundsManager folder. A source can queue sounds to follow what it plays, or loop a folder.
/// Whether sounds are on is kept in prefs; while off nothing is played.
/// </summary>
public class SoundsPlayer : MonoBehaviour
{
	private const string SOUNDS_ON_KEY = "SoundsOn";

	private static SoundsPlayer instance;

	public static SoundsPlayer Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("SoundsPlayer");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<SoundsPlayer>();
			}
			return instance;
		}
	}

	private readonly Dictionary<AudioSource, Queue<AudioClip>> queues = new Dictionary<AudioSource, Queue<AudioClip>>();
	private readonly Dictionary<AudioSource, int> loops = new Dictionary<AudioSource, int>();

	public bool SoundsOn
	{
		get { return PlayerPrefsWrapper.GetInt(SOUNDS_ON_KEY, 1) > 0; }
		set { PlayerPrefsWrapper.SetInt(SOUNDS_ON_KEY, value ? 1 : 0); }
	}

	/// <summary>
	/// The index of a sound folder, as SoundsManager numbers them.
	/// </summary>
	public int GetFoldexIndex(string folder)
	{
		return SoundsManager.Instance.GetFolderIndex(folder);
	}

	public void PlayFolder(AudioSource source, string folder, QueueType queueType = QueueType.NotEnqueue)
	{
		PlayClip(source, SoundsManager.Instance.GetRandomClipFromFolder(folder), queueType);
	}

	public void PlayFolder(AudioSource source, int folderIndex, QueueType queueType = QueueType.NotEnqueue)
	{
		PlayClip(source, SoundsManager.Instance.GetRandomClipFromFolder(folderIndex), queueType);
	}

	/// <summary>
	/// NotEnqueue plays only on a free source, NotEnqueueForce stops what plays and plays now, Enqueue
	/// plays after what plays and is queued.
	/// </summary>
	public void PlayClip(AudioSource source, AudioClip clip, QueueType queueType)
	{
		if (source == null || clip == null || !SoundsOn)
		{
			return;
		}
		switch (queueType)
		{
			case QueueType.NotEnqueue:
				if (!source.isPlaying)
				{
					Play(source, clip);
				}
				break;
			case QueueType.NotEnqueueForce:
				source.Stop();
				Play(source, clip);
				break;
			case QueueType.Enqueue:
				if (!source.isPlaying)
				{
					Play(source, clip);
				}
				else
				{
					if (!queues.ContainsKey(source))
					{
						queues[source] = new Queue<AudioClip>();
					}
					queues[source].Enqueue(clip);
				}
				break;
		}
	}

	/// <summary>
	/// Keeps the source playing random clips of the folder, one after another.
	/// </summary>
	public void AddLoopQueue(AudioSource source, string folder)
	{
		loops[source] = GetFoldexIndex(folder);
	}

	/// <summary>
	/// Drops what the source has queued or loops; with stop, also stops what it plays.
	/// </summary>
	public void EraseQueue(AudioSource source, bool stop)
	{
		queues.Remove(source);
		loops.Remove(source);
		if (stop && source != null)
		{
			source.Stop();
		}
	}

	private static void Play(AudioSource source, AudioClip clip)
	{
		source.clip = clip;
		source.Play();
	}

	private void Update()
	{
		foreach (AudioSource source in new List<AudioSource>(queues.Keys))
		{
			if (source == null)
			{
				queues.Remove(source);
			}
			else if (!source.isPlaying)
			{
				Queue<AudioClip> queue = queues[source];
				Play(source, queue.Dequeue());
				if (queue.Count == 0)
				{
					queues.Remove(source);
				}
			}
		}
		foreach (KeyValuePair<AudioSource, int> loop in new List<KeyValuePair<AudioSource, int>>(loops))
		{
			if (loop.Key == null)
			{
				loops.Remove(loop.Key);
			}
			else if (!loop.Key.isPlaying && SoundsOn)
			{
				AudioClip clip = SoundsManager.Instance.GetRandomClipFromFolder(loop.Value);
				if (clip != null)
				{
					Play(loop.Key, clip);
				}
			}
		}
	}
}
