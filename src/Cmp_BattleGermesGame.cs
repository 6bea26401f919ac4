/*
 * Runs a tap-the-sheep battle minigame. GameReady starts it, Update moves an intro timeline from
 * Ready to Fight against startGameDelay, and StartBattle then starts a loop that spawns one sheep
 * per region and reads one tap each frame. Successful taps call Hit, which lowers Germes health.
 * Fail asks the sheep to attack, and its "attack" animation event calls TakeDamage, which lowers
 * Persey health. Update turns the first death into Win or Lose and calls StopGame, and the
 * "finalHit" animation event later calls EndGame. SendEvent stores curState and notifies
 * listeners, while static counters keep statistics across battles until Reset clears them.
 */
using UnityEngine;
using System.Collections.Generic;


[RequireComponent(typeof(BattleGermes))]
public class Cmp_BattleGermesGame : ComponentBase, IAnimEventListener, IMainThread
{
	/// <summary>
	/// The declaration order matters: BuildSheep compares curState with SheepsOut. SendEvent stores
	/// every event it sends as curState, so curState is simply the last event sent, such as
	/// SheepTap or Attak.
	/// </summary>
	public enum BattleEvent {
		NONE = 0,
		Ready,
		Steady,
		SteadySheep,
		SheepsOut,
		Fight,
		Start,

		RegionRecalculated,
		SheepArrived,

		AttakStart,

		SheepTap,
        SheepTapEnd,
		SheepMiss,

		Attak,

		DamageStart,
		Damage,
		Kick,

		Lose,
		Win,

        Final,

        Over
	}

    #region Stats

    /// <summary>
    /// These keys are used in the per-battle dictionaries that AddParameterToCurrentBattleInfo
    /// fills.
    /// </summary>
    public const string BATTLE_INFO_PARAM_TROFY_TYPE = "trofyType";
    public const string BATTLE_INFO_PARAM_TROFY_NAME = "trofy";
    public const string BATTLE_INFO_PARAM_TAPS = "taps";
    public const string BATTLE_INFO_PARAM_SUCCESS_TAPS = "staps";
    public const string BATTLE_INFO_PARAM_WINNER = "winner";

    private static int statTotalBattleCount = 0;
    private static int statSheeps = 0;
    private static int statMaxSheeps = 0;
    private static int statTotalSheeps = 0;
    private static int statTotalWinCount = 0;
    private static int statTotalTaps = 0;
    private static int statTotalSuccessTaps = 0;
    /// <summary>
    /// StartBattle adds one dictionary here for each started battle.
    /// </summary>
    private static List<Dictionary<string, object>> statBattleInfo = new List<Dictionary<string,object>>();
    private static string currentTrofy = string.Empty;
    private static int currentTaps = 0;
    private static int currentSuccessTaps = 0;
    /// <summary>
    /// This stays null until the first StartBattle, so earlier parameter writes are dropped.
    /// </summary>
    private static Dictionary<string, object> currentBattleInfo = null;

    public static int StatTotalBattleCount { get { return statTotalBattleCount; } }
    public static int StatMaxSheeps { get { return statMaxSheeps; } }
    /// <summary>
    /// This uses integer division: 7 sheep over 2 battles gives 3.
    /// </summary>
    public static int StatAverageSheeps { get { return StatTotalBattleCount > 0 ? (statTotalSheeps / StatTotalBattleCount) : 0; } }
    public static int StatTotalWinCount { get { return statTotalWinCount; } }
    public static int StatTotalTaps { get { return statTotalTaps; } }
    public static int StatTotalSuccessTaps { get { return statTotalSuccessTaps; } }
    public static List<Dictionary<string, object>> StatBattleInfo { get { return statBattleInfo; } }

    #endregion

	public static Cmp_BattleGermesGame Instance { get; private set; }
	public BattleEvent curState { get; private set; }
	/// <summary>
	/// Only the first non-NONE result sticks. After Win is set, a later Lose is ignored until NONE
	/// is assigned again, which Initialize does.
	/// </summary>
	private BattleEvent gameResoultState {
			get { return _gameResoultState; }
			set { if (value == BattleEvent.NONE || _gameResoultState == BattleEvent.NONE) { _gameResoultState = value; } }
		}
	private BattleEvent _gameResoultState = BattleEvent.NONE;

	[SerializeField] private Cmp_BattleGermesVisual m_battle_visual;
	[SerializeField] private Cmp_BattleLifeBar m_lifeBar;
	[SerializeField] private Cmp_BattleControl m_battle_control;

	private BattleGermes pObjBattle;
	private Vector2 shieldPos;
	/// <summary>
	/// Only the length of this array, three, is read. It sets the number of sheep regions and spawn
	/// slots.
	/// </summary>
	private float[] ranges;
	/// <summary>
	/// These are world positions minus the camera position, filled by CalculateSheepPoses and
	/// indexed by region.
	/// </summary>
	private Vector3[] sheepPoses;
	[SerializeField] private float startGameDelay;

	[SerializeField] private float regionMaxChangeInterval;
	private float regionChangeTime = 0.0f;
	private int activeRegion = -1;

