using UnityEngine;

/// <summary>
/// The bull the BullTimer lets loose: it comes in from behind the screen's left edge and charges
/// faster than the player runs. The player it reaches rides it (it hides then); one that misses
/// runs out past the right edge and goes back to the pool.
/// </summary>
public class Bull : PlayObject
{
	/// <summary>
	/// How far past the right screen edge the bull runs before it is pooled.
	/// </summary>
	private const float RIGHT_MARGIN = 5f;

	/// <summary>
	/// The bull's speed as a multiple of the player's run speed.
	/// </summary>
	[SerializeField]
	private float speedFactor = 1.5f;

	private Transform selfTransform;
	private Rigidbody body;
	private Camera mainCamera;

	public override string GetKeyName()
	{
		return "_other/Bull";
	}

	public override void Initialize(bool firstInit)
	{
		if (firstInit)
		{
			selfTransform = PlayTransform;
			body = rigidbody;
		}

		mainCamera = Camera.mainCamera;
		body.isKinematic = false;
		body.velocity = Vector3.zero;
	}

	public void Hide()
	{
		// Only an active bull goes back to the pool, so a second call cannot pool it twice.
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

	private void Update()
	{
		Vector3 v = body.velocity;
		v.x = PlayerVelocityInfo.Instance.GetVelocity() * speedFactor;
		body.velocity = v;

		if (mainCamera != null)
		{
			float right = mainCamera.ScreenToWorldPoint(new Vector3(Screen.width, 0f, 0f)).x;
			if (selfTransform.position.x > right + RIGHT_MARGIN)
			{
				Hide();
			}
		}
	}
}
