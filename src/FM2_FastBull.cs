/// <summary>
/// The fast bull power-up: its upgrade level is reported as bull_level.
/// </summary>
public class FM2_FastBull : FM2_PowerUpBase
{
}
