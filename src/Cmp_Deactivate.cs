/*
 * Returns its play object to storage once it is more than 25 units left of the main camera,
 * checked every frame.
 */
using UnityEngine;

public class Cmp_Deactivate : ComponentBase
{
    const float LEFT_LINE = 25f;

    Transform cam;
	Transform selfTransform;
	
	public override void Initialize(bool firstInit)
	{
		cam = Camera.mainCamera.transform;
		selfTransform = playObject.transform;
    }

    void Update()
    {
		if((selfTransform.position.x + LEFT_LINE) < cam.position.x)
		{
			PlayObjectStorage.GetInstance().DeactivatePlayObject(playObject);
		}
    }
}
