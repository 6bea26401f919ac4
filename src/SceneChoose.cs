/*
 * Fills the screen with three stacked buttons, each loading a test scene.
 */
using UnityEngine;
public class SceneChoose : MonoBehaviour 
{
	private const int BUTTON_COUNT = 3;
	
	void OnGUI()
	{
		// Uses integer division, so at 1000 pixels high each button is 333 tall and the last pixel
		// row is left unused.
		if(GUI.Button(new Rect(0, 0, Screen.width, Screen.height / BUTTON_COUNT), "Barriers test"))
		{
			PlayerPrefsWrapper.SetString("Mission_Name", "Mission_Off");
			Application.LoadLevel("RespawnManager_Test");
		}
		
		if(GUI.Button(new Rect(0, Screen.height / BUTTON_COUNT, Screen.width, Screen.height / BUTTON_COUNT), "Hermes"))
		{
			Application.LoadLevel("BattleGermes");
		}
		
		if(GUI.Button(new Rect(0, Screen.height / BUTTON_COUNT * 2, Screen.width, Screen.height / BUTTON_COUNT), "LevelPacks"))
		{
			Application.LoadLevel("DevMenuLevelPack");
		}
	}
}
