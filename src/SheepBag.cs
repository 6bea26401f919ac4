using UnityEngine;

/// <summary>
/// A sheep without a rider lying about (knocked out of the air, or left where a rider met Hermes).
/// The player who touches it becomes a sheep rider, unless riding is locked for a while; a sheep
/// rider bouncing on it kicks it away with a bang.
/// </summary>
public class SheepBag : PlayObject
{
	private const string BANG_EFFECT = "EffectSheepBang";

	/// <summary>
	/// Share of its x speed a bag on the ground loses each second.
	/// </summary>
	private const float GROUND_DRAG = 3f;

	/// <summary>
	/// Time.time until which no bag can be ridden; shared by all bags.
	/// </summary>
	private static float lockEndTime = -1f;

	private Transform selfTransform;
	private Rigidbody body;

	public override string GetKeyName()
	{
		return "_other/SheepBag";
	}

	/// <summary>
	/// Keeps every bag from being ridden for the given seconds from now.
	/// </summary>
	public static void LockRidding(float time)
	{
		lockEndTime = Time.time + time;
	}

	public static bool IsLock()
	{
		return Time.time < lockEndTime;
	}

	public override void Initialize(bool firstInit)
	{
		if (firstInit)
		{
			selfTransform = PlayTransform;
			body = rigidbody;
		}

		body.isKinematic = false;
		body.velocity = Vector3.zero;
	}

	/// <summary>
	/// World height of the bottom of the bag's collider; the rider is docked to it.
	/// </summary>
	public float GetColliderBottom()
	{
		return collider.bounds.min.y;
	}

	/// <summary>
	/// Bursts the bag with a bang and hands it back for the kick; the caller sets how it flies.
	/// </summary>
	public PlayObject ConvertToSheepBagBang()
	{
		EffectManager.Instance.InstanceOf(BANG_EFFECT, selfTransform.position);
		return this;
	}

	public void Hide()
	{
		// Only an active bag goes back to the pool, so a second call cannot pool it twice.
		if (!gameObject.active)
		{
			return;
		}
		PlayObjectStorage.GetInstance().DeactivatePlayObject(this);
	}

	public override void Deactivate()
	{
		body.velocity = Vector3.zero;
	}

	private void FixedUpdate()
	{
		// A kicked bag slides to a stop once it is on the ground.
		if (!body.isKinematic && body.velocity.y <= 0f && OnGround())
		{
			Vector3 v = body.velocity;
			v.x -= v.x * Mathf.Min(1f, GROUND_DRAG * Time.fixedDeltaTime);
			body.velocity = v;
		}
	}

	/// <summary>
	/// True when the bottom of the collider is at the ground's top (none without a ground).
	/// </summary>
	private bool OnGround()
	{
		Ground ground = Ground.GetInstance();
		return ground != null && collider.bounds.min.y <= ground.GetHeighGround() + 0.05f;
	}
}
