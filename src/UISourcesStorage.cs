using UnityEngine;

/// <summary>
/// Holds the audio sources the menus play their sounds on (the click of a button or a purchase).
/// </summary>
public class UISourcesStorage : MonoBehaviour
{
	public static UISourcesStorage Instance { get; private set; }

	[SerializeField]
	private AudioSource audioSourceClick;

	public AudioSource AudioSourceClick
	{
		get { return audioSourceClick; }
	}

	private void Awake()
	{
		Instance = this;
	}
}
