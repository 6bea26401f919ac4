using UnityEngine;

/// <summary>
/// A background building that can be thrown down: it shakes for quakeTime seconds, then sinks
/// while still shaking until it is fallDepth lower. ShowUp puts it back up.
/// </summary>
public class Building : MonoBehaviour
{
	[SerializeField]
	private float quakeTime = 1f;

	[SerializeField]
	private float quakeAmplitude = 0.1f;

	[SerializeField]
	private float fallSpeed = 4f;

	[SerializeField]
	private float fallDepth = 10f;

	private Transform selfTransform;
	private Vector3 startLocalPosition;
	private float time;

	/// <summary>
	/// True from ThrowDown until the building has sunk.
	/// </summary>
	public bool IsQuaking { get; private set; }

	private void Awake()
	{
		selfTransform = transform;
		startLocalPosition = selfTransform.localPosition;
	}

	public void ThrowDown()
	{
		if (IsQuaking)
		{
			return;
		}

		IsQuaking = true;
		time = 0f;
	}

	public void ShowUp()
	{
		IsQuaking = false;
		// Before Awake the building still stands where the scene put it.
		if (selfTransform == null)
		{
			return;
		}
		selfTransform.localPosition = startLocalPosition;
	}

	private void Update()
	{
		// A paused game freezes the fall.
		if (!IsQuaking || Time.deltaTime == 0f)
		{
			return;
		}

		time += Time.deltaTime;

		Vector3 pos = selfTransform.localPosition;
		pos.x = startLocalPosition.x + Random.Range(-quakeAmplitude, quakeAmplitude);
		if (time > quakeTime)
		{
			pos.y -= fallSpeed * Time.deltaTime;
			if (startLocalPosition.y - pos.y >= fallDepth)
			{
				pos.y = startLocalPosition.y - fallDepth;
				pos.x = startLocalPosition.x;
				IsQuaking = false;
			}
		}
		selfTransform.localPosition = pos;
	}
}
