using UnityEngine;

public class MissionStats : MonoBehaviour
{
	private bool missionComplete;
	private bool playerIsDead;
	private int stars;
	private float time;
	private int coinsCount;
	private float speed;
	private bool freezeSpeed;
	private Vector3 oldCamPos = Vector3.zero;
	private float camStay;

	/// <summary>
	/// Sets mission coin count (to calculate stars in the end)
	/// </summary>
	/// <param name="coins">Coins.</param>
	public void SetCoinsCount(int coins)
	{
		coinsCount = coins;
	}

	/// <summary>
	/// Returns true if the current mission is named Survival
	/// </summary>
	/// <returns></returns>
	public bool IsSurvival()
	{
		// An unset mission name counts as Survival.
		return PlayerPrefsWrapper.GetString("Mission_Name", "Survival") == "Survival";
	}

	/// <summary>
	/// not in start() cause can't be sure that it's called first on all objects
	/// </summary>
	/// <param name="speedValue">velocity</param>
	/// <param name="freezeSpeed">to freeze the world speed / velocity</param>
	public void MissionStart(float speedValue, bool freezeSpeed = true)
	{
		speed = speedValue;
		this.freezeSpeed = freezeSpeed;
		PlayerVelocityInfo.Instance.VelocityCoef = speed;
	}

	public void MissionComplete()
	{
		// Stars scale collected coins against the mission total out of 3, e.g. 7 of 10 coins gives
		// round(2.1) = 2; a total of 0 gives 0 stars.
		stars = coinsCount > 0 ? Mathf.RoundToInt(GameInfo.GetInstance().GetCoin() / (float)coinsCount * 3) : 0; 
		guiText.text = playerIsDead ? "Perseus died.." : (coinsCount > 0 ? stars + " Stars" : "Level Complete");
		missionComplete = true;
		time = 0;


		DeveloperMenu dm = (DeveloperMenu)FindObjectOfType(typeof(DeveloperMenu));
		
		if(dm != null){
			dm.enabled = false;
		}

		Debug.Log ("Collected " + GameInfo.GetInstance ().GetCoin () + " of " + coinsCount + " coins");
	}

	void Awake()
	{
		if(guiText != null)
		{
			//always hide in any case
			try
			{
				guiText.material.color = new Color(0f,0f,0f,0f);
			}
			catch(System.Exception e){}
			try{
				guiText.fontSize = 0;
			}
			catch(System.Exception e){}
		}
		// Survival and Mission_Off runs never keep the world speed fixed.
		if (PlayerPrefsWrapper.GetString("Mission_Name", "Survival") == "Mission_Off" ||
		    PlayerPrefsWrapper.GetString("Mission_Name", "Survival") == "Survival")
			freezeSpeed = false;
	}

	void LateUpdate()
	{
		if (Application.isPlaying && Time.timeScale != 0)
		{
			if (missionComplete)
			{
				GameInfo.GetInstance().Player.SetInvulnerableTime(10);
				// The font grows from 0 to 70 at 1024 pixels wide over 5 seconds, scaled by screen
				// width.
				float size = ((float)Screen.width / 1024) * 70 * (time / 5f);
				guiText.fontSize = (int)size;
				guiText.material.color = Color.Lerp(guiText.material.color, Color.red, Time.deltaTime); 
				// Line spacing swings back and forth between -1 and 2, reversing each whole
				// second.
				guiText.lineSpacing = Mathf.Lerp(-1, 2, Mathf.FloorToInt(time) % 2 == 0 ? (time % 1) : 1 - (time % 1)); 

				// Five seconds after completion the current level is reloaded.
				if (time >= 5)
				{
					Application.LoadLevel(Application.loadedLevel);
				}

				time += Time.deltaTime;
			}
			else
			{
				if (freezeSpeed)
				{
					PlayerVelocityInfo.Instance.VelocityCoef = speed;
				}
				
				// A camera that has not moved for one second is treated as the player dying, which
				// ends the mission.
				if (oldCamPos != Camera.mainCamera.transform.position)
				{
					oldCamPos = Camera.mainCamera.transform.position;
					camStay = 0;
				}
				else
				{
					camStay += Time.deltaTime;
					if (camStay >= 1)
					{
						playerIsDead = true;
						MissionComplete();
					}
				}
			}
		}
	}
}
