using UnityEngine;

/// <summary>The scenery of the game scene: the stadium, its spectators and the tooltip strip.</summary>
public static class SceneryScenes
{
	public static void Register()
	{
	}

	/// <summary>What the game scene holds of this area.</summary>
	public static void BuildGame(GameObject game)
	{
	}
}
