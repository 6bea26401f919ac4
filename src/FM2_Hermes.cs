/// <summary>
/// The Hermes attack power-up: the battle with Hermes grows faster and pays more coins with each upgrade level.
/// </summary>
public class FM2_Hermes : FM2_PowerUpBase
{
}
