using UnityEngine;

/// <summary>
/// A dead sheep flung by a hit: it flies as set, tumbling, and comes to rest on the ground.
/// </summary>
public class SheepCorpse : PlayObject
{
	/// <summary>
	/// Turn speed in degrees per second for each unit of speed it was flung at.
	/// </summary>
	private const float SPIN_PER_SPEED = 20f;

	/// <summary>
	/// Share of its x speed a corpse on the ground loses each second.
	/// </summary>
	private const float GROUND_DRAG = 3f;

	private Transform selfTransform;
	private Rigidbody body;

	/// <summary>
	/// The layer the prefab has; a hit may move the corpse to another one, so reuse gives it back.
	/// </summary>
	private int layerStart;

	public override string GetKeyName()
	{
		return "_other/SheepCorpse";
	}

	public override void Initialize(bool firstInit)
	{
		if (firstInit)
		{
			selfTransform = PlayTransform;
			body = rigidbody;
			layerStart = gameObject.layer;
		}

		SetLayer(layerStart);
		selfTransform.rotation = Quaternion.identity;
		body.isKinematic = false;
		body.velocity = Vector3.zero;
		body.angularVelocity = Vector3.zero;
	}

	/// <summary>
	/// Flings the corpse: it spins backward the faster the throw.
	/// </summary>
	public void SetVelocity(Vector2 velocity)
	{
		body.velocity = new Vector3(velocity.x, velocity.y, 0f);
		body.angularVelocity = new Vector3(0f, 0f, -velocity.magnitude * SPIN_PER_SPEED * Mathf.Deg2Rad);
		body.WakeUp();
	}

	public override void Deactivate()
	{
		body.velocity = Vector3.zero;
		body.angularVelocity = Vector3.zero;
	}

	private void FixedUpdate()
	{
		// On the ground the corpse slides to a stop and stops tumbling.
		if (OnGround() && body.velocity.y <= 0f)
		{
			Vector3 v = body.velocity;
			v.x -= v.x * Mathf.Min(1f, GROUND_DRAG * Time.fixedDeltaTime);
			body.velocity = v;
			body.angularVelocity = Vector3.zero;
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
