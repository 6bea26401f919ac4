/*
 * Tracks achievement progress as a percentage per id, stored in player prefs and submitted as a
 * Kongregate stat. At each level end, LevelEnd runs RefreshAtEnd, which reads the run's totals
 * from GameInfo and the objective slots and feeds them to AddProgress. Threshold achievements jump
 * straight to 100. Cumulative ones add a share scaled by their COUNT constant, so they fill over
 * several runs. AchNames supplies the ids, which are also the prefs keys and stat names, and the
 * thresholds.
 */
using UnityEngine;

public class AchNames
{
	/// <summary>
	/// Prepended to every achievement id; the full string is both the player prefs key and the stat
	/// name that AddProgress submits.
	/// </summary>
	private const string PREFIX = "com.elsarex.zalrivik.";

	public static readonly string BIG_CATCH = PREFIX + "bigcatch";
	public static readonly string COIN_CHASER = PREFIX + "coinchaser";
	public static readonly string YOU_ARE_BOSS = PREFIX + "youareboss";
	public static readonly string MAGNET = PREFIX + "magnetique";
	public static readonly string SHIELD = PREFIX + "shieldprotection";
	public static readonly string SUPER_COMBO = PREFIX + "supercombo";
	public static readonly string MEGA_COMBO = PREFIX + "megacombo";
	public static readonly string ULTRA_COMBO = PREFIX + "ultracombo";
	public static readonly string HEADS_WILL_ROLL = PREFIX + "headswillroll";
	public static readonly string STRIKER = PREFIX + "striker";
	public static readonly string WHEN_BULL_FLY = PREFIX + "whenbullsfly";
	public static readonly string NO_CAPE_NO_LIFE = PREFIX + "nocapenolife";
	public static readonly string SHEEP_RIDER = PREFIX + "sheeprider";
	public static readonly string RACERMAN = PREFIX + "racerman";
	public static readonly string SPRINTER = PREFIX + "sprinter";
	public static readonly string WELLTRAINED = PREFIX + "welltrained";
	public static readonly string MARATHON = PREFIX + "marathonrunner";
	public static readonly string HERMES_HUNTER = PREFIX + "hermeshunter";
	public static readonly string GOOD_JOB = PREFIX + "goodjob";
	public static readonly string TERMINATOR = PREFIX + "daemonterminator";
	public static readonly string HELM_HUNTER = PREFIX + "helmhunter";
	public static readonly string SOCIALLIZER = PREFIX + "socializer";
	public static readonly string BERSERKER = PREFIX + "berserker";
	public static readonly string WE_GOT_WINNER = PREFIX + "wegotwinner";
	public static readonly string RECORDER = PREFIX + "recordbreaker";
	public static readonly string CHEAT_BIT = PREFIX + "cheatabit";
	public static readonly string HEARTH_KEEPER = PREFIX + "heartkeeper";
	public static readonly string CHEAT_DEATH = PREFIX + "cheatdeath";
	public static readonly string HELMET_CHASER = PREFIX + "helmetchaser";
	public static readonly string ALL_EQUIPED = PREFIX + "allequipped";

	/// <summary>
	/// Kept as doubles because RefreshAtEnd divides by some of them, so the percentage math is not
	/// integer division, e.g. 250 * 100 / 10000 = 2.5, not 2.
	/// </summary>
	public const double COUNT_BIG_CATCH = 10;
	public const double COUNT_COIN_CHASER = 1000;
	public const double COUNT_YOU_ARE_BOSS = 10000;
	public const double COUNT_MAGNET = 10;
	public const double COUNT_SHIELD = 10;
	public const double COUNT_SUPER_COMBO = 3;
	public const double COUNT_MEGA_COMBO = 30;
	public const double COUNT_ULTRA_COMBO = 300;
	public const double COUNT_HEADS_WILL_ROLL = 15;
	public const double COUNT_STRIKER = 100;
	public const double COUNT_WHEN_BULL_FLY = 30;
	public const double COUNT_NO_CAPE_NO_LIFE = 30;
	public const double COUNT_SHEEP_RIDER = 250;
	public const double COUNT_RACERMAN = 10000;
	public const double COUNT_SPRINTER = 1000;
	public const double COUNT_WELLTRAINED = 100000;
	public const double COUNT_MARATHON = 1000000;
	public const double COUNT_HERMES_HUNTER = 1;
	public const double COUNT_GOOD_JOB = 1;
	public const double COUNT_TERMINATOR = 100;
	public const double COUNT_HELM_HUNTER = 3;
	public const double COUNT_SOCIALLIZER = 10;
	public const double COUNT_BERSERKER = 30;
	public const double COUNT_WE_GOT_WINNER = 15;
	public const double COUNT_RECORDER = 10;
	public const double COUNT_CHEAT_BIT = 5;
	public const double COUNT_HEARTH_KEEPER = 3;
	public const double COUNT_CHEAT_DEATH = 10;
	public const double COUNT_HELMET_CHASER = 10;
	public const double COUNT_ALL_EQUIPED = 1;

