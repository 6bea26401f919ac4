/*
 * Stores the chosen play mode as a string under one PlayerPrefsWrapper key. On LevelStart it uses
 * that string to pick the mission generator, the survival generator or none, then forwards
 * per-frame updates, pause, resume, death and finish events to the chosen one. The stored value is
 * a fixed off value, a fixed survival value, or a pack and level pair joined by an underscore, and
 * anything else counts as a mission. LevelEnd drops the active generator, stops the session clock
 * and shows the game-over menu. Awake measures the start marker's distance from the player spawner
 * so that RestartLevel can put the marker back.
 */
using System;
using UnityEngine;

/// <summary>
/// Скрипт, запускающий и останавливающий уровни
/// </summary>
public sealed class LevelController : MonoBehaviour, IMainThread {
    private const string LEVEL_MODE_KEY = "Mission_Name";
    private const string LEVELS_OFF = "Mission_Off";
    private const string SURVIVAL_MODE = "Survival";

    private static LevelController lcInstance = null;

    /// <summary>
    /// Searches the scene with FindObjectOfType on every access and overwrites the cached field
    /// with the result, so this returns null once no controller exists, even after Awake has set
    /// the field.
    /// </summary>
    public static LevelController Instance {
        get {
            lcInstance = (LevelController)FindObjectOfType(typeof(LevelController));

            return lcInstance;
        }
    }

    [SerializeField]
    private LevelGenerator levelGenerator;
    [SerializeField]
    private MissionGenerator missionGenerator;

    public LevelGenerator SurvivalGenerator {
        get { return levelGenerator; }
    }

    public MissionGenerator MissionGenerator {
        get { return missionGenerator; }
    }


    public enum GENERATOR_MODE {
        MISSION,
        SURVIVAL,
        OFF
    }
    
    /// <summary>
    /// Mode reports this field, while LevelStart picks the generator from the stored mode string
    /// instead.
    /// </summary>
    private GENERATOR_MODE mode = GENERATOR_MODE.OFF;
    /// <summary>
    /// Generator driven during the current level; null between LevelEnd and LevelStart or when the
    /// stored mode is off, which is why every forwarding method checks it first.
    /// </summary>
    private BaseSceneGenerator bsg;
    public BaseSceneGenerator CurrentGenerator {
        get { return bsg; }
    }

    /// <summary>
    /// Set by LevelStart and cleared by LevelEnd and by the death and finish events; while true,
    /// LateUpdate adds each frame's time to GameSessionTime.
    /// </summary>
    private bool needTimeAdd;
    public float GameSessionTime
    {
        get;
        private set;
    }

    /// <summary>
    /// Handed to the generator as its start offset in LevelStart; RestartLevel leaves it at zero.
    /// </summary>
    private float offset;

    /// <summary>
    /// The start marker's x distance from the spawner, taken once in Awake and reapplied after
    /// RestartLevel moves the spawner back to x = 0.
    /// </summary>
    private float stadiumStartOffset;
    private StadionStart stadiumStart;

    #region Режим
    /// <summary>
    /// A missing key yields the off default, so a fresh install counts as off in all three checks;
    /// any other string, such as "2_5" from SetLevelPackLevel, is a mission.
    /// </summary>
    public static bool IsMission {
        get {
            string mode = PlayerPrefsWrapper.GetString(LEVEL_MODE_KEY, LEVELS_OFF);
            return mode != LEVELS_OFF && mode != SURVIVAL_MODE;
        }
    }

    public static bool IsSurvival {
        get {
            return PlayerPrefsWrapper.GetString(LEVEL_MODE_KEY, LEVELS_OFF) == SURVIVAL_MODE;
        }
    }

    public static bool IsOff {
        get {
            return PlayerPrefsWrapper.GetString(LEVEL_MODE_KEY, LEVELS_OFF) == LEVELS_OFF;
        }
    }

