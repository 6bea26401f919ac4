/// <summary>
/// Global switches for optional scenery and effects. The static field initializer calls
/// ResetSettings, so every switch reads true when the class is first used. ResetSettings returns 0
/// only so it can serve as that initializer, and it can be called again to turn every switch back
/// on.
/// </summary>
public static class QualityEnabler
{
    public static bool EnableBuildings { get; set; }
    public static bool EnableTrees { get; set; }
    public static bool EnableBackgroundObjects { get; set; }
    public static bool EnableSeatingDecoration { get; set; }
    public static bool EnableParticles { get; set; }
    public static bool EnableNight { get; set; }
    public static bool EnableSeatingPlace { get; set; }
    public static bool EnableSeatingObjects { get; set; }
    public static bool EnableAvatar { get; set; }

    public static int ResetSettings()
    {
        EnableBuildings = true;
        EnableTrees = true;
        EnableBackgroundObjects = true;
        EnableSeatingDecoration = true;
        EnableSeatingPlace = true;
        EnableSeatingObjects = true;
        EnableParticles = true;
        EnableNight = true;
        EnableAvatar = true;
        return 0;
    }

    private static int init = ResetSettings();
}
