using UnityEngine;

/// <summary>
/// Drops a trail of coins behind a flying Hermes: while emitting, a coin is placed at the emit
/// point every emit distance it moves along x. The distance can be replaced for a while, and a
/// multiplier makes the trail denser or sparser.
/// </summary>
public class Cmp_CoinEmitter : ComponentBase
{
	private const string COIN_KEY = "_obstacles/Coin";

	/// <summary>
	/// A jump of the emit point longer than this many emit steps (a teleport) starts the trail
	/// anew instead of filling the gap with coins.
	/// </summary>
	private const int MAX_COINS_PER_FRAME = 20;

	[SerializeField]
	private float emitDistance = 2f;

	private bool temporary;
	private float temporaryDistance;
	private float multiplyer = 1f;

	private Transform emitPoint;
	private bool emitting;
	private float lastEmitX;

	public void SetEmitPoint(Transform point)
	{
		emitPoint = point;
	}

	public float GetEmitDistance()
	{
		return emitDistance;
	}

	public void SetEmitDistance(float distance)
	{
		emitDistance = distance;
	}

	/// <summary>
	/// Uses this distance until RevertEmitDistance.
	/// </summary>
	public void SetEmitDistanceTemporary(float distance)
	{
		temporary = true;
		temporaryDistance = distance;
	}

	public void RevertEmitDistance()
	{
		temporary = false;
	}

	/// <summary>
	/// Scales the emit distance: 0.125 drops coins eight times as densely.
	/// </summary>
	public void EmitDistanceMultiplyer(float value)
	{
		multiplyer = value;
	}

	/// <summary>
	/// Starts the trail from where the emit point is now.
	/// </summary>
	public void EmitStart()
	{
		emitting = true;
		if (emitPoint != null)
		{
			lastEmitX = emitPoint.position.x;
		}
	}

	public void EmitStop()
	{
		emitting = false;
	}

	public override void Deactivate()
	{
		emitting = false;
	}

	private float CurrentStep()
	{
		return (temporary ? temporaryDistance : emitDistance) * multiplyer;
	}

	private void Update()
	{
		if (!emitting || emitPoint == null)
		{
			return;
		}

		float step = CurrentStep();
		if (step <= 0f)
		{
			return;
		}

		Vector3 pos = emitPoint.position;
		float moved = pos.x - lastEmitX;
		if (moved < 0f || moved > step * MAX_COINS_PER_FRAME)
		{
			lastEmitX = pos.x;
			return;
		}

		PlayObjectStorage storage = PlayObjectStorage.GetInstance();
		while (pos.x - lastEmitX >= step)
		{
			lastEmitX += step;
			storage.CreatePlayObjectByName(COIN_KEY, new Vector3(lastEmitX, pos.y, 0f), Quaternion.identity);
		}
	}
}
