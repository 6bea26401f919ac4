/*
 * Counts level starts for a rate prompt. PlaysCount persists in player prefs across sessions,
 * while PlaysCountNow lives only in memory for the current session. LastDateTime is stored as a
 * universal sortable string and reads back as DateTime.MinValue when it is missing or unparsable.
 */
using UnityEngine;

public class RateMe: IMainThread
{
	private const string RATE = "Rate it now";
	private const string REMIND = "Remind me later";
	private const string NO = "No, thanks";
	private const string TITTLE = "Rate Sheep Happens!";
	private const string MESSAGE = "If you enjoy playing Sheep Happens, would you mind taking a moment to rate it? It won't take more than a minute. Thanks for you support!";

	private const string COUNTKEY = "PlaysCountRM";
	private const string DATEKEY = "EDateRM";

	private static RateMe instance;
	private RateMe() {
		instance = this;
	}


	public static int PlaysCountNow {get; set;}

	static int PlaysCount{
		set{
			PlayerPrefsWrapper.SetInt(COUNTKEY, value);
		}
		get{
			return PlayerPrefsWrapper.GetInt(COUNTKEY, 0);
			}
	}
	
	static System.DateTime LastDateTime{
		set{
			PlayerPrefsWrapper.SetString(DATEKEY, value.ToString("u"));
		}
		get{
			System.DateTime result = System.DateTime.MinValue;
			string DateString = PlayerPrefsWrapper.GetString(DATEKEY, string.Empty);
			// A missing key yields an empty string, which fails to parse and so returns MinValue.
			if(System.DateTime.TryParse(DateString, out result)){
				return result;
			}else{
				return System.DateTime.MinValue;
			}
		}
	}

	public void LevelStart(){
		int pc = PlaysCount;
		++pc;
		// The stored count is read, incremented and written back on each level start.
		PlaysCount = pc;

		PlaysCountNow++;
	}
	
	public void LevelEnd(){
	}
	
	public static void TryShow(){
	}

	public void PlayerDeath() {
	}

	public void PlayerFinish() {
	}

	public void PlayerDeathStart() {}

	public static RateMe Instance { 
		get { 
			if (instance == null) {
				new RateMe ();
			}
			return instance; 
		} 
	}
}
