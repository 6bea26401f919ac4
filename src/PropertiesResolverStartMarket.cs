/// <summary>
/// Values of the in-run market that helmets change.
/// </summary>
public static class PropertiesResolverStartMarket
{
	/// <summary>The percent taken off the price of a revival.</summary>
	public static int ValueDiscountPercent { get; set; }
}
