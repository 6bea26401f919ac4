using UnityEngine;

/// <summary>
/// The market's part in a survival run: it tells the player's parts which market goods they have
/// (the coin magnet) and starts each run's market state afresh.
/// </summary>
public class FM_Controller : MonoBehaviour
{
	public static FM_Controller Instance { get; private set; }

	/// <summary>
	/// The coin magnet power-up once it is bought, null before (or when the scene has none).
	/// </summary>
	public FM2_Magnet magnet
	{
		get
		{
			FM2_Magnet m = FM2_PowerUpBase.GetPowerUp<FM2_Magnet>();
			return m != null && m.CurrentUpgradeIndex > 0 ? m : null;
		}
	}

	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// The survival intro is over and the run begins: no extra lives are carried in, and the run's
	/// power-up statistics start from zero.
	/// </summary>
	public void SurvivalStart()
	{
		FM2_BonusLife.AdditionalLifes = 0;
		FM2_LevelStartMarket.bull_powerup_distance_used = 0;
		FM2_LevelStartMarket.heart_powerup_lives_given = 0;
	}
}
