using UnityEngine;

/// <summary>
/// Knows the mission level packs the scene lists: indexed by pack, it gives that pack's entry
/// (how many levels it has), or null for a pack it has no entry for (survival has none).
/// </summary>
public class LevelPackManager : MonoBehaviour
{
	/// <summary>
	/// One level pack as the scene describes it.
	/// </summary>
	[System.Serializable]
	public class LevelPackInfo
	{
		[SerializeField]
		private Constants.LevelPack pack;
		[SerializeField]
		private int levelsCount;

		public Constants.LevelPack Pack
		{
			get { return pack; }
		}

		public int LevelsCount
		{
			get { return levelsCount; }
		}
	}

	private static LevelPackManager instance;

	[SerializeField]
	private LevelPackInfo[] packs = new LevelPackInfo[0];

	/// <summary>
	/// The manager of the loaded scene: set in Awake, or looked up if asked for earlier; null when
	/// the scene has none.
	/// </summary>
	public static LevelPackManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (LevelPackManager)FindObjectOfType(typeof(LevelPackManager));
			}
			return instance;
		}
	}

	public LevelPackInfo this[Constants.LevelPack pack]
	{
		get
		{
			if (packs != null)
			{
				foreach (LevelPackInfo info in packs)
				{
					if (info != null && info.Pack == pack)
					{
						return info;
					}
				}
			}
			return null;
		}
	}

	private void Awake()
	{
		instance = this;
	}
}
