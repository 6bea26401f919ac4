using UnityEngine;

/// <summary>
/// Times are counted from the last Reset; Instance is set only once Start has run.
/// </summary>
public class TimeCounter : MonoBehaviour
{
	/// <summary>
	/// Returns instance
	/// </summary>
	public static TimeCounter Instance{ 
		get; 
		private set;
	}
	/// <summary>
	/// Get Elapsed time from current Restart
	/// </summary>
	public double ElapsedTime { get; private set; }
	/// <summary>
	/// Get time spent in the air from current Restart
	/// </summary>
	public double AirTime { get; private set; }
	/// <summary>
	/// Get Elapsed time with Cape from current Restart
	/// </summary>
	public double CapeTime { get; private set; }
	/// <summary>
	/// Get Elapsed time without Cape from current Restart
	/// </summary>
	public double NoCapeTime { get; private set; }

	/// <summary>
	/// Reset AirTime, NoCapeTime, CapeTime and ElapsedTime
	/// </summary>
	public void Reset()
	{
		ElapsedTime = 0;
		AirTime = 0;
		CapeTime = 0;
		NoCapeTime = 0;
	}

	// Use this for initialization
	void Start ()
	{
		Instance = this;
	}
	
	// Update is called once per frame
	void Update ()
	{
		ElapsedTime += Time.deltaTime;
				
		// Riding the bull always counts as air time; the other riders count only while IsFly is
		// true.
		bool inAir = GameInfo.GetInstance().Player is PlayerBullRider || 
					 (GameInfo.GetInstance().Player is PlayerSheepRider && (GameInfo.GetInstance().Player as PlayerSheepRider).IsFly()) ||
					 (GameInfo.GetInstance().Player is Player && (GameInfo.GetInstance().Player as Player).IsFly());

		if (inAir)
		{
			AirTime += Time.deltaTime;
		}

		// Every frame adds to exactly one of cape time and no-cape time, so together they equal
		// ElapsedTime since Reset.
		if (PlayerCloakLife.CloakLost)
		{
			NoCapeTime += Time.deltaTime;
		}
		else
		{
			CapeTime += Time.deltaTime;
		}
	}
}
