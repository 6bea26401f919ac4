using UnityEngine;

/// <summary>After death: the save-me offer, the revival and the result screen.</summary>
public static class DeathScenes
{
	public static void Register()
	{
	}

	/// <summary>What the game scene holds of this area.</summary>
	public static void BuildGame(GameObject game)
	{
	}
}
