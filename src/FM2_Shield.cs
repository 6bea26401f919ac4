/// <summary>
/// The shield power-up: its upgrade level is reported as shield_level.
/// </summary>
public class FM2_Shield : FM2_PowerUpBase
{
}
