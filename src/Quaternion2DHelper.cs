using UnityEngine;

/// <summary>
/// Rotations in the sprite plane: angles about the z axis.
/// </summary>
public static class Quaternion2DHelper
{
	public static Quaternion RotationWithDegrees(this float degrees)
	{
		return Quaternion.Euler(0f, 0f, degrees);
	}

	public static Quaternion RotationWithRadians(float radians)
	{
		return RotationWithDegrees(radians * Mathf.Rad2Deg);
	}

	public static float DegreesFromRotation(Quaternion rotation)
	{
		return rotation.eulerAngles.z;
	}
}