    /// <summary>
    /// Returns OFF when no controller is in the scene; each call runs the scene search in Instance
    /// twice.
    /// </summary>
    public static GENERATOR_MODE Mode {
        get {
            return null == Instance ? GENERATOR_MODE.OFF : Instance.mode;
        }
    }

    public static void SetSurvival() {
        PlayerPrefsWrapper.SetString(LEVEL_MODE_KEY, SURVIVAL_MODE);
    }

    public static void SetLevelPackLevel(int levelPackIndex, int levelIndex) {
        // Pack 2, level 5 is stored as "2_5"; GetLevelPackLevel passes this string to
        // LevelLoader.ParseLevelText to get the two numbers back.
        PlayerPrefsWrapper.SetString(LEVEL_MODE_KEY, levelPackIndex + "_" + levelIndex);
    }

    public static void GetLevelPackLevel(out int levelPackIndex, out int levelIndex) {
        if (IsMission) {
            LevelLoader.ParseLevelText(PlayerPrefsWrapper.GetString(LEVEL_MODE_KEY, LEVELS_OFF), out levelPackIndex, out levelIndex);
        } else {
            // Both outputs are -1 whenever survival or off is stored.
            levelPackIndex = levelIndex = -1;
        }
    }

    public static void DisableLevelGeneration() {
        PlayerPrefsWrapper.SetString(LEVEL_MODE_KEY, LEVELS_OFF);
    }
    #endregion

    #region Паузные штуки
    public void Pause() {
        if (null != bsg)
            bsg.Pause();
    }

    public void Resume() {
        if (null != bsg)
            bsg.Resume();
    }

    /// <summary>
    /// Returns the first run of consecutive ASCII digits and stops at the first non-digit after it,
    /// or returns an empty string when there are none; "adreno (tm) 320" yields "320", and
    /// "mali-t604 mp4" yields "604".
    /// </summary>
    private static string cropNumber(string text) {
        string number = string.Empty;
        bool startCrop = false;
        for (int i = 0; i < text.Length; i++) {
            int b = text[i];
            if (!startCrop && b <= '9' && b >= '0') {
                startCrop = true;
            }
            if (startCrop) {
                if (b > '9' || b < '0') {
                    break;
                }
                number += text[i];
            }
        }
        return number;
    }

    /// <summary>
    /// Tests in a fixed order: names containing "vgx" or "mbx" fail; a name with no parseable
    /// number passes; more than one CPU core passes; otherwise the model number is compared with a
    /// per-family threshold, and an unknown family passes. Example: "mali-400 mp" on one core gives
    /// 400, which meets the "&gt;= 400" test.
    /// </summary>
    private static bool IsPowerfulDevice( string GPU, int cpuCount )
    {
        Debug.Log( "Check powerful of GPU: " + GPU + " CPU count: " + cpuCount );
        string gpuLow = GPU.ToLower();

        int modelNumber = 0;
        if ( gpuLow.Contains( "vgx" ) || gpuLow.Contains( "mbx" ) )
        {
            // Грустные маленькие видюшки
			return false;
        }
        else if ( !Int32.TryParse( cropNumber( gpuLow ), out modelNumber ) )
        {
            // Also reached when the digit run is too long for an Int32, since TryParse then fails.
            return true;
        }
        else if ( cpuCount > 1 )
        {
            return true;
        }
        else if ( gpuLow.Contains( "mali" ) )
        {
            return modelNumber >= 400;
        }
        else if ( gpuLow.Contains( "adreno" ) )
        {
            return modelNumber >= 300;
        }
        else if ( gpuLow.Contains( "sgx" ) )
        {
            // Strict comparison, unlike the two families above, so "sgx 540" itself returns false.
            return modelNumber > 540;
        }

        return true;
    }

