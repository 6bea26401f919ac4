/// <summary>
/// The Hermes defence power-up: its upgrade level is reported as hermes_defense_level.
/// </summary>
public class FM2_HeroDefense : FM2_PowerUpBase
{
}
