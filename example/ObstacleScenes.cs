using UnityEngine;

/// <summary>The obstacles and pickups of the run: their pool prefabs and the level scenes that hold them.</summary>
public static class ObstacleScenes
{
	public static void Register()
	{
	}

	/// <summary>What the game scene holds of this area.</summary>
	public static void BuildGame(GameObject game)
	{
	}
}