	/// <summary>
	/// Private, so the class is used only through its static members.
	/// </summary>
	private AchNames()
	{
	}
}

public class AchievementsListener : IMainThread
{
	private static AchievementsListener instance;

	private AchievementsListener()
	{
		// Assigning here is what lets the Instance getter create the singleton just by calling
		// new.
		instance = this;
	}
	
	/// <summary>
	/// Built lazily on first access; later calls return the same object.
	/// </summary>
	public static AchievementsListener Instance { 
		get { 
			if (instance == null) {
				new AchievementsListener ();
			}
			return instance; 
		} 
	}

	/// <summary>
	/// Adds to the achievement's progress, in percent: kept across starts, never lowered, at most
	/// 100, and handed to the portal. True when this call completes the achievement.
	/// </summary>
	public static bool AddProgress(string id, double value)
	{
		// Stored progress starts at 0 for an unseen id. For example, before 90 and value 30 give
		// after = min(100, 120) = 100, which is saved and returns true; before 40 and value 25
		// give 65 and false. A negative value is clamped to 0, so after equals before and nothing
		// changes.
		float before = PlayerPrefsWrapper.GetFloat(id, 0f);
		float after = Mathf.Min(100f, before + Mathf.Max(0f, (float)value));
		// Stopping when nothing rose means a finished achievement at 100 is never saved or
		// submitted again, and later calls return false, so true is returned only once.
		if (after <= before) return false;
		PlayerPrefsWrapper.SetFloat(id, after);
		// The stat is sent truncated to a whole percent, so 2.5 becomes 2, while the stored float
		// keeps the fraction.
		Kongregate.SubmitStat(id, (int)after);
		return after >= 100f;
	}

	public void LevelStart()
	{

	}
	
	public void LevelEnd()
	{
		RefreshAtEnd();
	}

	public void RefreshAtEnd()
	{
		// These per-run counts are checked against thresholds, and a hit grants the full 100 at
		// once.
		if(GameInfo.GetInstance().MegaCoinCount >= AchNames.COUNT_BIG_CATCH)
		{
			AchievementsListener.AddProgress(AchNames.BIG_CATCH, 100);
		}
		
		if(GameInfo.GetInstance().GetCoin() >= AchNames.COUNT_COIN_CHASER)
		{
			AchievementsListener.AddProgress(AchNames.COIN_CHASER, 100);
		}

		int hermesCionCount = GameInfo.GetInstance().HermesCoinCount;
		
		// Hermes coins accumulate across runs: each level end adds count / 10000 of the bar, so
		// 250 coins add 2.5 percent.
		if(hermesCionCount > 0)
		{
			AchievementsListener.AddProgress(AchNames.YOU_ARE_BOSS, hermesCionCount * 100 / AchNames.COUNT_YOU_ARE_BOSS);
		}

		// Every objective slot must be completed for this combo; an empty slot list leaves the
		// flag true and grants it.
		bool objCompl = true;
		foreach (Objective obj in ObjectiveController.Instance.Slots)
		{
			if (!obj.Comleated)
			{
				objCompl = false;
				break;
			}
		}
		if (objCompl) 
		{
			AchievementsListener.AddProgress(AchNames.SUPER_COMBO, 100);
		}

		float distrance = GameInfo.GetInstance().GetRun();

		if(distrance >= AchNames.COUNT_SPRINTER)
		{
			AchievementsListener.AddProgress(AchNames.SPRINTER, 100);
		}

		// Distance adds a share each run: 5000 gives 5 percent toward the 100000 goal and 0.5
		// toward the 1000000 one. A zero run adds nothing.
		AchievementsListener.AddProgress(AchNames.WELLTRAINED, distrance * 100 / AchNames.COUNT_WELLTRAINED);
		AchievementsListener.AddProgress(AchNames.MARATHON, distrance * 100 / AchNames.COUNT_MARATHON);
		
	}

	public void PlayerDeath() {
	}

	public void PlayerFinish() {
	}

	public void PlayerDeathStart() {}
}
