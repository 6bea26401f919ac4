/*
 * Debug screen whose Save and Load buttons call the iCloud manager. Each attempt and its outcome
 * are appended to a log shown in a text area beside the buttons.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class MenuA : MonoBehaviour
{
	private float width;
	private float height;
	private string log = string.Empty; 
	
	private Vector2 scrollViewVector = Vector2.zero;
		
	void Start () 
	{
		// Screen size is read once at start, so the log area does not follow later resolution
		// changes.
		width = Camera.mainCamera.pixelWidth;
		height = Camera.mainCamera.pixelHeight;
	}
	
	void OnGUI()
	{
		if (GUI.Button(new Rect(25, 25, 200, 50), "Save"))
		{ 
			var str = "Try to save";
			Debug.Log(str);
			log += str + "\n";
			
			if (Game_iCloudManager.GetInstance().SaveState()) 
			{
				str = "saved";
				Debug.Log(str);
				log += str + "\n";
			}
			else
			{
				str = "iCloud is not available";
				Debug.Log(str);
				log += str + "\n";
			}
		}
		
		if (GUI.Button(new Rect(25, 75, 200, 50), "Load"))
		{ 
			var str = "Try to load";
			Debug.Log(str);
			log += str + "\n";
			
			
			if (Game_iCloudManager.GetInstance().LoadState()) 
			{
				str = "loaded";
				Debug.Log(str);
				log += str + "\n";
			}
			else
			{
				str = "iCloud is not available";
				Debug.Log(str);
				log += str + "\n";
			}
		}
		
		// The log area starts at x = 250 and is 275 pixels narrower than the screen.
		var scrollAreaRect = new Rect(250, 25, width - 200 - 75, height - 50);
        
		var scrollAreaWholeRect = new Rect(0, 0, width - 200 - 75, height - 50);
        scrollViewVector = GUI.BeginScrollView(scrollAreaRect, scrollViewVector, scrollAreaWholeRect);
        GUI.TextArea(scrollAreaWholeRect, log);
        GUI.EndScrollView();
	}
}