	[SerializeField] private float firstTapInterval;
	[SerializeField] private float maxTapInterval;
	/// <summary>
	/// The inspector values are kept so that RecalculateBattleVariables always divides from the
	/// originals rather than compounding.
	/// </summary>
	private float maxTapInterval_init;
	[SerializeField] private float minTapInterval;
	private float minTapInterval_init;
	[SerializeField] private float tapDivider;
	[SerializeField] private float globalMinTapInterval;
	[SerializeField] private int maxCointPerTap;
	[SerializeField] private int cointFactor;
	private int perseyHitPower;
	private int perseyHealth;
	private int germesHealth;
	private int germesHitPower;
	[SerializeField] private float germesHitPowerAddition;
	[SerializeField] private int finalHitSeqWin;
	[SerializeField] private int finalHitSeqLose;
	/// <summary>
	/// Hit enqueues an award and dequeues it in the same call.
	/// </summary>
	private Queue<int> coinAwards = new Queue<int>();
	private int perseyHealthCur;
	private int germesHealthCur;
	private List<IBattleGermesListener> listenerList;
	private float gameTime;
	private float tapInterval;
	private float tapTime;
	private bool miss;
	private int cointCount;
	private DevilSheep devilSheep;
	private Transform devilTarget;
	private float cmW, cmH;
	private bool isStarted;

	[SerializeField] private Cmp_BattleCameraSticker cameraStriker;
	[SerializeField] private BattleLevel[] battleLevels;
	private BattleLevel activeBattleLevel;
	private bool isLevelsDone = false;
	[SerializeField] private bool SheepCanAttack = true; 
	[SerializeField] private float TapDelay = 1f;
	[SerializeField] private bool ImmortalPersey = false;
	[SerializeField] private bool ImmortalGermes = false;
	/// <summary>
	/// This accumulates every frame. A press is accepted only once it reaches TapDelay, and it
	/// resets to 0 on each accepted press.
	/// </summary>
	private float TapDelayCurrentTime = 0;

	/// <summary>
	/// Reset sets this to 1 and EndGame increments it. RecalculateBattleVariables uses it to
	/// shorten tap intervals and raise Germes power.
	/// </summary>
	public int battleCount { get; private set; }
	private bool _isFirstTime = true;
	/// <summary>
	/// The setter also hides the meters counter while this is true.
	/// </summary>
	private bool isFirstTime
	{
		get { return _isFirstTime; }
		set { 
			_isFirstTime = value;
			if (m_battle_control != null)
				m_battle_control.MetersCounterEnable (!_isFirstTime);
		}
	}

	private int _activeBattleLevelIndex = -1;
	/// <summary>
	/// A negative value selects level 0 but stores -1. With several levels, indices are used in
	/// order until one reaches Length. That latches isLevelsDone, and from then on each assignment
	/// picks a random level from 1 to Length-1. With 3 levels, the indices run 0, 1, 2, then a
	/// random 1 or 2. With a single level, the index is always 0.
	/// </summary>
	private int activeBattleLevelIndex { 
		get { return _activeBattleLevelIndex; }
		set {
			_activeBattleLevelIndex = value;
			if (value < 0) {
				activeBattleLevel = battleLevels[0];
				return;
			}
			if (battleLevels.Length > 1) {
				if (value >= battleLevels.Length) {
					isLevelsDone = true;
				} 

				if (isLevelsDone)
					_activeBattleLevelIndex = Random.Range(1, battleLevels.Length);
			} else {
				_activeBattleLevelIndex = 0;
			}

			activeBattleLevel = battleLevels[_activeBattleLevelIndex];
		}
	}
	/// <summary>
	/// These are helmet charges: while this is at least 1, an attack costs a charge instead of
	/// health.
	/// </summary>
	private int perseyDeffence;
	// 0 - nothing happens
	// 1 - germes was dead
	// 2 - persey was dead
	private int battleResultCode = 0;
	/// <summary>
	/// Initialize sets this, and Update clears it once Win or Lose fires, so the end check resolves
	/// only once per battle.
	/// </summary>
	private bool mustEnd = false;
	
	/// <summary>
	/// The first call does the one-time wiring. Every call then resets per-battle state, reloads
	/// health and power, and advances the battle level.
	/// </summary>
	public override void Initialize (bool firstInit = false){
		if (firstInit) {
			pObjBattle = transform.GetComponent<BattleGermes> ();
			
			ranges = new float[3];
			ranges [0] = 0.0f;
			ranges [1] = 90.0f;
			ranges [2] = 180.0f;
			
			m_battle_visual.AddListener (this);
			
			devilTarget = m_battle_visual.GetTargetPoint ();
			
			listenerList = new List<IBattleGermesListener> ();
			Instance = this;
			
			MainThread.GetInstance ().AddListener (this);
			
			maxTapInterval_init = maxTapInterval;
			minTapInterval_init = minTapInterval;

			// Reset already assigns activeBattleLevelIndex, which reads battleLevels[0].
			Reset ();


			if (battleLevels.Length < 1) {
				Debug.LogError("NO BATTLE LEVELS IN Cmp_BattleGermesGame.cs");
			}
			// Every path guide of every level gets the battle camera sticker.
			activeBattleLevelIndex = -1;
			foreach (var level in battleLevels) {
				foreach (var sheep in level.sheeps) {
					foreach (var guide in sheep.pathGuides) {
						guide.cameraStriker = cameraStriker;
					}
				}
			}
		}
		
		miss = true;
		activeRegion = -1;
		
		SendEvent(BattleEvent.NONE);
		curState = BattleEvent.NONE;
		gameResoultState = BattleEvent.NONE;
		regionChangeTime = 0.0f;
		gameTime = 0.0f;
		tapInterval = 0.0f;
		tapTime = 0.0f;
		cointCount = 0;
		isStarted = false;
		
		devilSheepIntro = null;
		
		// This reads the isFirstTime value left by the previous battle, before it is set to true
		// below. After a battle with a successful tap, the next one starts with maxTapInterval.
		if (isFirstTime)
			tapInterval = firstTapInterval;
		else
			tapInterval = maxTapInterval;
		
		perseyHealth = PropertiesResolverHermes.ValuePerseyLifes;
		germesHealth = PropertiesResolverHermes.ValueHermesLifes;
		
		perseyHitPower = PropertiesResolverHermes.ValuePerseyPower;
		perseyHealthCur = perseyHealth;
		
		// germesHitPower is reloaded here, and RecalculateBattleVariables then adds
		// round(germesHitPowerAddition * battleCount). For example, base 2, addition 0.4 and
		// battleCount 3 give 2 + 1 = 3.
		germesHitPower = PropertiesResolverHermes.ValueHermesPower;
		germesHealthCur = germesHealth;
		RecalculateBattleVariables ();

		perseyDeffence = PropertiesResolverHermes.ValuePerseyDeffenceHelmet;

		coinAwards.Clear ();

		// After Reset sets the index to -1, the first battle gets index 0.
		activeBattleLevelIndex++;

		isFirstTime = true;
		mustEnd = true;
		battleResultCode = 0;
		isClearBattle = true;

		currentTrofy = string.Empty;
		currentTaps = 0;
		currentSuccessTaps = 0;
	}

