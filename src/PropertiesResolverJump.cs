/// <summary>
/// Additions to the jump. No upgrade or helmet of this version changes the jump, so both are 0.
/// </summary>
public static class PropertiesResolverJump
{
	/// <summary>Speed added to the jump's launch speed.</summary>
	public static float ValuePowerTotal
	{
		get { return 0f; }
	}

	/// <summary>Seconds added to the time a held jump keeps climbing.</summary>
	public static float ValueTimeMaxJump
	{
		get { return 0f; }
	}
}
