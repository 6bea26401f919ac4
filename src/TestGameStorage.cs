/*
 * Builds a test screen for the store. On Start it fetches the catalogue, which loads it on first
 * use. It then adds one StuffVisual per item id, in rows at y 50 and 300 with columns 180 pixels
 * apart. OnGUI shows the coin total and buttons to add 1000 coins, resynchronize the store, or go
 * back through the loading scene.
 */
using UnityEngine;
using System.Collections.Generic;
using GameStore;

public class TestGameStorage : MonoBehaviour {

	static private Dictionary<string, int> cy;
	// Use this for initialization
	private void Start() {	
		InGameStorage igs = InGameStorage.GetInstance();
		StuffVisual sv = null;
		sv = gameObject.AddComponent<StuffVisual> ();
		// An id missing from the catalogue makes GetStuffByID return null, which is passed
		// straight to Set.
		sv.Set (igs.GetStuffByID("BabyHelm"), 10, 50);
		sv = gameObject.AddComponent<StuffVisual> ();
		sv.Set (igs.GetStuffByID("GoldHelm"), 190, 50);
		sv = gameObject.AddComponent<StuffVisual> ();
		sv.Set (igs.GetStuffByID("LuckyHelm"), 370, 50);
		sv = gameObject.AddComponent<StuffVisual> ();
		sv.Set (igs.GetStuffByID("Cannibal"), 550, 50);
		sv = gameObject.AddComponent<StuffVisual> ();
		sv.Set (igs.GetStuffByID("Spartaman"), 730, 50);
		sv = gameObject.AddComponent<StuffVisual> ();
		sv.Set (igs.GetStuffByID("Superman"), 910, 50);
		sv = gameObject.AddComponent<StuffVisual> ();
		sv.Set (igs.GetStuffByID("LevelPack_1"), 10, 300);
		sv = gameObject.AddComponent<StuffVisual> ();
		sv.Set (igs.GetStuffByID("LevelPack_2"), 190, 300);
		sv = gameObject.AddComponent<StuffVisual> ();
		sv.Set (igs.GetStuffByID("BonusLife"), 370, 300);
		sv = gameObject.AddComponent<StuffVisual> ();
		sv.Set (igs.GetStuffByID("BonusStart"), 550, 300);
	}
			
	private void OnGUI(){
		GUI.Label (new Rect (5, 5, 150, 30), "coin: " + GameInfo.GetTotalCoin());
		if (GUI.Button (new Rect (200, 5, 100, 30), "Add coin")) {
			GameInfo.SetTotalCoin (GameInfo.GetTotalCoin() + 1000);
				}
		// The Connect, Restore and iCloud buttons are drawn, but clicking them does nothing.
		if (GUI.Button (new Rect (600, 5, 100, 30), "Connect")) {
			}
		if (GUI.Button (new Rect (800, 5, 100, 30), "Restore")) {
				}
		if (GUI.Button (new Rect (10, 550, 100, 30), "Synchronize")) {
			InGameStorage.GetInstance().Synchronize();
		}
		if (GUI.Button (new Rect (10, 600, 100, 30), "BACK")) {
			// Coming back from DefaultScene sends the loading scene on to the game; any other
			// origin goes to the main menu.
			switch(Loader.LoadManager.lastScene){
			case "DefaultScene":
				MainMenuStats.SceneToLoad = LoadingScene.Game;
				break;
			default:
				MainMenuStats.SceneToLoad = LoadingScene.MainMenu;
				break;
			}
			Loader.LoadManager.LoadLevelAsync("LoadingScene");
					}
		if (GUI.Button (new Rect (400, 5, 100, 30), "iCloud")) {
			}
	}
}
