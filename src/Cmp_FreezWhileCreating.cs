/*
 * Locks the parent rigidbody's rotation for half a second after activation. After that it frees z
 * rotation, freezes z position and x/y rotation, and deactivates its own GameObject.
 */
using UnityEngine;

public class Cmp_FreezWhileCreating : ComponentBase
{
	float time = 0;
	float unFreezeTime = 0.5f;
    public override void Initialize(bool firstInit)
    {
        transform.parent.rigidbody.freezeRotation = true;
		time = 0f;
    }

    void Update()
    {
		time += Time.deltaTime;
		if(time > unFreezeTime)
		{
			transform.parent.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
			gameObject.SetActiveRecursively(false);
		}
	}
}
