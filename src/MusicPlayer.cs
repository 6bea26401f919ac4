using UnityEngine;

/// <summary>
/// Plays the music on one object kept across scene loads; whether music is on is kept in prefs.
/// </summary>
public class MusicPlayer : MonoBehaviour
{
	private const string MUSIC_ON_KEY = "MusicOn";

	private static MusicPlayer instance;

	public static MusicPlayer Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("MusicPlayer");
				DontDestroyOnLoad(go);
				go.AddComponent<AudioSource>().loop = true;
				instance = go.AddComponent<MusicPlayer>();
			}
			return instance;
		}
	}

	public bool MusicOn
	{
		get { return PlayerPrefsWrapper.GetInt(MUSIC_ON_KEY, 1) > 0; }
		set
		{
			PlayerPrefsWrapper.SetInt(MUSIC_ON_KEY, value ? 1 : 0);
			audio.mute = !value;
		}
	}

	private void Awake()
	{
		audio.mute = !MusicOn;
	}
}