	private void Reset() {
		maxTapInterval = maxTapInterval_init;
		minTapInterval = minTapInterval_init;
		isFirstTime = true;
		battleCount = 1;
		RecalculateBattleVariables ();
		isLevelsDone = false;
		activeBattleLevelIndex = -1;

		statTotalBattleCount = 0;
		statTotalSheeps = 0;
		statSheeps = 0;
		statMaxSheeps = 0;
		statTotalWinCount = 0;
        statTotalSuccessTaps = 0;
        statTotalTaps = 0;

        if (statBattleInfo != null)
            statBattleInfo.Clear();
        else
            statBattleInfo = new List<Dictionary<string,object>>();

	    isClearBattle = true;
	}

    /// <summary>
    /// This inserts or overwrites the key, but only while a battle's dictionary exists.
    /// </summary>
    public static void AddParameterToCurrentBattleInfo(string name, object value) {
        if (currentBattleInfo != null) {
            if (currentBattleInfo.ContainsKey(name))
                currentBattleInfo[name] = value;
            else
                currentBattleInfo.Add(name, value);
        }
    }

	/// <summary>
	/// Intro states share one clock. With startGameDelay 2: Ready lasts until gameTime passes 1,
	/// then gameTime drops by 0.5 and Steady is sent. SteadySheep follows past 1, SheepsOut past
	/// 1.5, Fight at 2, and StartBattle at 3.
	/// </summary>
	void Update()
	{
	    TapDelayCurrentTime += Time.deltaTime;
		switch(curState)
		{
		case BattleEvent.Ready:
		case BattleEvent.Steady:
		case BattleEvent.SteadySheep:
		case BattleEvent.SheepsOut:
		case BattleEvent.Fight:
			gameTime += Time.deltaTime;

			float pcmplt = gameTime / startGameDelay;

			switch(curState)
			{
			case BattleEvent.Ready:
				if (pcmplt > 0.5f)
				{
					gameTime -= startGameDelay * 0.25f;
					SendEvent(BattleEvent.Steady);
				}
				break;
				
			case BattleEvent.Steady:
				if (pcmplt > 0.5f)
					SendEvent(BattleEvent.SteadySheep);
				break;
				
			case BattleEvent.SteadySheep:
				if (pcmplt > 0.75f)
					SendEvent(BattleEvent.SheepsOut);
				break;
				
			case BattleEvent.SheepsOut:
				if (pcmplt >= 1.0f)
					SendEvent(BattleEvent.Fight);
				break;
				
			case BattleEvent.Fight:
				if (pcmplt >= 1.5f)
					StartBattle();
				break;
			}
			break;
		// StopGame zeroed gameTime, so this measures time since the Final event.
		case BattleEvent.Final:

			gameTime += Time.deltaTime;
			break;
		}

		
		// After a sheep is tapped, regionChangeTime restarts at 0, so the next sheep appears once
		// regionMaxChangeInterval has passed. The first sheep comes from IntroHideSheeps.
		if (isStarted)
		{
			float dTime = Time.deltaTime;
			
			gameTime += dTime;
			regionChangeTime += dTime;
			if (regionChangeTime > regionMaxChangeInterval && activeRegion < 0)
			{
				devilSheep = BuildSheep(RecalculateActiveRegion());
				
				SendEvent(BattleEvent.RegionRecalculated, devilSheep.transform.localPosition);
			}
			
			// Input is read every frame during the battle, even with no sheep, so SheepTapEnd
			// still goes out.
			Vector3 tapPos = InputLogic();
			if (activeRegion > -1)
			{
				tapTime += dTime;
				GameLogic(tapPos);
			}
		} 

		// Lose is checked before Win. Each check also requires battleResultCode to be 0 or to
		// match, so only the side that died first ends the battle.
		if (mustEnd) {
			if (perseyHealthCur < 1)
			if (battleResultCode == 0 || battleResultCode == 2)
			{
				gameResoultState = BattleEvent.Lose;
				SendEvent(BattleEvent.Lose);
				StopGame ();
				mustEnd = false;
                AddParameterToCurrentBattleInfo(BATTLE_INFO_PARAM_WINNER, false);
			}
			if (germesHealthCur < 1)
			if (battleResultCode == 0 || battleResultCode == 1)
			{
			    statTotalWinCount++;
				gameResoultState = BattleEvent.Win;
				SendEvent(BattleEvent.Win);
				StopGame ();
				mustEnd = false;
                AddParameterToCurrentBattleInfo(BATTLE_INFO_PARAM_WINNER, true);
			}
		}

		// This tracks the current sheep so that Cmp_BattleAnimText can aim at it.
		if (devilSheep != null)
			Cmp_BattleAnimText.tapTargetPosition = devilSheep.transform.localPosition;
	}

