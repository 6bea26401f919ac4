using UnityEngine;

/// <summary>
/// A path a devil sheep wanders along in the Hermes battle once it has reached its spot: it goes
/// through the points (offsets from the spot) and back to the spot, over and over, at speed units
/// per second. While a sheep follows it, the battle camera zooms to zoomFactor.
/// </summary>
public class PathGuideBase : MonoBehaviour
{
	/// <summary>
	/// The battle camera; Cmp_BattleGermesGame hands it to every guide of its levels.
	/// </summary>
	public Cmp_BattleCameraSticker cameraStriker;

	[SerializeField]
	private Vector3[] points = new Vector3[0];

	[SerializeField]
	private float speed = 1f;

	/// <summary>
	/// Camera zoom while a sheep follows this guide; 1 is the normal view.
	/// </summary>
	[SerializeField]
	private float zoomFactor = 1f;

	/// <summary>
	/// A sheep starts to follow the guide.
	/// </summary>
	public virtual void Begin()
	{
		if (cameraStriker != null)
		{
			cameraStriker.ChangeZoomFactor(zoomFactor);
		}
	}

	/// <summary>
	/// Offset from the sheep's spot after time seconds on the path; zero for a path without points.
	/// </summary>
	public virtual Vector3 GetOffset(float time)
	{
		int count = points.Length;
		if (count == 0 || speed <= 0f)
		{
			return Vector3.zero;
		}

		// The loop runs spot, points..., spot.
		float length = 0f;
		for (int i = 0; i <= count; i++)
		{
			length += Vector3.Distance(PathPoint(i), PathPoint(i + 1));
		}
		if (length <= 0f)
		{
			return Vector3.zero;
		}

		float distance = Mathf.Repeat(time * speed, length);
		for (int i = 0; i <= count; i++)
		{
			Vector3 a = PathPoint(i);
			Vector3 b = PathPoint(i + 1);
			float segment = Vector3.Distance(a, b);
			if (distance <= segment && segment > 0f)
			{
				return Vector3.Lerp(a, b, distance / segment);
			}
			distance -= segment;
		}
		return Vector3.zero;
	}

	/// <summary>
	/// Point i of the loop: 0 and count + 1 are the spot itself.
	/// </summary>
	private Vector3 PathPoint(int index)
	{
		return index <= 0 || index > points.Length ? Vector3.zero : points[index - 1];
	}
}
