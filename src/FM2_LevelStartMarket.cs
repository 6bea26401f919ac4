using UnityEngine;

/// <summary>
/// The market offered at the start of a level. It gives the material that power-up icons are
/// drawn with on the UI, and keeps the run's power-up statistics for analytics.
/// </summary>
public class FM2_LevelStartMarket : MonoBehaviour
{
	/// <summary>
	/// Metres ridden on the bull thanks to the fast bull power-up in this run.
	/// </summary>
	public static int bull_powerup_distance_used;

	/// <summary>
	/// Extra lives the heart power-up has given in this run.
	/// </summary>
	public static int heart_powerup_lives_given;

	public static FM2_LevelStartMarket Instance { get; private set; }

	[SerializeField]
	private Material iconMaterial;

	public Material IconMaterial
	{
		get { return iconMaterial; }
	}

	private void Awake()
	{
		Instance = this;
	}
}
