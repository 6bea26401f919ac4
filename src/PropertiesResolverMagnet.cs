using UnityEngine;

/// <summary>
/// Values of the coin magnet: how long the magnet bonus lasts (longer with each bought magnet
/// upgrade, and by a percentage a helmet may add), how often it appears, and whether a magnet bonus
/// or magnet helmet is at work.
/// </summary>
public static class PropertiesResolverMagnet
{
	/// <summary>Seconds a magnet bonus lasts without upgrades.</summary>
	private const float ACTIVE_TIME = 8f;
	/// <summary>Seconds the last magnet upgrade adds.</summary>
	private const float ACTIVE_TIME_UPGRADE = 8f;
	/// <summary>Chance in percent that a magnet bonus is created where the level offers one.</summary>
	private const float VIEW_CHANCE = 30f;

	/// <summary>Set while a magnet bonus is active.</summary>
	public static bool ValueUseBonus { get; set; }

	/// <summary>Set while a magnet helmet is active.</summary>
	public static bool ValueUseHelmet { get; set; }

	/// <summary>Percent a helmet adds to the magnet's time.</summary>
	public static float ValueActiveTimeBonusIncreasePersent { get; set; }

	/// <summary>Percent a helmet adds to the magnet's chance to appear.</summary>
	public static float ValueViewChanceHelmet { get; set; }

	/// <summary>
	/// Seconds the magnet bonus lasts: 8 plus up to 8 more with the magnet upgrades, then raised by
	/// the helmet's percent (8 s at +50% gives 12 s).
	/// </summary>
	public static float ValueActiveTimeBonus
	{
		get
		{
			float time = ACTIVE_TIME;
			FM2_Magnet magnet = FM2_PowerUpBase.GetPowerUp<FM2_Magnet>();
			if (magnet != null)
			{
				time += ACTIVE_TIME_UPGRADE * UpgradeProgress(magnet.CurrentUpgradeIndex, magnet.UpgradesCount);
			}
			return time * (1f + ValueActiveTimeBonusIncreasePersent / 100f);
		}
	}

	/// <summary>
	/// Chance in percent (1..99 is rolled against it) that a magnet bonus appears.
	/// </summary>
	public static float ValueViewChanceTotal
	{
		get { return VIEW_CHANCE + ValueViewChanceHelmet; }
	}

	/// <summary>
	/// Share of the upgrades bought: 0 with none (index 0), 1 with all (index count - 1).
	/// </summary>
	private static float UpgradeProgress(int index, int count)
	{
		return count > 1 ? Mathf.Clamp01((float)index / (count - 1)) : 0f;
	}
}
