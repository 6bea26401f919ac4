using UnityEngine;

/// <summary>
/// The picture of a power-up, as the market and the run show it; PowerUp is the power-up it stands
/// for (the one set on it, else a power-up component on the icon itself).
/// </summary>
public class FM2_Icon : MonoBehaviour
{
	[SerializeField]
	private FM2_PowerUpBase powerUp;

	public FM2_PowerUpBase PowerUp
	{
		get { return powerUp != null ? powerUp : GetComponent<FM2_PowerUpBase>(); }
	}
}
