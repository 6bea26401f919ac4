using UnityEngine;

/// <summary>The market and the store.</summary>
public static class MarketScenes
{
	public static void Register()
	{
	}

	/// <summary>What the game scene holds of this area.</summary>
	public static void BuildGame(GameObject game)
	{
	}
}
