using UnityEngine;

/// <summary>
/// Values of gliding and of the cape: how much gliding slows the fall (gliding upgrades and
/// helmets), and how soon and how fast a lost cape comes back (cape upgrades).
/// </summary>
public static class PropertiesResolverLevitation
{
	/// <summary>Fall speed the last gliding upgrade takes off.</summary>
	private const float POWER_UPGRADE = 1f;
	/// <summary>Part of the longest wait for a new cape that the last cape upgrade takes off.</summary>
	private const float CLOAK_WAIT_UPGRADE = 0.5f;
	/// <summary>Approach speed the last cape upgrade adds to a new cape.</summary>
	private const float CLOAK_SPEED_UPGRADE = 1f;

	/// <summary>Fall speed a helmet takes off while gliding.</summary>
	public static float ValuePowerHelmet { get; set; }

	/// <summary>Set while the hero rides a sheep.</summary>
	public static bool ValueIsPlayerSheepRider { get; set; }

	/// <summary>
	/// Fall speed taken off while gliding: the gliding upgrades (0 to 1) plus the helmet's part.
	/// </summary>
	public static float ValuePowerTotal
	{
		get
		{
			float power = ValuePowerHelmet;
			FM2_Gliding gliding = FM2_PowerUpBase.GetPowerUp<FM2_Gliding>();
			if (gliding != null)
			{
				power += POWER_UPGRADE * UpgradeProgress(gliding.CurrentUpgradeIndex, gliding.UpgradesCount);
			}
			return power;
		}
	}

	/// <summary>
	/// Part (0 to 0.5) of the longest wait for a new cape that the cape upgrades take off.
	/// </summary>
	public static float ValueViewCloakSpeedTotal
	{
		get { return CLOAK_WAIT_UPGRADE * CloakProgress(); }
	}

	/// <summary>
	/// Speed (0 to 1) the cape upgrades add to a new cape flying towards the hero.
	/// </summary>
	public static float ValueViewInScreenCloakSpeedTotal
	{
		get { return CLOAK_SPEED_UPGRADE * CloakProgress(); }
	}

	private static float CloakProgress()
	{
		FM2_Cloak cloak = FM2_PowerUpBase.GetPowerUp<FM2_Cloak>();
		return cloak != null ? UpgradeProgress(cloak.CurrentUpgradeIndex, cloak.UpgradesCount) : 0f;
	}

	/// <summary>
	/// Share of the upgrades bought: 0 with none (index 0), 1 with all (index count - 1).
	/// </summary>
	private static float UpgradeProgress(int index, int count)
	{
		return count > 1 ? Mathf.Clamp01((float)index / (count - 1)) : 0f;
	}
}
