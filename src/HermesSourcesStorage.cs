using UnityEngine;

/// <summary>
/// Holds the audio sources of the Hermes chase and of the revival: Hermes' voice, the hero hit by the
/// devil sheep, the sheep showing and hiding, and two lightning sources so that a second strike can
/// sound while the first still plays.
/// </summary>
public class HermesSourcesStorage : MonoBehaviour
{
	public static HermesSourcesStorage Instance { get; private set; }

	[SerializeField]
	private AudioSource hermes;

	[SerializeField]
	private AudioSource hero;

	[SerializeField]
	private AudioSource sheepShow;

	[SerializeField]
	private AudioSource sheepHide;

	[SerializeField]
	private AudioSource lightning;

	[SerializeField]
	private AudioSource lightning_2;

	public AudioSource Hermes
	{
		get { return hermes; }
	}

	public AudioSource Hero
	{
		get { return hero; }
	}

	public AudioSource SheepShow
	{
		get { return sheepShow; }
	}

	public AudioSource SheepHide
	{
		get { return sheepHide; }
	}

	public AudioSource Lightning
	{
		get { return lightning; }
	}

	public AudioSource Lightning_2
	{
		get { return lightning_2; }
	}

	private void Awake()
	{
		Instance = this;
	}
}
