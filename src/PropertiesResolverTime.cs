/// <summary>
/// Values of the time bonus that helmets change: the percent added to its time and to its chance to
/// appear.
/// </summary>
public static class PropertiesResolverTime
{
	/// <summary>Percent a helmet adds to the time bonus's time.</summary>
	public static float ValueActiveTimeBonusIncreasePersent { get; set; }

	/// <summary>Percent a helmet adds to the time bonus's chance to appear.</summary>
	public static float ValueViewChanceHelmet { get; set; }
}
