/// <summary>
/// The cape power-up: its upgrade level is reported as cape_level.
/// </summary>
public class FM2_Cloak : FM2_PowerUpBase
{
}
