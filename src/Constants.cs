/// <summary>
/// Game-wide constants.
/// </summary>
public static class Constants
{
	/// <summary>
	/// Level packs: survival is the endless run; the others are mission packs (positive values).
	/// </summary>
	public enum LevelPack
	{
		SURVIVAL = 0,
		Main = 1,
		HERMES = 2
	}
}
