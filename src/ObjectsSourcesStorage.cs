using UnityEngine;

/// <summary>
/// Holds the audio sources shared by the level's objects (coins, the bull man, the bull timer, the
/// Hermes sheep) and by the stadium crowd.
/// </summary>
public class ObjectsSourcesStorage : MonoBehaviour
{
	public static ObjectsSourcesStorage Instance { get; private set; }

	[SerializeField]
	private AudioSource audioSourceCoin;

	[SerializeField]
	private AudioSource audioSourceApplause;

	/// <summary>
	/// The crowd's noise, turned up and down by the combo.
	/// </summary>
	[SerializeField]
	private AudioSource audioSourceStadium;

	[SerializeField]
	private AudioSource audioSourceBullMan;

	[SerializeField]
	private AudioSource audioSourceTimer;

	[SerializeField]
	private AudioSource audioSourceSheepHermes;

	public AudioSource AudioSourceCoin
	{
		get { return audioSourceCoin; }
	}

	public AudioSource AudioSourceApplause
	{
		get { return audioSourceApplause; }
	}

	public AudioSource AudioSourceStadium
	{
		get { return audioSourceStadium; }
	}

	public AudioSource AudioSourceBullMan
	{
		get { return audioSourceBullMan; }
	}

	public AudioSource AudioSourceTimer
	{
		get { return audioSourceTimer; }
	}

	public AudioSource AudioSourceSheepHermes
	{
		get { return audioSourceSheepHermes; }
	}

	private void Awake()
	{
		Instance = this;
	}
}