	/// <summary>
	/// A z of 1 marks a new press this frame, and z of -1 means none. Exactly one touch uses touch
	/// input; any other count falls back to the left mouse button.
	/// </summary>
	private Vector3 InputLogic()
	{
		Vector3 tapPos = Vector3.zero;
		tapPos.z = -1.0f;
		if (Input.touches.Length == 1)
		{
			switch(Input.touches[0].phase)
			{
			case TouchPhase.Began:
				tapPos = Input.touches[0].position;
				tapPos.z = 1.0f;
				break;

            case TouchPhase.Ended:
            case TouchPhase.Canceled:
                SendEvent(BattleEvent.SheepTapEnd);
                break;
			}
		} else {
			if (Input.GetMouseButtonDown(0)) {
				tapPos = Input.mousePosition;
				tapPos.z = 1.0f;
			}

            if (Input.GetMouseButtonUp(0)) {
                SendEvent(BattleEvent.SheepTapEnd);
            }
		}
		return tapPos;
	}

	/// <summary>
	/// A tap window closes when tapTime reaches tapInterval. If no sheep hit happened during it
	/// (miss still true), Fail runs, and the next window starts as a miss.
	/// </summary>
	private void GameLogic(Vector3 tapPos)
	{
		if (tapTime >= tapInterval)
		{
			tapTime = 0.0f;
			
			if (miss)
				Fail();

			miss = true;
		}

		if (tapPos.z > 0.0f && activeRegion > -1 && TapDelayCurrentTime >= TapDelay)		
		{
		    TapDelayCurrentTime = 0;
			// The viewport point feeds the SheepMiss event, and the world point feeds the
			// collision test.
			Vector3 viewPortPoint = Camera.mainCamera.ScreenToViewportPoint(tapPos);
			viewPortPoint.z = 0.0f;

			Vector3 clickPoint = Camera.mainCamera.ScreenToWorldPoint(tapPos);
            // This counts every accepted press, hit or not. currentSuccessTaps counts only sheep
            // hits.
            currentTaps++;
			
			if (devilSheep.DetectCollisionWithPoint(clickPoint)) {
				// Tap2Sheep must run before Hit: it sets tapTime to the new tapInterval, which Hit
				// then reads in its coin formula.
				Tap2Sheep();
				Hit();
                currentSuccessTaps++;
			}else Tap(viewPortPoint);
			
		}
	}

	/// <summary>
	/// This forces bonuses off, moves an active shield's visual aside, pauses the level and starts
	/// the intro timeline.
	/// </summary>
	public void GameReady()
	{
        Bonus.ForceDeactivate(true);

        if (BonusShield.Instance.State == Bonus.States.Activated) {
            var vsl = BonusShield.Instance.gameObject.GetComponent<Cmp_BonusVisual>();
            if (vsl != null) {
                vsl.AlternatePos();
            }
        }

	    LevelController.Instance.Pause();

		SendEvent (BattleEvent.Ready);

	    if (LevelController.IsSurvival) {
            ObjectivesUI.Instance.Hide();
	    }
	}

	/// <summary>
	/// This opens a new per-battle info dictionary, which is shared with statBattleInfo so that
	/// later parameters land in the list.
	/// </summary>
	private void StartBattle()
	{
		gameTime = 0.0f;
		tapTime = 0.0f;
		
		isStarted = true;
	    statSheeps = 0;
        currentBattleInfo = new Dictionary<string, object>();
        statBattleInfo.Add(currentBattleInfo);
		SendEvent(BattleEvent.Start);

		AchievementsListener.AddProgress (AchNames.HERMES_HUNTER, 100);
	}

	/// <summary>
	/// Viewport positions come from the level's sheep entries, or from fixed defaults when an entry
	/// is missing, at depth 5. They are then converted to offsets from the camera position.
	/// </summary>
	private void CalculateSheepPoses()
	{
		Camera cm = Camera.mainCamera;
		Transform cmT = cm.transform;
		
		cmW = cm.GetScreenWidth();
		cmH = cm.GetScreenHeight();
		sheepPoses = new Vector3[ranges.Length];
		
        float planeDist = 5f;
		sheepPoses[0] = cm.ViewportToWorldPoint(activeBattleLevel.sheeps.Length > 0 ? new Vector3(activeBattleLevel.sheeps[0].startPosition.x, activeBattleLevel.sheeps[0].startPosition.y, planeDist) : new Vector3(0.8f, 0.8f, planeDist));
		sheepPoses[1] = cm.ViewportToWorldPoint(activeBattleLevel.sheeps.Length > 1 ? new Vector3(activeBattleLevel.sheeps[1].startPosition.x, activeBattleLevel.sheeps[1].startPosition.y, planeDist) : new Vector3(0.65f, 0.5f, planeDist));
		sheepPoses[2] = cm.ViewportToWorldPoint(activeBattleLevel.sheeps.Length > 2 ? new Vector3(activeBattleLevel.sheeps[2].startPosition.x, activeBattleLevel.sheeps[2].startPosition.y, planeDist) : new Vector3(0.8f, 0.2f, planeDist));
		
		for (int i = 0, il = sheepPoses.Length; i < il; i++)
			sheepPoses[i] = sheepPoses[i] - cmT.position;
	}

