/*
 * Counts down the save-me window after the player falls. Play starts it from zero when the player
 * is a PlayerFall and no market or result screen is showing. After ResurrectTime, Update hides the
 * menu and kicks the player, and 1.5 seconds later it calls PlayerFall.End. Stop pauses the
 * countdown and KillPlayer jumps straight to the kick. Pausing the app stops it, and resuming
 * restarts it.
 */
using UnityEngine;

public class RevivalTimer321 : MonoBehaviour
{
	private static RevivalTimer321 instance = null;

	public static RevivalTimer321 Instance
	{
		get
		{
			return instance;
		}
	}
	
	void Awake()
	{
		instance = this;
	}

	void OnApplicationPause (bool pause) {

		if(pause) {
			Stop();
		} else {
			Play();
		}

	}
		
	private int count;
	
	private bool killed;

	private float timer;
	private bool activeTimer;

	public void Play()
	{
		if (GameInfo.GetInstance().Player is PlayerFall
			&& !MarketVisualModel.Instance.Showed)
		{
			if(RSManager.curState != ResultScreenState.Hide) return;
			
			if(InGamePauseMenu.GetInstance() != null) {
				InGamePauseMenu.GetInstance().transform.GetComponent<exSprite>().enabled = false;
			}


			// Once the player is taken the countdown runs on to its end.
			if(killed && activeTimer) return;

			activeTimer = true;

			killed = false;
			timer = 0f;

			if(ResurrectButtonAnim.GetInstance () != null) 
			{
				if(GameInfo.GetTotalCoin() - GameInfo.GetInstance().GetTotalCoinObjectives() < PlayerRevival.Instance.GetResurrectCost()) 
				{
					ResurrectButtonAnim.GetInstance().SetOpacity(PlayerRevival.Instance.IconOpacity); 
				} else 
				{
					ResurrectButtonAnim.GetInstance().SetOpacity(1f);
				}
			}
		}
	}

	public bool IsResurrect()
	{
		return timer > 0;
	}

	void Update()
	{
		if (!activeTimer)
		{
			return;
		}

		timer += Time.deltaTime;
		
		if (timer >= PlayerRevival.Instance.ResurrectTime && !killed)
		{
			killed = true;

			SaveMeMenu.GetInstance ().HideMenu (true);
			SacrificeDevilSheepAnim.GetInstance ().KickPersey ();
		}

		// With ResurrectTime 3, the kick comes at 3 s and End at 4.5 s. KillPlayer sets the timer
		// to 3 with killed already set, so End follows 1.5 s later.
		if (timer >= PlayerRevival.Instance.ResurrectTime + 1.5f)
		{
			timer = 0;
			
			PlayObject player = GameInfo.GetInstance().Player;

			if (player != null && player is PlayerFall)
			{
				(player as PlayerFall).End();
			}

			activeTimer = false;
		}
	}

	public void Stop()
	{
		if (GameInfo.GetInstance().Player is PlayerFall && !killed)
		{
			// 0.1 rather than 0 keeps IsResurrect true while paused.
			timer = 0.1f;
			activeTimer = false;
		}
	}

	public void KillPlayer()
	{
		killed = true;
		activeTimer = true;
		timer = PlayerRevival.Instance.ResurrectTime;

		SaveMeMenu.GetInstance ().HideMenu (true);
		SacrificeDevilSheepAnim.GetInstance ().KickPersey ();
	}
}
