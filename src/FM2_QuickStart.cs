/// <summary>
/// The quick start power-up: its upgrade level is reported as quickstart_level.
/// </summary>
public class FM2_QuickStart : FM2_PowerUpBase
{
}
