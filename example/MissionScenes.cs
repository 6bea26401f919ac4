using UnityEngine;

/// <summary>The missions' HUD and popups in the game scene, and the online services.</summary>
public static class MissionScenes
{
	public static void Register()
	{
	}

	/// <summary>What the game scene holds of this area.</summary>
	public static void BuildGame(GameObject game)
	{
	}
}
