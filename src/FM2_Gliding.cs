/// <summary>
/// The gliding power-up: its upgrade level is reported as gliding_level.
/// </summary>
public class FM2_Gliding : FM2_PowerUpBase
{
}
