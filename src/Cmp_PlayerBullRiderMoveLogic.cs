/*
 * Sets the rider's velocity on every physics step. Forward speed tracks the player speed plus 10.
 * Height either falls under scaled gravity or, during a bonus ride, follows a curve between a
 * fixed low height and the start height.
 */
using UnityEngine;

public class Cmp_PlayerBullRiderMoveLogic : ComponentBase {
	#region Delegates

	[SerializeField]
	private AnimationCurve yCurve;

	#endregion

	#region Consts and data structures

	private const float GRAVITY = 0.3f;

	#endregion

	#region Private fields
	private Vector3	vel;
	private PlayerBullRider playerBullRider;
	private float topY;
	#endregion

	#region Unity methods

	public override void Initialize(bool firstInit) {
		playerBullRider = playObject.GetComponent<PlayerBullRider>();

		vel.x = PlayerVelocityInfo.Instance.GetVelocity() + 10;
		vel.y = 0;
		topY = playerBullRider.transform.position.y;
		playObject.rigidbody.velocity = new Vector3(vel.x, vel.y, 0);
	}

	private void FixedUpdate() {
		vel.x = PlayerVelocityInfo.Instance.GetVelocity() + 10;
		if (!PlayerBullRider.bonusBull)
		{
			float g = GRAVITY*PropertiesResolverBull.ValueDistanceScale*.8f;
			// Gravity weakens as the scale grows. At scale 1, g is 0.24 and vel.y drops by 0.06
			// per second. From a scale of 1.125 up, g caps at 0.27 and the drop is 0.03.
			vel.y -= (GRAVITY - Mathf.Min(g, .27f))*Time.fixedDeltaTime;
		}
		else
		{
			vel.x *= 2.5f;

			// The gap between target and current height becomes vel.y directly, so the rider
			// covers a steady gap in about one second.
			vel.y = Mathf.Lerp(2.928f, topY, yCurve.Evaluate(GameInfo.GetInstance().GetRun() / PlayerBullRider.bonusMeters)) - transform.position.y;
			if (GameInfo.GetInstance().GetRun() > PlayerBullRider.bonusMeters)
			{
				vel.y = -10;
			}
		}
		playerBullRider.SetSpeed(vel);
	}
	#endregion
}
