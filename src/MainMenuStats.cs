/// <summary>
/// Static menu state kept for the whole process: the last and the new level pack (both -1 until
/// set), whether the main comic has been shown, the scene to load, and two startup flags.
/// </summary>
public static class MainMenuStats
{
	private static int lastLevelPack = -1;
    private static int newLevelPack = -1;

    public static bool MainComics { get; set; }

    public static int LastLevelPack
	{
		get
		{
			return lastLevelPack;
		}
		set
		{
			lastLevelPack = value;
		}
	}

    public static int NewLevelPack
    {
        get
        {
            return newLevelPack;
        }
        set
        {
            newLevelPack = value;
        }
    }

	public static LoadingScene SceneToLoad { get; set; }
	public static bool NeediCloud { get; set; }
	public static bool FirstStart { get; set; }
}
