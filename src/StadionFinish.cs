/*
 * Places a mission's finish line at a chosen x. Once the player is more than two units beyond it,
 * it reports completion to a MissionStats found in the scene, or reloads the current level if
 * there is none.
 */
using UnityEngine;

public class StadionFinish : MonoBehaviour
{
	private const float LENGTH_END = 240;
	
	private bool isMission;
	private PlayObject player; // ссылка на героя
	
	public void SetMissionFinish(float x)
	{
		enabled = isMission = true;
		
		Vector3 pos = transform.position;
		
		pos.x = x;
		
		transform.position = pos;
	}
	
	private void Update()
	{
		if (!isMission)
			return;
		
		if (GameInfo.GetInstance() != null && GameInfo.GetInstance().Player != null) 
		{
			if (GameInfo.GetInstance().Player.transform.position.x > transform.position.x + 2) 
			{
				MissionStats stats = (MissionStats)FindObjectOfType(typeof(MissionStats));
				
				if (stats != null) 
				{
					stats.MissionComplete();
					
					enabled = false;
				}
				else
				{
					Application.LoadLevel(Application.loadedLevel);
				}
			}
		}
	}
}
