/// <summary>
/// The coin magnet power-up: once bought, the player pulls in nearby coins (Cmp_CoinMagnetPowerUp).
/// </summary>
public class FM2_Magnet : FM2_PowerUpBase
{
}
