/*
 * Any collider entering this trigger whose own GameObject has a PlayObject is passed to the
 * storage's DeactivatePlayObject.
 */
using UnityEngine;

public class PlayObjectWiper : MonoBehaviour
{
	private PlayObjectStorage storage;

	void Start()
	{
		storage = PlayObjectStorage.GetInstance();
	}

	void OnTriggerEnter(Collider collider)
	{
		PlayObject logicObj = collider.GetComponent<PlayObject>();

		if (logicObj != null)
		{
			storage.DeactivatePlayObject(logicObj);
		}
	}
}
