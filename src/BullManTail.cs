/*
 * Swings the tail back and forth between -2 and +2 degrees. The angular speed is 4 / 0.3, about
 * 13.3 degrees per second, so each sweep from end to end takes 0.3 seconds. Any overshoot is
 * clamped and the direction is reversed.
 */
using UnityEngine;

public class BullManTail : MonoBehaviour 
{
	const float ANGLE_RANGE = 2f;
	const float TIME = .3f;
	const float ANGLE_RANGE_DIV_TIME = ANGLE_RANGE * 2f / TIME;

	Transform selfTransform;

	float angle;
	float angleSpeed;

    void Awake()
    {
        angle = 0f;
		angleSpeed = ANGLE_RANGE_DIV_TIME;
        selfTransform = transform;
    }

    void Update()
    {
        if (angle > ANGLE_RANGE)
		{
			angleSpeed = -ANGLE_RANGE_DIV_TIME;
			angle = ANGLE_RANGE;
		}
		else if (angle < -ANGLE_RANGE)
		{
			angleSpeed = ANGLE_RANGE_DIV_TIME;
			angle = -ANGLE_RANGE;
		}

		angle += angleSpeed * Time.deltaTime;
		selfTransform.rotation = Quaternion2DHelper.RotationWithDegrees(angle);
    }
}
