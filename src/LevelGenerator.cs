/*
 * Builds the survival track ahead of the player from scene templates. Whenever the base class's
 * Edge reaches nextSceneX, it builds a weighted pool of the scenes whose speed range fits the
 * player's speed and whose group, distance and day or night rules allow them, then lays one at
 * random from that x. At random distance intervals UpdateScene rerolls which optional scene groups
 * are on. It switches to the sheep-line set while the cloak is lost or a sheep rider runs, and
 * places a statue at the stored best survival distance. UnitySceneLoaded must run before
 * LevelStart, because it allocates the group flags and the candidate list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

/// <summary>
/// Скрипт для генерации уровня
/// </summary>
public sealed class LevelGenerator : BaseSceneGenerator {
    /// <summary>
    /// The first reroll happens at a random whole distance from HardRangeStartMin to
    /// HardRangeStartMax inclusive, e.g. 600 to 700.
    /// </summary>
    [HideInInspector]
    [SerializeField]
    private int hardRangeStartMin = 600; //Default: 600
    public int HardRangeStartMin {
        get { return hardRangeStartMin; }
		set { hardRangeStartMin = value; }
    }

    [SerializeField]
    [HideInInspector]
    private int hardRangeStartMax = 700; //Default: 700
    public int HardRangeStartMax {
        get { return hardRangeStartMax; }
		set { hardRangeStartMax = value; }
    }

    /// <summary>
    /// Each later reroll happens HardRangeMin to HardRangeMax metres after the previous one, with
    /// both ends included because of the +1 on the integer Random.Range's exclusive upper bound.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private int hardRangeMin = 800; //Default: 800
    public int HardRangeMin {
        get { return hardRangeMin; }
		set { hardRangeMin = value; }
    }

    [SerializeField]
    [HideInInspector]
    private int hardRangeMax = 1200; //Default: 1200
    public int HardRangeMax {
        get { return hardRangeMax; }
		set { hardRangeMax = value; }
    }

    /// <summary>
    /// At each reroll the group is on when a random value in [0, 1] is at most this chance, so 0.3
    /// gives it about a 30% chance.
    /// </summary>
    [HideInInspector]
    [SerializeField]
    private float hardBarrierChance = 0.3f;
    public float HardBarrierChance {
        get { return hardBarrierChance; }
		set { hardBarrierChance = value; }
    }

    [HideInInspector]
    [SerializeField]
    private float hardRoperChance = 0.3f;
    public float HardRoperChance {
        get { return hardRoperChance; }
		set { hardRoperChance = value; }
    }

    [SerializeField]
    [HideInInspector]
    private float hardPowerChance = 0.3f;
    public float HardPowerChance {
        get { return hardPowerChance; }
		set { hardPowerChance = value; }
    }

    /// <summary>
    /// Scales DEFAULT scene priorities while any optional group is on; with 0.5, priority 4 becomes
    /// 2 copies in the pool.
    /// </summary>
    [HideInInspector]
    [SerializeField]
    private float hardDefaultPriority = 0.5f;
    public float HardDefaultPriority {
        get { return hardDefaultPriority; }
		set { hardDefaultPriority = value; }
    }

    #region Сцены
    /// <summary>
    /// When set, LevelStart spawns four start-animation runners around the camera.
    /// </summary>
    [SerializeField]
    private bool createBotsOnStart;
    
    /// <summary>
    /// Sorted by SortBySpeed whenever resources are reloaded.
    /// </summary>
    private SceneInfo[] scenes;
    private SceneInfo[] scenesSheep;



    public int ScenesCount {
        get { return null == scenes ? 0 : scenes.Length; }
    }

    /// <summary>
    /// доступ по индексу из списка, возвращает null если index не валиден
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public SceneInfo GetScene(int index) {
        // Any out-of-range index, and every index while scenes is unassigned, returns null.
        return (index > -1 && index < ScenesCount) ? scenes[index] : null;
    }
    #endregion

    /// <summary>
    /// Runs LevelController's scene search twice per call.
    /// </summary>
    public static LevelGenerator Instance {
        get {
            return LevelController.Instance != null ? LevelController.Instance.SurvivalGenerator : null;
        }
    }

    public int DifficultLevelsCount {
        get { return 0; }
    }


    #region Функционал генератора
    /// <summary>
    /// Weighted candidate pool: each fitting scene is added once per priority point, so a uniform
    /// pick favours scenes in proportion to their priority.
    /// </summary>
    private List<SceneInfo> links;
    /// <summary>
    /// Start x of the next scene; it moves to the right edge of each placed scene.
    /// </summary>
    private float nextSceneX = 20f;
    private bool isSheepLine = false;
    private bool statueCreated = false;
    /// <summary>
    /// 1 while no optional group is on, otherwise HardDefaultPriority.
    /// </summary>
    private float _hardDefPriority = 1f;
    /// <summary>
    /// Passed to AddObjects and GetBounds for each placed scene; rerolled within [0, 0.8] and zero
    /// at level start.
    /// </summary>
    private float squeezeOfScene;
    /// <summary>
    /// Indexed by SceneListType and sized to its LENGTH value; each reroll sets the BARRIERS, ROPER
    /// and POWER entries.
    /// </summary>
    private bool[] groupsEnabled;
    /// <summary>
    /// Run distance at which the next reroll of groups and squeeze happens.
    /// </summary>
    private int _hardNextMeters = 0;

    /// <summary>
    /// Расстояние до статуи
    /// </summary>
    private float statueM = 1000f;
    /// <summary>
    /// Edges of the ±15 window around statueM that InStatueLock tests against.
    /// </summary>
    private float statueM_Left;
    private float statueM_Right;

    /// <summary>
    /// Получает объект сцены как DifficultLevel
    /// </summary>
    /// <param name="index">Индекс сцены</param>
    /// <returns>Вернет null если индекс не валиден</returns>
    public DifficultLevel GetDifficultLevel(int index) {
        return null;
    }

    /// <summary>
    /// Создание и укладывание рандомной сцены
    /// </summary>
    void SpawnRandomScene() {
        var playerSpeed = PlayerVelocityInfo.Instance.VelocityCoef * 100f; //100 - из за того что выбивается десятичные дроби
        // The pool is rebuilt from scratch on each call, so it reflects the current speed, run
        // distance, time of day and group flags.
        links.Clear();
        var lineScenes = isSheepLine ? scenesSheep : scenes;
        var run = GameInfo.GetInstance().GetRun();

        var isDay = LusterManager.Insatnce.isDay();

        for (var i = 0; i < lineScenes.Length; ++i) {
            SceneInfo si = lineScenes[i];

            if (groupsEnabled[(int)si.ListType] && 
                si.PerseySpeed <= playerSpeed && si.PerseySpeed2 >= playerSpeed &&
                run >= si.CreateFromDistance) {
                // Skips scenes that are not available at the current time of day, and skips POWER
                // scenes while the player is a PlayerBullRider.
                if ((isDay && !si.AvailableAtDay || !isDay && !si.AvailableAtNight) ||
                    (si.ListType == SceneInfo.SceneListType.POWER && GameInfo.GetInstance().Player is PlayerBullRider)) {
                    continue;
                }

                // Example: priority 1 scaled by 0.5 rounds to 0 and is raised to 1, so a fitting
                // DEFAULT scene always keeps at least one entry.
                int priority = (si.ListType == SceneInfo.SceneListType.DEFAULT ? Mathf.Max(1, Mathf.RoundToInt(si.Priority * _hardDefPriority)) : si.Priority);
                for (var j = 0; j < priority; j++) {
                    links.Add(si);
                }
            }
        }

        // If no sheep-line scene fits, the line is dropped for this scene and the normal scenes
        // are tried at once; the next update checks the line again.
        if (isSheepLine && links.Count == 0) {
            isSheepLine = false;
            // The recursive call cannot repeat, because the flag is now false.
            SpawnRandomScene();
            return;
        }


        if (links.Count > 0) {
            var index = UnityEngine.Random.Range(0, links.Count);

            var si = links[index];
            if (null != si) {
                // A sheep-line scene starts 3 units after the previous right edge; AddObjects
                // returns the placed scene's right edge, which becomes the next start.
                var sheepOffset = isSheepLine ? 3f : 0f;
                var widthOfScene = si.RealSize.x;
                nextSceneX += sheepOffset;
                var rightEdge = AddObjects(si, nextSceneX, squeezeOfScene);
                var bounds = GetBounds(si, nextSceneX, squeezeOfScene);
                LevelGeneratorStats.AddScene(nextSceneX, rightEdge, si.name);
                nextSceneX = rightEdge;

            }
        } else {
            // When nothing fits, the slot is skipped: nextSceneX moves up to the current Edge, so
            // the next update tries again and the skipped stretch stays empty.
            nextSceneX = Edge;
        }
    }

    private bool CanCreateScene(SceneInfo si) {
        var playerSpeed = PlayerVelocityInfo.Instance.VelocityCoef;
        return si.PerseySpeed <= playerSpeed && si.PerseySpeed2 >= playerSpeed;
    }

    private const float statueLockDist = 30f;
    private const float statueLockRight = 15f;
    private const float statueLockLeft = -15f;

    /// <summary>
    /// True while run + 35 lies within statueM ± 15; with statueM 1000 that holds for runs from 950
    /// to 980.
    /// </summary>
    private bool InStatueLock() {
        var runnerX = GameInfo.GetInstance().GetRun() + 35f;
        return runnerX >= statueM_Left && runnerX <= statueM_Right;
    }

    private Cmp_StatueSounds statueSounds;
    public override void UpdateScene() {
        // The lock flag is set before base.UpdateScene so that the base class sees the current
        // value.
        privateLock = InStatueLock();
        base.UpdateScene();

        // Countdown started by ShowMenu(float); the menu opens on the first update once the delay
        // has run out.
        if (needShowMenuGameOver) {
            needShowMenuGameOverTime -= Time.deltaTime;
            if (needShowMenuGameOverTime <= 0f) {
                needShowMenuGameOver = false;
                ShowMenu();
            }
        }

        var playerX = GameInfo.GetInstance().GetRun();
        
        // Example: the first threshold is 650; passing it sets the next one 800 to 1200 metres
        // later and rerolls squeeze and the three optional groups.
        if (playerX >= _hardNextMeters) {
            _hardNextMeters += UnityEngine.Random.Range(HardRangeMin, HardRangeMax + 1);
            squeezeOfScene = UnityEngine.Random.Range(0f, 0.8f);
            groupsEnabled[(int)(SceneInfo.SceneListType.BARRIERS)] = UnityEngine.Random.Range(0f, 1f) <= HardBarrierChance;
            groupsEnabled[(int)(SceneInfo.SceneListType.ROPER)] = UnityEngine.Random.Range(0f, 1f) <= HardRoperChance;
            groupsEnabled[(int)(SceneInfo.SceneListType.POWER)] = UnityEngine.Random.Range(0f, 1f) <= HardPowerChance;

            _hardDefPriority = 1f;
            // Any enabled group from BARRIERS up to LENGTH switches DEFAULT scenes to the reduced
            // weight.
            for (int i = (int)(SceneInfo.SceneListType.BARRIERS); i < (int)(SceneInfo.SceneListType.LENGTH); i++) {
                if (groupsEnabled[i]) {
                    _hardDefPriority = HardDefaultPriority;
                    break;
                }
            }
        }

        
        // These early returns come after the reroll, so rerolls still happen while spawning is not
        // possible; links is null only before load and after unload.
        if (null == links)
            return;
            
        if (null == PlayerVelocityInfo.Instance)
            return;

        var player = GameInfo.GetInstance().Player;
        if (null == player) {
            return;
        }

        var runnerX = player.transform.position.x;

        //Проверка ветки
        isSheepLine = PlayerCloakLife.CloakLost || player is PlayerSheepRider;

        //заспавнились не все сцены, тру пассаж, господа
        if (Edge >= nextSceneX) {
            SpawnRandomScene();
        }

        
        var run = GameInfo.GetInstance().GetRun();

        // A stored progress of 0 leaves statueM below 1, so no statue appears. Otherwise it is
        // made once, when run plus a lead of 25 + 10 × VelocityCoef reaches statueM; with statueM
        // 1000 and coefficient 2 that is run 955, placed 45 units ahead of the player.
        if (statueM > 1f && !statueCreated && run + (25f + 10f * PlayerVelocityInfo.Instance.VelocityCoef) >= statueM) {
            statueCreated = true;
            try {
                var statue = PlayObjectStorage.GetInstance().CreatePlayObjectByName(
                    "_obstacles/HighScoreStatue",
                    new Vector3(runnerX + (statueM - run), 1.54f, 0f),
                    Quaternion.identity, null, false
                ) as Statue;
                statueSounds = statue.sounds;
            }
            catch (Exception e) {
                // statueCreated stays true after a failure, so creation is not retried this level.
                statueSounds = null;
                Debug.LogError("STATUE ERROR - " + e.ToString() + "\n" + e.StackTrace);
            }
        }

        // Plays the jump sound once, when the run passes statueM; clearing statueSounds stops it
        // from repeating.
        if (statueCreated && null != statueSounds && run >= statueM) {
            statueSounds.JumpedStatue();
            statueSounds = null;
        }

        // Fed the player's world x, the same coordinate system as the scene edges passed to
        // AddScene.
        LevelGeneratorStats.Update(runnerX);
    }

    #endregion

    public override void UnitySceneLoaded() {
        base.UnitySceneLoaded();
        // Allocated here rather than in LevelStart, so LevelStart, UpdateScene and
        // SpawnRandomScene all depend on this having run first.
        groupsEnabled = new bool[(int)(SceneInfo.SceneListType.LENGTH)];

        NewLevel();

        links = new List<SceneInfo>(100);
        nextSceneX = 35f;

        // Loads the survival and sheep-line scene lists and sorts the survival list before any
        // level starts.
        TrimRunners = true;
        UpdateResources();
    }

    public override void UnitySceneUnLoaded() {
        base.UnitySceneUnLoaded();
        if ( null != links ) {
            links.Clear();
            // Nulling the list makes UpdateScene return before spawning after the scene unloads.
            links = null;
        }
    }

    /// <summary>
    /// Resets all per-run state: DEFAULT on and the other groups off, a new first reroll point, no
    /// sheep line or statue, speed coefficient zero, and the first scene at 35 + offset.
    /// </summary>
    public override void LevelStart() {
        base.LevelStart();

        squeezeOfScene = 0f;
        groupsEnabled[(int)SceneInfo.SceneListType.DEFAULT] = true;
        _hardNextMeters = UnityEngine.Random.Range(HardRangeStartMin, HardRangeStartMax + 1);
        _hardDefPriority = 1f;
        for (int i = (int)(SceneInfo.SceneListType.BARRIERS); i < groupsEnabled.Length; i++) {
            groupsEnabled[i] = false;
        }

        isSheepLine = statueCreated = false;
        PlayerVelocityInfo.Instance.VelocityCoef = 0f;
        nextSceneX = 35f + offset;

        links.Clear();

        // Negative progress is clamped to 0, which later skips the statue.
        statueM = Mathf.Max(0f, LevelLoader.Instance.GetLevelPackProgress(Constants.LevelPack.SURVIVAL));
        statueM_Left = statueM + statueLockLeft;
        statueM_Right = statueM + statueLockRight;

        LevelGeneratorStats.StartLevel();

        if (createBotsOnStart) {
            Vector3 cameraPos = Camera.mainCamera.transform.position;
            PlayObjectStorage storage = PlayObjectStorage.GetInstance();
            // Random.value * 2 - 1 lies in [-1, 1], so each runner appears within 3 units left or
            // right of the camera.
            storage.CreatePlayObjectByName("_other/RunnerStartAnim", cameraPos + new Vector3(UnityEngine.Random.value * 2f - 1f, 0, 0) * 3f, Quaternion.identity, null, false);
            storage.CreatePlayObjectByName("_other/RunnerStartAnim", cameraPos + new Vector3(UnityEngine.Random.value * 2f - 1f, 0, 0) * 3f, Quaternion.identity, null, false);
            storage.CreatePlayObjectByName("_other/RunnerStartAnim", cameraPos + new Vector3(UnityEngine.Random.value * 2f - 1f, 0, 0) * 3f, Quaternion.identity, null, false);
            storage.CreatePlayObjectByName("_other/RunnerStartAnim", cameraPos + new Vector3(UnityEngine.Random.value * 2f - 1f, 0, 0) * 3f, Quaternion.identity, null, false);
        }
    }

    public override void LevelEnd() {
        base.LevelEnd();
        links.Clear();
    }

    /// <summary>
    /// Beyond the record distance, a falling statue is dropped at the player's x from height 100
    /// and the menu is not opened here. Otherwise, or when creating the statue fails, the level
    /// ends at once through ShowMenu.
    /// </summary>
    public override void PlayerDeath() {
        base.PlayerDeath();
        if (GameInfo.GetInstance().GetRun() > statueM) {
            try {
                PlayObjectStorage.GetInstance().CreatePlayObjectByName(
                        "_obstacles/HighScoreStatueFall",
                        new Vector3(GameInfo.GetInstance().Player.transform.position.x, 100f, 0f),
                        Quaternion.identity, null, false
                    );
            } catch (Exception e) {
                ShowMenu();
                Debug.LogError("STATUE ERROR - " + e.ToString());
            }
        } else {
            ShowMenu();
        }
    }

    /// <summary>
    /// Ends the level through MainThread straight away.
    /// </summary>
    public void ShowMenu() {
        MainThread.GetInstance().EndLevel();
    }

    private bool needShowMenuGameOver = false;
    private float needShowMenuGameOverTime = 1f;
    /// <summary>
    /// Only arms the countdown; UpdateScene calls ShowMenu() once the time has elapsed.
    /// </summary>
    public void ShowMenu(float time) {
        needShowMenuGameOver = true;
        needShowMenuGameOverTime = time;
    }

    public override void UpdateResources() {
        scenes = ScenesManager.Instance.SurvivalScenes;
        scenesSheep = ScenesManager.Instance.SurvivalScenesSheepLine;
        // Only the main survival list is sorted; the sheep-line list keeps its given order.
        SortBySpeed();
        base.UpdateResources();
    }
    /// <summary>
    /// Orders by PerseySpeed, then PerseySpeed2, then Priority, then name, so scenes with distinct
    /// names get the same order whatever order they arrive in.
    /// </summary>
    private static int CompareSpeedOfScenes(SceneInfo a, SceneInfo b) {
        if (a.PerseySpeed != b.PerseySpeed) {
            return a.PerseySpeed.CompareTo(b.PerseySpeed);
        }

        if (a.PerseySpeed2 != b.PerseySpeed2) {
            return a.PerseySpeed2.CompareTo(b.PerseySpeed2);
        }

        if (a.Priority != b.Priority) {
            return a.Priority.CompareTo(b.Priority);
        }
        return a.name.CompareTo(b.name);
    }

    public void SortBySpeed() {
        // Copies into a List so that it can use List.Sort with this comparison, then replaces the
        // array.
        var sorted = new List<SceneInfo>(scenes);
        sorted.Sort(CompareSpeedOfScenes);
        scenes = sorted.ToArray();
    }
}
