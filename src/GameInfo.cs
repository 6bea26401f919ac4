/*
 * Holds the run's statistics in one lazily created instance and moves them to persistent storage.
 * During a level, gameplay code increments per-level counters and collision properties. LevelStart
 * clears them and snapshots the stored coin total, and LevelEnd adds the level's counters to the
 * totals kept through PlayerPrefsWrapper. Static members read and write lifetime values directly
 * in storage: coin balance, spending and per-pack stars. AddRun and AddCoin also push progress to
 * InfoPanel and ObjectiveController as values arrive.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameInfo : IMainThread
{
	/// <summary>
	/// Storage keys for lifetime totals; SaveStats adds each level counter to the value already
	/// stored under its key.
	/// </summary>
	private const string HIGHSCORE_PREFS_NAME = "HighScore";
	private const string METERS_PREFS_NAME = "MetersCompleted";
	private const string COIN_PREFS_NAME = "CoinsCollecter";
	private const string RUNNER_PREFS_NAME = "RunnersKilled";
	private const string SHEEP_PREFS_NAME = "SheepsKilled";
	private const string BULL_PREFS_NAME = "BullsKilled";
	private const string POWER_PREFS_NAME = "PowersKilled";
    private const string RIDESHEEP_PREFS_NAME = "SheepRideCount";
    private const string STARS_EXP_NAME = "ExpCount";

    private static GameInfo instance = null;

    private int coin = 0;
    /// <summary>
    /// Stored coin balance captured by LevelStart, so callers can compare it with the balance later
    /// in the level.
    /// </summary>
    private int coinInStart     = 0;
    private int coinObjectives  = 0;
    private float run = 0;
    private int deadRunner = 0;
    private int deadSheep = 0;
    private int deadBull = 0;
    private int deadPowerLifter = 0;
    private int rideSheep = 0;
    private int flySheep = 0;

    private int coinCount = 0;
    private int megaCoinCount = 0;
    private int additionalLifes = 0;

    private PlayObject m_currentPlayer = null;
    private PlayObject killer = null;
    private bool isSurvival = false;

    private float timeScale = 1.0f;

    /// <summary>
    /// Combo points in the order they were added; ResetStats does not clear this list.
    /// </summary>
    private IList<int> combo = new List<int>();

    public int SheepCollision { get; set; }

    private int barrierCollision = 0;
    public int BarrierCollision {
        get {
            return barrierCollision;
        }
        set {
            barrierCollision = value;
            // The achievement receives the new total as a double (value * 100.0 / 100 equals
            // value), not the increment; zero, as set by ResetStats, reports nothing.
            if (value > 0) {
                AchievementsListener.AddProgress(AchNames.STRIKER, ((value * 100.0) / 100)); 
            }
        }
    }
    public int BigBarrierCollision  { get; set; }
    public int RunnerCollision      { get; set; }
    public int BullmanCollision     { get; set; }
    public int BullCollision        { get; set; }
    public int PowerlifterCollision { get; set; }

    public int PowerlifterBagCollision      { get; set; }
    public int PowerlifterStickCollision    { get; set; }

    public int SheepBagCollision            { get; set; }
    public int RopersCollision              { get; set; }
    public int SheepRopeCollision           { get; set; }
    public int SheepFlyCollision            { get; set; }
    public int SheepFlyGroundCollision      { get; set; }

    public int StatueCollision { get; set; }

    private int sheepBulletCount = 0;
    public int SheepBulletCount {
        get {
            return sheepBulletCount;
        }
        set {
            sheepBulletCount = value;
            // Negative values are stored as 0, so decrementing past empty leaves the count at 0.
            if (sheepBulletCount < 0) {
                sheepBulletCount = 0;
            }
        }
    }

    public static GameInfo GetInstance()
    {
        // The first call creates the instance and zeroes its counters; later calls return the same
        // object.
        if (instance == null)
        {
            instance = new GameInfo();
            instance.ResetStats();
        }
        return instance;
    }

    public float SheepMeters {
        get {
            return sheepMeters;
        }
    }
    public float BullMeters {
        get {
            return bullMeters;
        }
    }

    public int CoinCount {
        get {
            return coinCount;
        }
    }

    public int MegaCoinCount {
        get {
            return megaCoinCount;
        }
    }

    public int HermesCoinCount {
        get;
        set;
    }

    public int ComboCoinCount {
        get;
        set;
    }

    public int ComboSum { get; set; }
    public int ComboCount { get; set; }
    public int ComboMaxPlayer { get; set; }
    public int ComboSumPlayer { get; set; }
    public int ComboCountPlayer { get; set; }
    public int ComboMaxSheep { get; set; }
    public int ComboSumSheep { get; set; }
    public int ComboCountSheep { get; set; }
    public int ComboMax { get; set; }

    public int JumpCount { get; set; }
    public int JumpOnCount { get; set; }
    public int CapeCollectCount { get; set; }
    public int PauseCount { get; set; }

    /// <summary>
    /// Candidate classes for the current player, searched in this order by the Player getter.
    /// </summary>
    private static System.Type[] playerTypes = new System.Type[] {
        typeof(Player),
        typeof(PlayerSheepRider),
        typeof(PlayerBullRider),
        typeof(PlayerFall)
    };

    public static int GlobalStarsCount(Constants.LevelPack levelPack)
    {
        // Keys are per level pack, e.g. "ExpCount_2" for the pack whose numeric value is 2; a pack
        // never written reads as 0.
        return PlayerPrefsWrapper.GetInt(STARS_EXP_NAME + "_" + ((int)levelPack).ToString(), 0);
    }

    public static void AddGlobalStars(int count, Constants.LevelPack levelPack)
    {
        // Read-modify-write on storage; a negative count lowers the stored total.
        SetGlobalStarsCount(GlobalStarsCount(levelPack) + count, levelPack);
    }

    public static void SetGlobalStarsCount(int count, Constants.LevelPack levelPack)
    {
        PlayerPrefsWrapper.SetInt(STARS_EXP_NAME + "_" + ((int)levelPack).ToString(), count);
    }

    public void LevelStart()
    {
        ResetStats();
        // Clearing Player makes the next read search the scene again for the new level's player
        // object.
        Player = null;

        // Taken after ResetStats, which zeroes coinInStart.
        this.coinInStart        = TotalCoin;
        this.coinObjectives     = 0;

        SheepBulletCount = 0;
        isSurvival = LevelController.IsSurvival;
    }

    public void LevelEnd()
    {
        // SaveStats adds to the stored totals, so calling LevelEnd twice for one level counts that
        // level twice.
        SaveStats();
    }

    public void PlayerFinish()
    {

    }

    public void PlayerDeath()
    {

    }

    public void PlayerDeathStart()
    {

    }

    /// <summary>
    /// Clears per-level counters; flySheep, the combo list, TimeScale and the per-player and
    /// per-sheep combo values are not touched here.
    /// </summary>
    public void ResetStats()
    {
        run              = 0;
        coin             = 0;
        coinInStart      = 0;
        coinObjectives   = 0;
        deadRunner       = 0;
        deadSheep        = 0;
        deadBull         = 0;
        deadPowerLifter  = 0;
        rideSheep        = 0;
        additionalLifes  = 0;
        bullMeters       = 0;
        sheepMeters      = 0;
        coinCount        = 0;
        megaCoinCount    = 0;

        // Chained assignment: every listed property ends at 0.
        ComboCount = JumpCount = JumpOnCount = CapeCollectCount = PauseCount = ComboSum = ComboMax = 0;

        StatueCollision             =
        SheepFlyGroundCollision     =
        SheepFlyCollision           =
        SheepRopeCollision          =
        RopersCollision             =
        SheepBagCollision           =
        PowerlifterStickCollision   =
        PowerlifterBagCollision     =
        PowerlifterCollision        =
        BullCollision               =
        BullmanCollision            =
        RunnerCollision             =
        BarrierCollision            =
        SheepCollision              = 0;

        HermesCoinCount             = 0;
        ComboCoinCount              = 0;
    }

    /// <summary>
    /// Each value is added to what storage already holds; the coin total uses the coin field, which
    /// AddCoin has already multiplied.
    /// </summary>
    public void SaveStats()
    {
        // Record meters completed / coins
        PlayerPrefsWrapper.SetFloat(METERS_PREFS_NAME, run + PlayerPrefsWrapper.GetFloat(METERS_PREFS_NAME, 0));
        PlayerPrefsWrapper.SetInt(COIN_PREFS_NAME, coin + PlayerPrefsWrapper.GetInt(COIN_PREFS_NAME, 0));

        PlayerPrefsWrapper.SetInt(RUNNER_PREFS_NAME, deadRunner + PlayerPrefsWrapper.GetInt(RUNNER_PREFS_NAME, 0));
        PlayerPrefsWrapper.SetInt(SHEEP_PREFS_NAME, deadSheep + PlayerPrefsWrapper.GetInt(SHEEP_PREFS_NAME, 0));
        PlayerPrefsWrapper.SetInt(BULL_PREFS_NAME, deadBull + PlayerPrefsWrapper.GetInt(BULL_PREFS_NAME, 0));
        PlayerPrefsWrapper.SetInt(POWER_PREFS_NAME, deadPowerLifter + PlayerPrefsWrapper.GetInt(POWER_PREFS_NAME, 0));
        PlayerPrefsWrapper.SetInt(RIDESHEEP_PREFS_NAME, rideSheep + PlayerPrefsWrapper.GetInt(RIDESHEEP_PREFS_NAME, 0));
    }

    public void SaveToDisk()
    {
    }

    public static int GetTotalCoin()
    {
        // A negative stored value reads as 0.
        return Mathf.Max(0, PlayerPrefsWrapper.GetInt(COIN_PREFS_NAME, 0));
    }

    public static void SetTotalCoin(int coin)
    {
        // The balance is clamped to 0 on write as well as on read.
        PlayerPrefsWrapper.SetInt(COIN_PREFS_NAME, Mathf.Max(0, coin));      
    }

    public static int TotalCoin {
        get {return GetTotalCoin();}
        set {SetTotalCoin(value);}
    }
    
    /// <summary>
    /// Deducts price only if the balance covers it: with 100 stored, a price of 30 leaves 70 and
    /// returns true, while 150 returns false and leaves 100.
    /// </summary>
    public static bool PurchaseForCoin(int price)
    {
        int currentAmount = GetTotalCoin() ;
        int resultingAmount = currentAmount - price;
        if (resultingAmount >= 0) {
            SetTotalCoin(resultingAmount);
            return true;
        } else {
            return false;
        }
    }

    public static int CoinsSpent {
        // Lifetime hard currency spent, persisted under its own key; PurchaseForCoin does not
        // update it.
        get {return PlayerPrefsWrapper.GetInt("hard_currency_spent", 0);}
        set {PlayerPrefsWrapper.SetInt("hard_currency_spent", value);}
    }

    public static float RealSpent {
        get {return PlayerPrefsWrapper.GetFloat("total_spent_in_real_currency", 0);}
        set {PlayerPrefsWrapper.SetFloat("total_spent_in_real_currency", value);}
    }

    /// <summary>
    /// Kept only in memory, so it starts as "unknown" on each launch.
    /// </summary>
    private static string currencyType = "unknown";
    public static string CurrencyType {
        get {return currencyType;}
        set {currencyType = value;}
    }

    public bool IsSurvival {
        get {
            return isSurvival;
        }
    }

    public int GetCoin()
    {
        return coin;
    }
    
    public int GetTotalCoinInStart()
    {
        return coinInStart;
    }
    
    public void SetTotalCoinInStart(int newValue)
    {
        coinInStart = newValue;
    }
    
    public int GetTotalCoinObjectives()
    {
        return coinObjectives;
    }
    
    public void AddTotalCoinObjectives(int coins)
    {
        coinObjectives += coins;
    }

    public void AddUsualCoin()
    {
        coinCount++;
    }

    public void AddMegaCoin()
    {
        megaCoinCount++;
    }

    public void AddCoin(int count = 1)
    {
        // The run's coin value is scaled by the multiplier, but objectives get the raw count: with
        // a multiplier of 2, AddCoin(3) adds 6 to coin and 3 to each objective group.
        coin += (count * PropertiesResolverCoins.ValueCoinsCountMultiplier);
        // InfoPanel receives the scaled running total.
        InfoPanel.GetInstance().SetCoin(coin, true);
        ObjectiveController.Instance.ChangeProgressByGroup("CoinsTrial", count, false);
        ObjectiveController.Instance.ChangeProgressByGroup("CoinsRun", count, false);
    }

    public float GetRun()
    {
        return run;
    }

    private float sheepMeters = 0;
    private float bullMeters = 0;
    /// <summary>
    /// Run distance for the level; sheepMeters and bullMeters are the parts of it covered while
    /// riding each mount.
    /// </summary>
    public void AddRun(float meters)
    {
        run += meters;
        
        // Player is the cached lookup, so the mount is whichever object that lookup found.
        if (Player is PlayerSheepRider)
        {
            sheepMeters += meters;
        }
        else if (Player is PlayerBullRider)
        {
            bullMeters += meters;
        }

        // The panel shows whole meters; the fraction is truncated.
        InfoPanel.GetInstance().SetDistance((int)run);

        bool offGround = false; 

        // Off the ground means a flying Player or flying sheep rider; a bull rider always counts
        // as off the ground.
        if (Player is Player
            && (Player as Player).IsFly()) offGround = true;
        else if (Player is PlayerSheepRider
                && (Player as PlayerSheepRider).IsFly()) offGround = true;
        else if (Player is PlayerBullRider) offGround = true;

        if (offGround)
        {
            ObjectiveController.Instance.ChangeProgressByGroup("NoGround", meters, false);
        }
        else 
        {
            // Any meters covered on the ground zero these four objectives, so they only measure
            // continuous distance off the ground.
            ObjectiveController.Instance.SetZeroProgressByName("r_1");
            ObjectiveController.Instance.SetZeroProgressByName("r_2");
            ObjectiveController.Instance.SetZeroProgressByName("r_3");
            ObjectiveController.Instance.SetZeroProgressByName("r_4");
        }
    }

    public void AddCombo(int point)
    {
        combo.Add(point);
    }

    public IList<int> GetCombo()
    {
        // Returns the live list, so changes made by the caller change the stored combos.
        return combo;
    }

    public void AddDeadSheep(int count = 1)
    {
        deadSheep += count;
    }

    public int GetDeadSheep()
    {
        return deadSheep;
    }

    public void AddDeadRunner(int count = 1)
    {
        deadRunner += count;
    }

    public int GetDeadRunner()
    {
        return deadRunner;
    }

    public void AddDeadBull(int count = 1)
    {
        deadBull += count;
    }

    public void AddDeadPowerLifter(int count = 1)
    {
        deadPowerLifter += count;
    }

    public int GetDeadPowerLifter()
    {
        return deadPowerLifter;
    }

    public void AddRideSheep(int count = 1)
    {
        rideSheep += count;
    }

    public int GetRideSheep()
    {
        return rideSheep;
    }

    public PlayObject Player
    {
        get
        {
            // The scan runs only while nothing is cached; a found player stays cached until the
            // setter or LevelStart clears it, even if it is disabled later.
            if (m_currentPlayer == null)
            {
                for (int i = 0; i < playerTypes.Length; i++)
                {
                    var player = (PlayObject)UnityEngine.Object.FindObjectOfType(playerTypes[i]);
                    // Disabled instances are skipped, so a type later in playerTypes can be chosen
                    // instead.
                    if (player != null && player.enabled)
                    {
                        m_currentPlayer = player;
                        break; 
                    }
                }
            }
            return m_currentPlayer;
        }
        set
        {
            m_currentPlayer = value;
        }
    }
    
    public PlayObject Killer { get; set; }

    public int GetDeadBull()
    {
        return deadBull;
    }
	
	public int GetSheepFly()
	{
		return flySheep;
	}
	
	public void AddSheepFly(int count = 1)
	{
		flySheep += count;
	}

    /// <summary>
    /// Only stores a value; setting it does not change Time.timeScale.
    /// </summary>
    public float TimeScale {
        get {
            return timeScale;
        }
        set {
            timeScale = value;
        }
    }

    public int AdditionalLifes {
        get {
            return additionalLifes;
        }
        set {
            additionalLifes = value;
        }
    }
}
