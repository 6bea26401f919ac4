/*
 * Pauses and resumes the run as one toggle. Show and Hide act only when the shown flag changes.
 * They swap the pause button for the resume, music and sound buttons, so InGameResume's click
 * closes what InGamePauseButton's click opened.
 */
using UnityEngine;

/// <summary>
/// The pause menu: its plate is the sprite on this object. Show stops the game (time scale 0, the
/// level generator paused) and brings up the resume, music and sound buttons; Hide resumes.
/// </summary>
public class InGamePauseMenu : MonoBehaviour
{
	private static InGamePauseMenu instance;

	private exSprite plate;
	private bool shown;
	private float savedTimeScale = 1f;

	public static InGamePauseMenu GetInstance()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;
		plate = GetComponent<exSprite>();
		if (plate != null)
		{
			plate.enabled = false;
		}
	}

	public void Show()
	{
		// Without this guard, a second Show would save the time scale of 0 as the one to restore
		// and count one pause twice.
		if (shown)
		{
			return;
		}
		shown = true;

		// Saved so that Hide gives back the scale from before the pause: with 0.5 here, Hide
		// restores 0.5, not 1.
		savedTimeScale = Time.timeScale;
		Time.timeScale = 0f;
		if (LevelController.Instance != null)
		{
			LevelController.Instance.Pause();
		}
		GameInfo.GetInstance().PauseCount++;

		if (plate != null)
		{
			plate.enabled = true;
		}
		if (InGamePauseButton.GetInstance() != null)
		{
			InGamePauseButton.GetInstance().Hide();
		}
		if (InGameResume.GetInstance() != null)
		{
			InGameResume.GetInstance().Show();
		}
		if (InGameMusic.GetInstance() != null)
		{
			InGameMusic.GetInstance().Show();
		}
		if (InGameSound.GetInstance() != null)
		{
			InGameSound.GetInstance().Show();
		}
	}

	public void Hide()
	{
		if (!shown)
		{
			return;
		}
		shown = false;

		if (plate != null)
		{
			plate.enabled = false;
		}
		if (InGameResume.GetInstance() != null)
		{
			InGameResume.GetInstance().Hide();
		}
		if (InGameMusic.GetInstance() != null)
		{
			InGameMusic.GetInstance().Hide();
		}
		if (InGameSound.GetInstance() != null)
		{
			InGameSound.GetInstance().Hide();
		}
		if (InGamePauseButton.GetInstance() != null)
		{
			InGamePauseButton.GetInstance().Show();
		}

		// Time and the level generator run again only after the buttons have swapped back.
		Time.timeScale = savedTimeScale;
		if (LevelController.Instance != null)
		{
			LevelController.Instance.Resume();
		}
	}
}
