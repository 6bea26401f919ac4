using UnityEngine;

/// <summary>Hermes: the chase in the run and the tap battle.</summary>
public static class HermesScenes
{
	public static void Register()
	{
	}

	/// <summary>What the game scene holds of this area.</summary>
	public static void BuildGame(GameObject game)
	{
	}
}
