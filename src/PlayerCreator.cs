/*
 * Registers with MainThread on Awake. At each level start it asks the storage for the
 * "_persey/Player" object at a fixed spawn point; the other events do nothing.
 */
using UnityEngine;

public class PlayerCreator : MonoBehaviour, IMainThread
{
	void Awake()
	{
		MainThread.GetInstance().AddListener(this);
	}

	#region IMainThread implementation
	
	public void LevelStart()
	{
		PlayObjectStorage.GetInstance().CreatePlayObjectByName("_persey/Player", new Vector3(2.929249f, 3.404387f, 0), Quaternion.identity, null, false);
	}
	
	public void LevelEnd()
	{		
	}

	public void PlayerDeath()
	{
	}

	public void PlayerFinish()
	{
	}

	public void PlayerDeathStart()
	{
	}

	#endregion
}
