using UnityEngine;

/// <summary>
/// Makes a sheep run: its speed eases from fakeSpeed toward the run speed, a quarter of the gap per
/// second. Cmp_FakeRun hands over its own final speed through fakeSpeed.
/// </summary>
public class Cmp_SheepMoveLogic : ComponentBase
{
	private const float RUN_SPEED = 5f;

	[SerializeField]
	private float runSpeed = RUN_SPEED;

	private Rigidbody body;

	public float fakeSpeed;

	public override void Initialize(bool firstInit)
	{
		if (firstInit)
		{
			body = playObject.rigidbody;
		}

		fakeSpeed = runSpeed;
	}

	private void LateUpdate()
	{
		if (body == null || body.isKinematic)
		{
			return;
		}

		fakeSpeed = fakeSpeed + ((runSpeed - fakeSpeed) * Time.deltaTime) * 0.25f;

		Vector3 v = body.velocity;
		v.x = fakeSpeed;
		body.velocity = v;
	}
}
