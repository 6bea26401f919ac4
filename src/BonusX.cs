/// <summary>
/// Levels of the power-ups a run builds up: the cape level and the sheep level (5 is the berserk
/// sheep), with the highest sheep level reached in the run. Losing the cape or the sheep drops
/// that level to 0; a revival resets them all.
/// </summary>
public static class BonusX
{
	private static int sheepLevel;

	public static int CloakLevel { get; set; }

	/// <summary>
	/// Raising the level also raises MaxLevelSheep; lowering it leaves the maximum as it was.
	/// </summary>
	public static int SheepLevel
	{
		get { return sheepLevel; }
		set
		{
			sheepLevel = value;
			if (sheepLevel > MaxLevelSheep)
			{
				MaxLevelSheep = sheepLevel;
			}
		}
	}

	/// <summary>Highest sheep level reached since the last reset.</summary>
	public static int MaxLevelSheep { get; private set; }

	public static void ResetAllPowerUps()
	{
		CloakLevel = 0;
		sheepLevel = 0;
		MaxLevelSheep = 0;
	}
}
