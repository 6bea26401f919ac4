using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Owns the current menu screen and sends start-up and resume play events.
/// </summary>
public class MenuScreenManager : MonoBehaviour {

	private const string VERSIONNUMBER = "1.6";

	/// <summary>
	/// Read by the info panel to print its version label.
	/// </summary>
	public static readonly string VERSION = VERSIONNUMBER;
	
	static MenuScreenManager instance;
	static public MenuScreenManager GetInstance() {
		return instance;
	}

	MenuScreen currentScreen;

    static bool receiveNewPlayerId = false;
    public static bool ReceiveNewPlayerId { get { return receiveNewPlayerId; } set { receiveNewPlayerId = value; } }

    void Awake() {
        // Reloads the push player id once when flagged, then clears the flag so later scene loads
        // skip it.
        if (ReceiveNewPlayerId)
        {
            PushNotifications.Instance.LoadPlayerID();
            ReceiveNewPlayerId = false;
        }

        IPDetector.CheckIP();

        //This should be called Here because is the first Menu to Start when the game is closed (second Boot Call)
        //To avoid Playplays from Boost being send
        if (!MainMenuStats.FirstStart)
        {
            // Sends out an event when the game is finished loading
            MainMenuStats.FirstStart = true;
            Dictionary<string, object> gamePlaysData = new Dictionary<string, object>() { 
                { "is_from_idle", true }, 
            };
            Keen.Send("game_plays", gamePlaysData);
        }


		instance = this;
		// Restores normal speed in case the menu is entered after gameplay was paused with
		// timeScale 0.
		Time.timeScale = 1;
		Application.targetFrameRate = 60;

        DateTime playTime_start_at_date = DateTime.UtcNow.Date;
        string strPlayTime = PlayerPrefsWrapper.GetString("AdXPlayTime", string.Empty);
        // Stores today's UTC date only when no parsable play-time start is saved, so an existing
        // start date is kept.
        if (!DateTime.TryParse(strPlayTime, out playTime_start_at_date))
            PlayerPrefsWrapper.SetString( "AdXPlayTime", DateTime.UtcNow.Date.ToString("u") );

    }
	
	// Use this for initialization
	void Start () {
	
		ShowScreen(MainMenuBackground.GetInstance());
		
	}
	
	public void ShowScreen(MenuScreen screen) {
		// Old screen is hidden before the new one is shown; the first call has no screen to hide.
		if(currentScreen != null) currentScreen.OnHide();
		currentScreen = screen;
		currentScreen.OnShow();
	}

    private void OnApplicationPause(bool pause)
    {
        // Any pause or resume clears the main comics flag.
        MainMenuStats.MainComics = false;
        if (pause)
        {
            Game_iCloudManager.GetInstance().SaveState();
        }
        else
        {
            //This should be called Here because is the first Menu to Start when the game is closed (second Boot Call)
            //To avoid Playplays from Boost being send
            if (MainMenuStats.FirstStart)
            {
                // Sends out an event when the game is finished loading
                Debug.Log("idle");
                Dictionary<string, object> gamePlaysData = new Dictionary<string, object>() { 
                { "is_from_idle", false }, 
                };
                // Resume is reported as not from idle only after the first start event has already
                // been sent.
                Keen.Send("game_plays", gamePlaysData);
            }

        }
		// Flushes prefs on both pause and resume.
		PlayerPrefsWrapper.Save();
    }
}
