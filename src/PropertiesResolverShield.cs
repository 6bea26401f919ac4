/// <summary>
/// Values of the shield bonus that helmets change.
/// </summary>
public static class PropertiesResolverShield
{
	/// <summary>Percent a helmet adds to the shield's chance to appear.</summary>
	public static float ValueViewChanceHelmet { get; set; }
}
