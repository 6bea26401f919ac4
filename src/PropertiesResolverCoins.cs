/// <summary>
/// Coin multipliers: for each collected coin, and for the coins a combo pays (a helmet doubles
/// those).
/// </summary>
public static class PropertiesResolverCoins
{
	private static int perComboMultiplier = 1;

	/// <summary>Coins counted for each coin picked up.</summary>
	public static int ValueCoinsCountMultiplier
	{
		get { return 1; }
	}

	/// <summary>Multiplier of the coins a combo pays; 1 unless a helmet raises it.</summary>
	public static int ValuePerComboMultiplier
	{
		get { return perComboMultiplier; }
		set { perComboMultiplier = value; }
	}
}
