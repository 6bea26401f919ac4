/*
 * Calls WakeUp on the attached Rigidbody every frame, keeping it out of sleep.
 */
using UnityEngine;

public class WakeUp : MonoBehaviour
{
	void Update()
	{
		rigidbody.WakeUp();
	}
}