	/// <summary>
	/// This runs on the "finalHit" animation event. It respawns the player and Germes around the
	/// battle visual, removes the battle object, raises difficulty for the next battle and sends
	/// NONE, so later animation events are ignored.
	/// </summary>
	private void EndGame()
	{
        var vsl = BonusShield.Instance.gameObject.GetComponent<Cmp_BonusVisual>();
        if (vsl != null) {
            vsl.NormalPos();
        }

		SendEvent(BattleEvent.Over);
		
		Vector3 lastSheepPos = pObjBattle.GetComponentInChildren<Cmp_BattleGermesVisual>().transform.position;
		Vector3 persayPos = lastSheepPos;
		
		// Beaten is kept on Win. On Lose, the player spawns 3.5 left of and 4 below the visual; on
		// Win, Germes spawns 2 to the right.
		GermesState germesState = GermesState.Beaten;
		switch(gameResoultState )
		{
		case BattleEvent.Lose:
			germesState = GermesState.TeaseAway;
			persayPos -= new Vector3(3.5f, 4f); 
			break;
		case BattleEvent.Win:
			lastSheepPos += new Vector3(2, 0);
            if (isClearBattle)
                AchievementsListener.AddProgress(AchNames.GOOD_JOB, 100);
			break;
		}
		
		HighscoreManager.Instance.Pause = false;
		Player pl = (Player)(PlayObjectStorage.GetInstance().CreatePlayObjectByName("_persey/Player", persayPos, Quaternion.identity));
		pl.GetComponentInChildren<Cmp_CameraSticker>().SetOnLerp();
		
		PlayObjectStorage.GetInstance().CreatePlayObjectByName("_minigame/Germes", lastSheepPos, Quaternion.identity);
		GameInfo.GetInstance().Player.SetInvulnerableTime(3f);
		Germes.GermesController.SetState(germesState);
		PlayObjectStorage.GetInstance().DeactivatePlayObject(pObjBattle);
		
		
		// Raising battleCount before the recalculation shortens the next battle's tap intervals.
		battleCount++;
		RecalculateBattleVariables ();

		SendEvent (BattleEvent.NONE);

		// gameResoultState still holds the result after SendEvent(NONE), because only Initialize
		// resets it.
		if (LevelController.IsMission)
		{
			if (gameResoultState == BattleEvent.Win ||
                gameResoultState == BattleEvent.Lose) {
                int levelPack, level;
                levelPack = level = -1;
                LevelController.GetLevelPackLevel(out levelPack, out level);

                if (levelPack > 0) {
                    if ((Constants.LevelPack)levelPack == Constants.LevelPack.HERMES) {
                        switch(gameResoultState) {
                            case BattleEvent.Win:
                                LevelController.Instance.MissionGenerator.FinishMission();
                                break;

                            case BattleEvent.Lose: {
                                    // This replaces the 3 second invulnerability set above before
                                    // the instant death.
                                    GameInfo.GetInstance().Player.SetInvulnerableTime(-1f);
                                    pl.DieOfInstant(playObject);
                                    var player = (PlayerFall)GameInfo.GetInstance().Player;
                                    player.GetComponentInChildren<Cmp_PlayerFallCameraSticker>().IsStickToBody = true;
                                } return;
                        }
                    }
                }
			}
		}
	}

	/// <summary>
	/// This folds the per-battle tap and sheep counts into the static totals and the current battle
	/// info. The Final event shows the info panel and resumes the level.
	/// </summary>
	private void StopGame()
	{
		if (devilSheep != null)
			devilSheep.Hide();
		SendEvent (BattleEvent.Final);
		GetComponentInChildren<Cmp_BattleCameraSticker>().ChangeZoomFactor(1);
		gameTime = 0.0f;
		isStarted = false;

        statMaxSheeps = Mathf.Max(statMaxSheeps, statSheeps);
        statTotalBattleCount++;
        statTotalSheeps += statSheeps;
        statTotalTaps += currentTaps;
        statTotalSuccessTaps += currentSuccessTaps;
        AddParameterToCurrentBattleInfo(BATTLE_INFO_PARAM_TAPS, currentTaps);
        AddParameterToCurrentBattleInfo(BATTLE_INFO_PARAM_SUCCESS_TAPS, currentSuccessTaps);

	    if (currentSuccessTaps > 0) {
            // This equals currentSuccessTaps: 7 taps give 7.0.
            AchievementsListener.AddProgress(AchNames.TERMINATOR, currentSuccessTaps / 100.0 * 100);
	    }

	}

