using UnityEngine;

public class Timer : MonoBehaviour, IMainThread
{
	[SerializeField]
	private exSpriteFont font;

	private string s = string.Empty;
	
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
	
	/// <summary>
	/// Counts scaled seconds since LevelStart. The label is rewritten only when the whole second
	/// changes.
	/// </summary>
	void LateUpdate()
	{
		time += Time.deltaTime;
		string s = Mathf.FloorToInt(time) + " sec";
		if (s != this.s) {
			font.text = this.s = s;
		}
	}
}
