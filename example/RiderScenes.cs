using UnityEngine;

/// <summary>The rider modes: the sheep rider, the bull man and the bull rider, the sheep bullet.</summary>
public static class RiderScenes
{
	public static void Register()
	{
	}

	/// <summary>What the game scene holds of this area.</summary>
	public static void BuildGame(GameObject game)
	{
	}
}