	/// <summary>
	/// With ImmortalGermes set, this returns at once, with no coins, damage or events.
	/// </summary>
	private void Hit()
	{
		if (!ImmortalGermes) {
			// sinFactor is 1 at full health and 0 at one third, and negative below that. With
			// health 30 and 20 left, it is about 10.01 / 20.01, or 0.5. Mathf.Lerp clamps it, so
			// cointsFactor runs from cointFactor at full health to 1 at one third or less.
			float oneThirdHealth = germesHealth * 0.333f;
			float sinFactor = (germesHealthCur - oneThirdHealth) / (germesHealth - oneThirdHealth);
			
			float cointsFactor = Mathf.Lerp (1, cointFactor, sinFactor);

			float upgradeProgress = 0;

			FM2_Hermes hermesPowerUp = FM2_PowerUpBase.GetPowerUp<FM2_Hermes> ();
			
			if (hermesPowerUp != null) {
				// Upgrade index 2 of 5 upgrades gives progress 0.5, which doubles the coins.
				float curUpgrInd = hermesPowerUp.CurrentUpgradeIndex;
				float upgrCount = hermesPowerUp.UpgradesCount - 1;
				if (upgrCount > 0) {
					upgradeProgress = curUpgrInd / upgrCount;
				}
			}
			
			// With maxCointPerTap = 10, cointsFactor = 1 and tapTime equal to maxTapInterval, the
			// result is 10. With tapTime near 0 the result is 1. Upgrade progress runs from
			// 0 to 1 and multiplies the result by up to 3.
			int coins = Mathf.FloorToInt (Mathf.Lerp (maxCointPerTap * cointsFactor, 1, 1 - tapTime / maxTapInterval) * (1 + 2 * upgradeProgress));
			
			coinAwards.Enqueue (coins);

			SendEvent (BattleEvent.AttakStart, sinFactor);
		} else
			return;
		
		int cointsAward = coinAwards.Dequeue ();
		// With power 2 and helmet value 1, the boosted power is 4. It is used only as a finishing
		// blow, when Germes health is at or below it. It is stored back into perseyHitPower and
		// stays until Initialize reloads it.
		int boostedHitPower = perseyHitPower + perseyHitPower * PropertiesResolverHermes.ValuePerseyPowerHelmet;

		cointCount += cointsAward;
		
		perseyHitPower = (PropertiesResolverHermes.ValuePerseyPowerHelmet > 0 && 
			(germesHealthCur <= boostedHitPower)) ? 
			boostedHitPower : perseyHitPower;

		germesHealthCur -= perseyHitPower;
		
		// This is the fraction of Germes health lost: health 30 with 12 left gives 0.6. Only the
		// visual receives 0 when the fraction reaches 0.99.
		float t = 1 - ((float)germesHealthCur) / ((float)germesHealth);

		m_battle_control.ChangeSpeedT(t);
		
		if (t >= 0.99f)
			t = 0;
		
		m_battle_visual.ChangeSinFactor(t);
		
		BurstCoints(cointsAward);

		SendEvent(BattleEvent.Attak, perseyHitPower);

		// Recording result code 1 makes Update pick Win even if Persey also dies later.
		if (germesHealthCur < 1) {
			gameResoultState = BattleEvent.Win;
			if (battleResultCode == 0)
				battleResultCode = 1;
		}
	}
	
	/// <summary>
	/// tapInterval is Lerp(min, max, sinFactor). A full-health Germes gives maxTapInterval, and at
	/// one third health or less it gives minTapInterval, so later sheep leave less time. Clearing
	/// activeRegion and regionChangeTime schedules the next sheep.
	/// </summary>
	private void Tap2Sheep()
	{
		float oneThirdHealth = germesHealth * 0.333f;
		float sinFactor = (germesHealthCur - oneThirdHealth) / (germesHealth - oneThirdHealth);
		tapInterval = Mathf.Lerp (minTapInterval, maxTapInterval, sinFactor);
		tapTime = tapInterval;

		SendEvent(BattleEvent.SheepTap, Camera.mainCamera.WorldToViewportPoint(devilSheep.transform.position));
		
		if (isFirstTime) {
			isFirstTime = false;
		}

		devilSheep.Kill();

		miss = false;

		regionChangeTime = 0;
		activeRegion = -1;
	}
	
	/// <summary>
	/// A missed window also clears isClearBattle, which blocks the GOOD_JOB achievement in EndGame.
	/// </summary>
	private void Fail()
	{
		if (activeRegion < 0) return;
		if (SheepCanAttack) 
			devilSheep.Hit(this);

		isClearBattle = false;
	}
	
	/// <summary>
	/// This runs on the "attack" animation event. An active shield absorbs the whole attack by
	/// returning early.
	/// </summary>
	private void TakeDamage() {
		if (BonusShield.Instance.State == Bonus.States.Activated) {
			BonusShield.Instance.Deactivate();
			return;
		}

        if (!ImmortalPersey)
		SendEvent (BattleEvent.DamageStart);

		// The arrow is shown even when a helmet charge absorbs the hit.
		GameObject arrow = devilSheep.GetArrowInstance();
		Vector3 arrowPos = devilSheep.transform.position;
		m_battle_visual.SetArrow(arrow, arrowPos);	
		// Helmet charges absorb attacks first. With perseyDeffence 2, the first two attacks only
		// use charges and the third deals damage. The counter keeps going below zero afterwards.
		if (perseyDeffence < 1) {
			// BONUS
			if (BonusShield.Instance.State == Bonus.States.Activated) {
				BonusShield.Instance.Deactivate();
			} else if (!ImmortalPersey) {
				perseyHealthCur -= germesHitPower;
			}
			SendEvent(BattleEvent.Damage, germesHitPower);
		}

		// BONUS
		if (BonusShield.Instance.State == Bonus.States.Activated) {
			BonusShield.Instance.Deactivate();
		} else {
			perseyDeffence --;
		}

		if (perseyHealthCur < 1) {
			gameResoultState = BattleEvent.Lose;
			if (battleResultCode == 0)
				battleResultCode = 2;
		}
	}
	
