using UnityEngine;

/// <summary>
/// Holds the audio sources the player's sounds play on, one per kind, so sounds of different kinds
/// do not cut each other off (every player form, sheep and bull rider included, plays on these).
/// </summary>
public class PlayerSourcesStorage : MonoBehaviour
{
	public static PlayerSourcesStorage Instance { get; private set; }

	/// <summary>
	/// The hero's spoken lines.
	/// </summary>
	[SerializeField]
	private AudioSource audioSourceReplic;

	/// <summary>
	/// Short exclamations and cries.
	/// </summary>
	[SerializeField]
	private AudioSource audioSourceSay;

	[SerializeField]
	private AudioSource audioSourceJump;

	[SerializeField]
	private AudioSource audioSourceLand;

	[SerializeField]
	private AudioSource audioSourceStepLeft;

	[SerializeField]
	private AudioSource audioSourceStepRight;

	[SerializeField]
	private AudioSource audioSourceCollision;

	[SerializeField]
	private AudioSource audioSourceEffect;

	[SerializeField]
	private AudioSource audioSourceLevitation;

	[SerializeField]
	private AudioSource audioSourceCloak;

	public AudioSource AudioSourceReplic
	{
		get { return audioSourceReplic; }
	}

	public AudioSource AudioSourceSay
	{
		get { return audioSourceSay; }
	}

	public AudioSource AudioSourceJump
	{
		get { return audioSourceJump; }
	}

	public AudioSource AudioSourceLand
	{
		get { return audioSourceLand; }
	}

	public AudioSource AudioSourceStepLeft
	{
		get { return audioSourceStepLeft; }
	}

	public AudioSource AudioSourceStepRight
	{
		get { return audioSourceStepRight; }
	}

	public AudioSource AudioSourceCollision
	{
		get { return audioSourceCollision; }
	}

	public AudioSource AudioSourceEffect
	{
		get { return audioSourceEffect; }
	}

	public AudioSource AudioSourceLevitation
	{
		get { return audioSourceLevitation; }
	}

	public AudioSource AudioSourceCloak
	{
		get { return audioSourceCloak; }
	}

	private void Awake()
	{
		Instance = this;
	}
}
