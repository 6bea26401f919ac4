using UnityEngine;

/// <summary>
/// How much farther the bull carries the rider: the bull upgrades give up to 1, a helmet adds its
/// part. The bull rider's fall is slowed by this value.
/// </summary>
public static class PropertiesResolverBull
{
	/// <summary>The helmet's part, e.g. 0.1 for a helmet of 10 percent.</summary>
	public static float ValueDistanceScaleHelmet { get; set; }

	/// <summary>
	/// 0 without upgrades or helmet; the bull upgrades add their share bought, up to 1 with all.
	/// </summary>
	public static float ValueDistanceScale
	{
		get
		{
			float scale = ValueDistanceScaleHelmet;
			FM2_FastBull bull = FM2_PowerUpBase.GetPowerUp<FM2_FastBull>();
			if (bull != null)
			{
				scale += UpgradeProgress(bull.CurrentUpgradeIndex, bull.UpgradesCount);
			}
			return scale;
		}
	}

	/// <summary>
	/// Share of the upgrades bought: 0 with none (index 0), 1 with all (index count - 1).
	/// </summary>
	private static float UpgradeProgress(int index, int count)
	{
		return count > 1 ? Mathf.Clamp01((float)index / (count - 1)) : 0f;
	}
}