	private void Tap(Vector3 viewPortPoint)
	{
		SendEvent(BattleEvent.SheepMiss, viewPortPoint);
	}
	
	/// <summary>
	/// The angle is measured clockwise from +Y: (1,0) gives 90, and (-1,0) gives -90, which becomes
	/// 270.
	/// </summary>
	public static float CalculateAngle360(Vector3 viewCoord) {
		float angle = Mathf.Atan2(viewCoord.x, viewCoord.y) * Mathf.Rad2Deg;
		if (angle < 0) {
			angle = 360 + angle;
		}
		return angle;
	}
	
	/// <summary>
	/// The first battle with no successful tap always uses the middle region 1; otherwise
	/// Random.Range picks 0, 1 or 2. This also restarts the tap window as a miss.
	/// </summary>
	private int RecalculateActiveRegion() {
		miss = true;
		regionChangeTime = float.MaxValue;
		tapTime = 0.0f;
		
		if (isFirstTime)
			activeRegion = 1;
		else
			activeRegion = UnityEngine.Random.Range(0, ranges.Length);
		
		return activeRegion;
	}

	private DevilSheep[] devilSheepIntro = null;
	/// <summary>
	/// One sheep is built per region. curState is still SteadySheep here, so BuildSheep does not
	/// count them, and the intro adds a single sheep to statSheeps.
	/// </summary>
	private void IntroShowAllSheeps()
	{
		
		CalculateSheepPoses();
		
		devilSheepIntro = new DevilSheep[ranges.Length];
		
		for (int i = 0, il = devilSheepIntro.Length; i < il; i++)
		{
			devilSheepIntro[i] = BuildSheep(i);
		}
		
		statSheeps++;
	}
	
	/// <summary>
	/// The other intro sheep are hidden, and the chosen one becomes devilSheep. SendEvent sends its
	/// local position as the SheepsOut data.
	/// </summary>
	private Vector3 IntroHideSheeps() {
		RecalculateActiveRegion();

		for (int i = 0, il = devilSheepIntro.Length; i < il; i++)
		{
			if (i == activeRegion)
				continue;
			
			devilSheepIntro[i].Hide();
		}
		
		devilSheep = devilSheepIntro[activeRegion];
		
		devilSheepIntro = null;
		
		return devilSheep.transform.localPosition;
	}

	/// <summary>
	/// Only sheep built after the intro count toward statSheeps. Each sheep is created at its slot
	/// with the camera transform, shown moving in from 12 units to the right, and given a random
	/// path guide from its region's entry.
	/// </summary>
	private DevilSheep BuildSheep(int regionIndex) {
		if (Instance.curState > BattleEvent.SheepsOut) {
			statSheeps++;
		}

		Vector3 targSheepPos = sheepPoses[regionIndex];

		Vector3 targSheepScale = Vector3.one;
		Vector3 addPos = new Vector3(12, 0, 0);
		DevilSheep targSheep = (DevilSheep)(PlayObjectStorage.GetInstance().CreatePlayObjectByName("_minigame/DevilSheep", targSheepPos, Quaternion.identity, UnityEngine.Camera.mainCamera.transform, false));
		targSheep.SetTarget(devilTarget);
		targSheep.transform.localScale = targSheepScale;
        targSheep.ShowUp(addPos + targSheepPos, targSheepPos);

        targSheep.pathGuide = activeBattleLevel.sheeps[regionIndex].pathGuides[Random.Range(0, activeBattleLevel.sheeps[regionIndex].pathGuides.Length)];

        targSheep.startPosition = targSheepPos;
		
		return targSheep;
	}
	
	/// <summary>
	/// Arrivals are sent through SendAnimEvent, so curState is left unchanged.
	/// </summary>
	public void SheepEvent(InterpolationState interState)
	{
		switch(interState)
		{
		case InterpolationState.Back:
			SendAnimEvent(BattleEvent.SheepArrived);
			break;
		}
	}
	
	/// <summary>
	/// With an initial max of 2, tapDivider 1 and battleCount 2, the max interval is 1, and neither
	/// interval drops below globalMinTapInterval.
	/// </summary>
	private void RecalculateBattleVariables() {
		
		maxTapInterval = maxTapInterval_init / (tapDivider * battleCount);
		minTapInterval = minTapInterval_init / (tapDivider * battleCount);
		
		maxTapInterval = Mathf.Max(globalMinTapInterval, maxTapInterval);
		minTapInterval = Mathf.Max(globalMinTapInterval, minTapInterval);
		
		germesHitPower += Mathf.RoundToInt( germesHitPowerAddition * battleCount );

	}
	