    /// <summary>
    /// Needs a StadionStart object and PlayerSpawner.Instance in the scene, because the offset line
    /// reads both transforms. It then lets each assigned generator set up its per-scene state
    /// through UnitySceneLoaded.
    /// </summary>
    void Awake() {
        Debug.Log( "Device model: " + SystemInfo.deviceModel );
        Debug.Log( "Device name: " + SystemInfo.deviceName );
        Debug.Log( "Device type: " + SystemInfo.deviceType );
        Debug.Log( "cpu count: " + SystemInfo.processorCount );
        Debug.Log( "cpu type: " + SystemInfo.processorType );
        Debug.Log( "gpu id: " + SystemInfo.graphicsDeviceID );
        Debug.Log( "gpu name: " + SystemInfo.graphicsDeviceName );
        Debug.Log( "gpu vendor: " + SystemInfo.graphicsDeviceVendor );

        // No generator runs until LevelStart picks one.
        bsg = null;

        lcInstance = this;

        stadiumStart = (StadionStart)FindObjectOfType(typeof(StadionStart));
        stadiumStartOffset = stadiumStart.transform.position.x - PlayerSpawner.Instance.transform.position.x;

        if (null != levelGenerator)
            levelGenerator.UnitySceneLoaded();

        if (null != missionGenerator)
            missionGenerator.UnitySceneLoaded();
    }

    /// <summary>
    /// Lets each generator release its per-scene state, then restores Skybox clearing on the main
    /// camera if one exists.
    /// </summary>
    void OnDestroy() {
        if (null != levelGenerator)
            levelGenerator.UnitySceneUnLoaded();

        if (null != missionGenerator)
            missionGenerator.UnitySceneUnLoaded();

        if (null != Camera.mainCamera) {
            Camera.mainCamera.clearFlags = CameraClearFlags.Skybox;
        }
    }

    /// <summary>
    /// Registers as an IMainThread listener; this is skipped when no MainThread instance exists.
    /// </summary>
    void Start() {
        if (null != MainThread.GetInstance())
            MainThread.GetInstance().AddListener(this);
    }

    void LateUpdate() {
        // The generator advances only while a player exists and the time scale is not zero; the
        // session clock below adds nothing while paused, because Time.deltaTime is then zero.
        if (null != GameInfo.GetInstance() && null != GameInfo.GetInstance().Player && null != bsg && 0f != Time.timeScale) {
            bsg.UpdateScene();
        }

        // Подсчитывает время сессии забегов
        if ( needTimeAdd ) {
            GameSessionTime += Time.deltaTime;
        }
    }
    #endregion

    #region Отдельные уровни
    /// <summary>
    /// Resets the session clock, cloak state and leaderboard tooltip delay, then picks a generator
    /// from the stored mode, gives it the current offset and starts it.
    /// </summary>
    public void LevelStart() {
        if (null != CameraControllerNew.Instance.Camera && QualityEnabler.EnableNight) {
            CameraControllerNew.Instance.Camera.clearFlags = CameraClearFlags.Skybox;
        }
        else if ( null != CameraControllerNew.Instance.Camera && !QualityEnabler.EnableNight ) {
            CameraControllerNew.Instance.Camera.clearFlags = CameraClearFlags.Skybox;
        }

        // Turns LateUpdate back on after LevelEnd has disabled this component.
        enabled = true;

        GameSessionTime = 0f;
        needTimeAdd = true; 

        PlayerCloakLife.NewLevel();
        RSTooltip.delayBeforeShowLeaderboard = 2f;

        // Mission takes precedence over survival; when the mode is off, bsg stays null and every
        // forwarding call does nothing.
        bsg = IsMission ? (BaseSceneGenerator)missionGenerator :
                          (IsSurvival ? (BaseSceneGenerator)levelGenerator :
                                        null);

        Console.Print(IsOff ? "All Generators is disabled" :
                              (IsSurvival ? "Survival Mode" : "Level Mode"), "LevelController");

        if (null != bsg) {
            bsg.offset = offset;
            bsg.LevelStart();
        }

        // Set only by PlayerDeathStart; LevelEnd reads it to choose between the win and loss
        // screens.
        playerIsDead = false;
    }

