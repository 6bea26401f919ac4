/*
 * Shows whole seconds since the level started; the count is reset through the main-thread
 * listener's LevelStart.
 */
using UnityEngine;

public class Timer : MonoBehaviour, IMainThread
{
	[SerializeField]
	private exSpriteFont font;

	private string label = string.Empty;
	
	public void LevelStart() { 
		time = 0;
	}
	
	public void LevelEnd() { 
	}
	
	public void PlayerDeath() { 
	}
	
	public void PlayerFinish() { 
	}
	
	public void PlayerDeathStart() { 
	}
	
	private void Start()
	{
		MainThread.GetInstance().AddListener(this);
	}
	
	private float time;
	
	void LateUpdate()
	{
		time += Time.deltaTime;
		// Floors the time, so 2.9 s shows "2 sec", and the font is written only when that text
		// changes.
		string text = Mathf.FloorToInt(time) + " sec";
		if (text != label) {
			font.text = label = text;
		}
	}
}