	private void BurstCoints(int count) {
		// Each coin adds 0.01 progress: 50 coins give 0.5.
		AchievementsListener.AddProgress (AchNames.YOU_ARE_BOSS, count * 100 / 10000.0);
		GameInfo.GetInstance().AddCoin(count);
		m_battle_visual.BurstCoints(count);
		
		GameInfo.GetInstance().HermesCoinCount += count;
	}
	
	#region LISTENERS
	/// <summary>
	/// The list is created on demand, and a listener already in it is ignored.
	/// </summary>
	public void AddListener (IBattleGermesListener listener)
	{
		if (listenerList == null)
			listenerList = new List<IBattleGermesListener> ();
		
		if (listenerList.Contains (listener))
				return;
		
		listenerList.Add(listener);
	}
	
	public void RemoveListener (IBattleGermesListener listener)
	{
		if (listenerList == null)
				return;
		
		listenerList.Remove(listener);
	}
	
	/// <summary>
	/// curState is set before the side effects and before listeners run, so handlers see the new
	/// state. For SheepsOut, the data is replaced by the chosen sheep's position.
	/// </summary>
	private void SendEvent(BattleEvent bEvent, object data = null)
	{
		curState = bEvent;
		switch(bEvent)
		{
		case BattleEvent.NONE:
			break;
		case BattleEvent.Ready:
			if (UnityEngine.Camera.mainCamera.backgroundColor == UnityEngine.Color.black)
			{
				UnityEngine.Camera.mainCamera.backgroundColor = LusterManager.CAMERA_BACKGROUND_COLOR;
			}
			break;
		case BattleEvent.Steady:
			m_lifeBar.SetTooth(perseyHealthCur, germesHealthCur);
			break;
		case BattleEvent.SteadySheep:
            IntroShowAllSheeps();
			break;
		case BattleEvent.SheepsOut:
		    data = IntroHideSheeps();
			break;
		case BattleEvent.Final:
			InfoPanel.GetInstance().ShowUp();
                if (LevelController.IsSurvival) {
                    ObjectivesUI.Instance.Show();
                }
                LevelController.Instance.Resume();
			break;

		case BattleEvent.Win:
			m_battle_visual.SetWinHitSequance(finalHitSeqWin);
			break;
		case BattleEvent.Lose:
			m_battle_visual.SetLoseHitSequance(finalHitSeqLose);
			break;
			
		}
		
		if (listenerList == null)
				return;
		
		for (int i = 0, il = listenerList.Count; i < il; i++)
			listenerList[i].BattleGermesEvent(bEvent, data);
	}
	
	/// <summary>
	/// Unlike SendEvent, this notifies listeners without changing curState.
	/// </summary>
	private void SendAnimEvent(BattleEvent bEvent)
	{
		for (int i = 0, il = listenerList.Count; i < il; i++)
			listenerList[i].BattleGermesEvent(bEvent, null);
	}
	
	#region IAnimEventListener implementation
	/// <summary>
	/// Events are ignored while curState is NONE, which is the case after EndGame and before
	/// GameReady.
	/// </summary>
	public void AnimEvent (string eventName, ModelSheme mdScheme)
	{
		if (curState == BattleEvent.NONE)
			return;

		switch(eventName)
		{
		case "attack":
			TakeDamage();
			break;
		case "hit":
			
			break;
		case "dmg":
			break;
			
		case "sequenceHit":
            // Win and Lose hit sequences award maxCointPerTap coins per hit and report an attack
            // with power 0.
            BurstCoints(maxCointPerTap );
            SendEvent(BattleEvent.Attak, 0);
			break;
		case "finalHit":
			EndGame();
			break;
		case "sequenceKick":
		case "kick":
			SendAnimEvent (BattleEvent.Kick);
			break;
		}
	}
	
	public void AnimCycleEvent (string animName, ModelSheme mdScheme){}

	#endregion

	#region IMainThread implementation
	/// <summary>
	/// Reset clears the static statistics and the level progression at each level start.
	/// </summary>
	public void LevelStart ()
	{
		SendEvent(BattleEvent.NONE);
		Reset ();
		
	}
	
	public void LevelEnd ()
	{
		
	}
	
	public void PlayerDeath ()
	{
		
	}
	
	public void PlayerFinish ()
	{
		
	}
	
	public void PlayerDeathStart ()
	{
		
	}
	

	#endregion

	/// <summary>
	/// The maximum health values are loaded in Initialize, and the current values drop in Hit and
	/// TakeDamage.
	/// </summary>
	public int GermesHealthMax {
		get {
			return germesHealth;
		}
	}

	public int GermesHealthCurrent {
		get {
			return germesHealthCur;
		}
	}

	public int PerseyHealthMax {
		get {
			return perseyHealth;
		}
	}

	public int PerseyHealthCurrent {
		get {
			return perseyHealthCur;
		}
	}

	/// <summary>
	/// Each battle starts true and loses this on any missed window.
	/// </summary>
	private bool isClearBattle = true;

	/// <summary>
	/// startPosition is a viewport coordinate that CalculateSheepPoses places at depth 5.
	/// </summary>
	[System.Serializable]
	private class SheepParameters
	{
		[SerializeField]
		public PathGuideBase[] pathGuides;
		[SerializeField]
		public Vector2 startPosition;
	}

	/// <summary>
	/// sheeps is indexed by region, so a level needs an entry for each region that can be built.
	/// </summary>
	[System.Serializable]
	private class BattleLevel
	{
		[SerializeField]
		public SheepParameters[] sheeps;
	}
	#endregion
}
