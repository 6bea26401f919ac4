using UnityEngine;

/// <summary>
/// The point in the game scene the player starts from; LevelController moves it back to the start
/// on a restart and measures the stadium's place from it.
/// </summary>
public class PlayerSpawner : MonoBehaviour
{
	private static PlayerSpawner instance;

	/// <summary>
	/// Searches the scene when asked before this object's Awake (LevelController.Awake asks).
	/// </summary>
	public static PlayerSpawner Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (PlayerSpawner)FindObjectOfType(typeof(PlayerSpawner));
			}
			return instance;
		}
	}

	private void Awake()
	{
		instance = this;
	}
}
