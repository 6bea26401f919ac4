/*
 * A panel button that opens the two-step confirmation. After the second yes, SecondQuestionResult
 * wipes the stored preferences, keeps the first-play date and the count of games played, and
 * reloads the current scene.
 */
using UnityEngine;

public class iCloudResetButton : iCloudButton {
	public override void Click() {
		base.Click();
        // This only opens the dialog, and iCloudMenu's OnGUI draws it on the following frames.
        iCloudMenu.Instance.CurrentDialog = DialogType.FirstReally;
	}

    public static void SecondQuestionResult(string button) {
        if (button == "Yes") {
            bool wasActivated = Game_iCloudManager.GetInstance().IsActivated;
            string saveDate = PlayerPrefsWrapper.GetString("firstplaydate", string.Empty);
            // If no first-play date is stored, the current time is saved, so a date exists to be
            // carried over the wipe.
            if (saveDate == string.Empty) {
                saveDate = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                PlayerPrefsWrapper.SetString("firstplaydate", saveDate);
            }
            int games_played = PlayerPrefsWrapper.GetInt("games_played", 0);
            PlayerPrefsWrapper.DeleteAll();
            PlayerPrefsWrapper.SetString("firstplaydate", saveDate);
            // The flag is set after the wipe, so that the reloaded menu asks for a new player id.
            MenuScreenManager.ReceiveNewPlayerId = true;
            if (games_played > 0) {
                PlayerPrefsWrapper.SetInt("games_played", games_played);
            }
            // Reloading the loaded scene restarts every object, so it reads the emptied
            // preferences.
            Application.LoadLevel(Application.loadedLevel);
        }
    }
}
