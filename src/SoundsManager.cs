using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's sound library: the clips live in Resources under "Sounds/", one folder per kind of sound
/// (for example "Hero/Steps/Left"), and a sound is a random clip of its folder. A folder is known by
/// the index GetFolderIndex gives it; indexes stay valid for the whole run (callers keep them in
/// statics), and a folder's clips are read from Resources each time, so clips added later are found.
/// </summary>
public class SoundsManager
{
	private const string SOUNDS_PATH = "Sounds/";

	private static SoundsManager instance;

	public static SoundsManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new SoundsManager();
			}
			return instance;
		}
	}

	private readonly List<string> folders = new List<string>();

	/// <summary>
	/// The index of a folder, given on first ask (a folder with no clips yet gets one too).
	/// </summary>
	public int GetFolderIndex(string folder)
	{
		int index = folders.IndexOf(folder);
		if (index < 0)
		{
			folders.Add(folder);
			index = folders.Count - 1;
		}
		return index;
	}

	/// <summary>
	/// A random clip of the folder, or null when the index is unknown or the folder has no clips.
	/// </summary>
	public AudioClip GetRandomClipFromFolder(int folderIndex)
	{
		if (folderIndex < 0 || folderIndex >= folders.Count)
		{
			return null;
		}

		Object[] clips = Resources.LoadAll(SOUNDS_PATH + folders[folderIndex], typeof(AudioClip));
		return clips.Length > 0 ? (AudioClip)clips[Random.Range(0, clips.Length)] : null;
	}

	public AudioClip GetRandomClipFromFolder(string folder)
	{
		return GetRandomClipFromFolder(GetFolderIndex(folder));
	}

	/// <summary>
	/// One clip by its path under "Sounds/" (folder and clip name), or null.
	/// </summary>
	public AudioClip this[string clipPath]
	{
		get { return (AudioClip)Resources.Load(SOUNDS_PATH + clipPath, typeof(AudioClip)); }
	}
}