    /// <summary>
    /// A death always shows zero stars, and stars come only from the mission generator. Survival
    /// progress is saved as the run distance truncated to an int, so 1234.7 becomes 1234;
    /// LevelGenerator.LevelStart later reads this value as the statue distance.
    /// </summary>
    public void LevelEnd() {
        var stars = 0;
        needTimeAdd = false;

        if (null != bsg) {
            bsg.LevelEnd();
            if (bsg is MissionGenerator) {
                stars = (bsg as MissionGenerator).Stars;
            }
        }

        // Cleared before the menu is shown, so LateUpdate and the pause calls stop reaching the
        // finished generator.
        bsg = null;
        enabled = false;

        GameOverMenu.Show(string.Empty, !playerIsDead, playerIsDead ? 0 : stars);

        if (IsSurvival) {
            LevelLoader.Instance.SetLevelProgress(Constants.LevelPack.SURVIVAL, 0, (int)GameInfo.GetInstance().GetRun());

        }

        // Only a run without a death reports PlayerFinish to MainThread.
        if (!playerIsDead) {
            MainThread.GetInstance().PlayerFinish();
        }
    }

    /// <summary>
    /// Ends the current generator, then moves the camera to x = 7 and the spawner to x = 0, both
    /// with the spawner's y and z. It puts the start marker back at its Awake distance and parks
    /// the sled and sheep arrow at x = -100. After resetting revival, drop and pool state, it asks
    /// MainThread to start a new level.
    /// </summary>
    public void RestartLevel() {
        if (null != bsg)
            bsg.LevelEnd();

        var pos = PlayerSpawner.Instance.transform.position;
        pos.x = 7f;
        offset = pos.x;

        Camera.mainCamera.transform.position = pos;
        pos.x = 0f;
        PlayerSpawner.Instance.transform.position = pos;

        // With offset at zero, the next LevelStart places the first survival scene at x = 35.
        offset = 0f;


        pos = stadiumStart.transform.position;
        // With the spawner at x = 0, the marker lands at exactly its Awake distance from it.
        pos.x = offset + stadiumStartOffset;
        stadiumStart.transform.position = pos;

        if (null != ObjectiveController.Instance)
            ObjectiveController.Instance.Save();


        // The sled transform is assigned back through the property after moving, so PlayerRevival
        // receives the change through its setter.
        Transform sledTransform = PlayerRevival.Instance.SledTransform;
        sledTransform.position = new Vector3( -100, 0, 0 );
        PlayerRevival.Instance.SledTransform = sledTransform;
        SacrificeDevilSheepAnim.GetInstance().arrowTransform.position = new Vector3( -100, 0, 0 );
        PlayerRevival.Instance.ResetResurrectCount();
        Runner.dropFromAllRanners = false;
        DropBonus.Instance.Reset();
        // The old level's objects (the fallen body among them) go back to the pool.
        PlayObjectStorage.GetInstance().KillEveryBody();
        // Runs after the pool is emptied, so the new level starts without leftover objects.
        MainThread.GetInstance().StartNewLevel();

        (FindObjectOfType( typeof( StadionBackground ) ) as StadionBackground).Restart();
    }

    /// <summary>
    /// True from PlayerDeathStart until the next LevelStart.
    /// </summary>
    private bool playerIsDead = false;
    /// <summary>
    /// PlayerDeath, PlayerFinish and PlayerDeathStart each stop the session clock; only
    /// PlayerDeathStart marks the run as lost.
    /// </summary>
    public void PlayerDeath() {
        if (null != bsg)
            bsg.PlayerDeath();

        needTimeAdd = false; 
    }

    public void PlayerFinish() {
        if (null != bsg)
            bsg.PlayerFinish();

        needTimeAdd = false; 
    }

    public void PlayerDeathStart() {
        if (null != bsg)
            bsg.PlayerDeathStart();

        playerIsDead = true;

        needTimeAdd = false; 
    }
    #endregion
}
