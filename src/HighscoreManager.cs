using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One leaderboard entry. Dispose destroys the avatar texture, so call it only when nothing else
/// still draws that texture.
/// </summary>
public class HighscoreInfo : System.IDisposable
{
	public Texture2D Avatar;
	public string Name;
	public int Score;
	public HighscoreType Type;
	
	public void Dispose()
	{
		if (Avatar != null)
		{
			Object.Destroy(Avatar);
		}
	}
}

public class HighscoreManager : MonoBehaviour, IMainThread
{
	public bool Pause { get; set; }
	
	private readonly float MIN_ANIM_DELTA = 330f;
	private int newScoreIndex = -1;
	private int lastScoresCount = -1;

	private const string PREFIX = "GCFR_";
	private const int MAX_NAME_CHARACTERS = 16;
	private const float MIN_RECORD_DISTANCE = 90f, MAX_RECORD_DISTANCE = 100f;
	private const float MIN_INTERVAL = 180f, MAX_INTERVAL = 200f;
	private const float AVERAGE_ANIM_INTERVAL = 75f;
	private const float MAX_AVATAR_DISTANCE = 10000f;
	public const float MAXDELTA = 10f;

	public static HighscoreManager Instance { get; private set; }
	[SerializeField]
	private Avatar avatar;
                 
	[SerializeField]
	private GameObject runnerHead;
	
	private HashSet<int> showedMeters = new HashSet<int>();
	private int lastPos = 0;
	private Camera cam;
	private int curRecord = 0;
	private HighscoreInfo[] scores = null;
	private bool firstPlace = false;

	/// <summary>
	/// Avatars run only when QualityEnabler.EnableAvatar is set. Otherwise the component is
	/// disabled and paused. The avatar is hidden in both cases.
	/// </summary>
	public void LevelStart()
	{
		if (QualityEnabler.EnableAvatar) {
			Pause = false;
		} else {
			enabled = false;
			Pause = true;
		}
		avatar.Hide();
	}

	public void LevelEnd()
	{
	}

	public void PlayerDeath()
	{
	}

	public void PlayerFinish()
	{
	}

	public void PlayerDeathStart()
	{
	}
	
	private void SaveShowed()
	{
	}
	
	/// <summary>
	/// Expects scores sorted from highest to lowest. Returns the index of the lowest score still
	/// above meters, or -1 if none is. For example, scores 300, 200, 100 with meters 150 give 1. It
	/// then steps back past scores already in showedMeters.
	/// </summary>
	public int IndexBinarySearch(HighscoreInfo[] sortedScores, float meters)
	{
		long start = 0, end = sortedScores.Length - 1;
		int middle;
		int result = -1;
		
		// With a single element, the result is 0 if that element is above meters, else -1.
		if(end == 0)
		{
			if(sortedScores[0].Score > meters)
			{
				result = 0;
			}
			else
			{
				result = -1;
			}
		}
		else if(sortedScores[start].Score < meters)
		{
			// Even the top score is below meters, so nothing ranks above it.
			result = -1;
		}
		else if(sortedScores[end].Score > meters)
		{
			// Even the last score is above meters, so the last index is the answer.
			result = (int)end;
		}
		else
		{
			while(true)
			{
				try
				{
					middle = (int)(start + (end - start)/2);
					if(sortedScores[middle].Score > meters)
					{
						if(middle == sortedScores.Length - 1 || sortedScores[middle+1].Score <= meters)
						{
							result = middle;
							break;
						}
						else
						{
							start = middle;
						}
					}
					else
					{
						if(middle == 0)
						{
							result = -1;
							break;
						}
						else if(sortedScores[middle-1].Score > meters)
						{
							result = middle - 1;
							break;
						}
						else
						{
							end = middle - 1;
						}
					}
				}
				catch
				{
					result = -1;
				}
			}
		}
		
		if (result >= 0 && result < sortedScores.Length) {
			// Walks toward index 0, skipping scores already shown. Ending at -1 means every higher
			// score was shown.
			for (; result >= 0; --result) {
				if (!showedMeters.Contains (sortedScores [result].Score))
					break;
			}
		}
		
		return result;
	}
	
	public void CreateRunner(string name, Texture2D avatar, int meters)
	{
	}

	/// <summary>
	/// Forgets a shown score so its avatar can be picked again.
	/// </summary>
	public void RemoveShowed(int meters)
	{
		if (showedMeters != null && showedMeters.Contains(meters))
		{
			showedMeters.Remove(meters);
		}
	}

	/// <summary>
	/// Listener registration and Instance are set before the EnableAvatar check, so both happen
	/// even when avatars are off.
	/// </summary>
	private void Awake()
	{
		MainThread.GetInstance().AddListener(this);
		Instance = this;
		cam = Camera.mainCamera;
		if (!QualityEnabler.EnableAvatar) {
			return;
		}
	}

	private void Update()
	{
		if (!QualityEnabler.EnableAvatar)
		{
			return;
		}
	}

	private void GetScores()
	{
		
	}

	private bool CheckShowAwatar(HighscoreInfo[] scores, int curMeters, int i)
	{
		return false;
	}

	private void CheckAvatarAnimation(int curMeters, int score)
	{

	}
}
