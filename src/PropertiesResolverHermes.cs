using UnityEngine;

/// <summary>
/// Values of the battle with Hermes: lives and hit power of both sides (the Hermes upgrades raise
/// the hero's hit, the defense upgrades his lives), what helmets add, and the chance to win a
/// helmet.
/// </summary>
public static class PropertiesResolverHermes
{
	private const int PERSEY_LIFES = 3;
	/// <summary>Lives the last defense upgrade adds.</summary>
	private const int PERSEY_LIFES_UPGRADE = 2;
	private const int PERSEY_POWER = 10;
	/// <summary>Hit power the last Hermes upgrade adds.</summary>
	private const int PERSEY_POWER_UPGRADE = 10;
	private const int HERMES_LIFES = 90;
	private const int HERMES_POWER = 1;

	private static float helmetsChanceCoefHelmet = 1f;

	/// <summary>Attacks of Hermes a helmet absorbs in one battle.</summary>
	public static int ValuePerseyDeffenceHelmet { get; set; }

	/// <summary>Multiplier a helmet adds to the hero's last hits (0 = none).</summary>
	public static int ValuePerseyPowerHelmet { get; set; }

	/// <summary>Multiplier of the chance to win a helmet that a helmet sets; 1 without one.</summary>
	public static float ValueHelmetsChanceCoefHelmet
	{
		get { return helmetsChanceCoefHelmet; }
		set { helmetsChanceCoefHelmet = value; }
	}

	/// <summary>Multiplier of the chance to win a helmet from a battle.</summary>
	public static float ValueHelmetsChanceCoefTotal
	{
		get { return helmetsChanceCoefHelmet; }
	}

	/// <summary>The hero's lives in a battle: 3, up to 5 with the defense upgrades.</summary>
	public static int ValuePerseyLifes
	{
		get
		{
			FM2_HeroDefense defense = FM2_PowerUpBase.GetPowerUp<FM2_HeroDefense>();
			float t = defense != null ? UpgradeProgress(defense.CurrentUpgradeIndex, defense.UpgradesCount) : 0f;
			return PERSEY_LIFES + Mathf.RoundToInt(PERSEY_LIFES_UPGRADE * t);
		}
	}

	/// <summary>The hero's hit: 10, up to 20 with the Hermes upgrades.</summary>
	public static int ValuePerseyPower
	{
		get
		{
			FM2_Hermes hermes = FM2_PowerUpBase.GetPowerUp<FM2_Hermes>();
			float t = hermes != null ? UpgradeProgress(hermes.CurrentUpgradeIndex, hermes.UpgradesCount) : 0f;
			return PERSEY_POWER + Mathf.RoundToInt(PERSEY_POWER_UPGRADE * t);
		}
	}

	/// <summary>Hermes' lives in a battle.</summary>
	public static int ValueHermesLifes
	{
		get { return HERMES_LIFES; }
	}

	/// <summary>Lives one attack of Hermes takes.</summary>
	public static int ValueHermesPower
	{
		get { return HERMES_POWER; }
	}

	/// <summary>
	/// Share of the upgrades bought: 0 with none (index 0), 1 with all (index count - 1).
	/// </summary>
	private static float UpgradeProgress(int index, int count)
	{
		return count > 1 ? Mathf.Clamp01((float)index / (count - 1)) : 0f;
	}
}
