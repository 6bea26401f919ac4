/// <summary>
/// The heart power-up: each upgrade level is one heart slot. A heart picked up in the run fills a
/// free slot and is an extra life: a hit that would kill the player takes a heart instead.
/// </summary>
public class FM2_BonusLife : FM2_PowerUpBase
{
	/// <summary>
	/// The extra lives the player holds in this run.
	/// </summary>
	public static int AdditionalLifes;

	/// <summary>
	/// True while a heart slot is free: fewer extra lives than upgrade levels bought.
	/// </summary>
	public bool IsSlotsAvailable()
	{
		return AdditionalLifes < CurrentUpgradeIndex;
	}

	/// <summary>
	/// A heart is given: it becomes an extra life if a slot is free.
	/// </summary>
	public override void Execute()
	{
		if (IsSlotsAvailable())
		{
			AdditionalLifes++;
			FM2_LevelStartMarket.heart_powerup_lives_given++;
		}
	}
}
