using UnityEngine;

/// <summary>
/// Input of the sheep rider: keeps it running at the current run speed and jumps on a fresh press,
/// a held press keeping the climb going for a while. A sheep cannot glide. The jump timers are
/// handed over to and from the hero's Cmp_PlayerControl when the rider mounts or loses the sheep,
/// so a jump in progress goes on.
/// </summary>
public class Cmp_PlayerSheepRiderControl : ComponentBase, IPlayerSheepRider
{
	private const float JUMP_TIME = 0.45f;
	private const float MAX_JUMP_SPEED = 20f;
	private const float TOUCH_DELAY_JUMP = 0.2f;

	private PlayerSheepRider m_rider;
	private PlayerVelocityInfo velInfo;

	private float jumpTime;
	private float jumpKoef = 0.85f;
	private float keyPressedTime;
	private float forcedVelocityY;

	public float JumpTime
	{
		get { return jumpTime; }
		set { jumpTime = value; }
	}

	public float KeyPressedTime
	{
		get { return keyPressedTime; }
		set { keyPressedTime = value; }
	}

	public override void Initialize(bool firstInit)
	{
		if (firstInit)
		{
			m_rider = playObject.GetComponent<PlayerSheepRider>();
			velInfo = PlayerVelocityInfo.Instance;
			m_rider.AddListener(this);
		}

		forcedVelocityY = 0f;
	}

	#region IPlayerSheepRider

	public void Run()
	{
	}

	public void Jump()
	{
		jumpTime = 100500;
	}

	public void Die()
	{
	}

	public void CollisionWith(string tag, bool isJumpDown)
	{
	}

	public void LandGround()
	{
	}

	public void ChangeToPlayer()
	{
	}

	#endregion

	private void Update()
	{
		// Nothing runs while paused or while a touch is on the GUI.
		if (Time.timeScale == 0 || BoxButtonListener.GetInstance().IsTouchOnGUI)
		{
			return;
		}

		m_rider.SetSpeed(velInfo.GetVelocity());
		// The run speed keeps growing on the sheep as it does on foot.
		velInfo.AlgebraicallyIncreaseCoef(0.01f * Time.deltaTime);

		bool isInput = false;

		if (Input.GetMouseButton(0))
		{
			isInput = true;
		}
		else if (Input.GetMouseButtonUp(0))
		{
			// A release ends the boosted climb, so the next hold cannot go on with it.
			jumpTime = JUMP_TIME + PropertiesResolverJump.ValueTimeMaxJump;
		}

		if (Input.GetKey(KeyCode.Space))
		{
			isInput = true;
		}
		else if (Input.GetKeyUp(KeyCode.Space))
		{
			jumpTime = JUMP_TIME + PropertiesResolverJump.ValueTimeMaxJump;
		}

		if (isInput)
		{
			RiderUp();
			keyPressedTime += Time.deltaTime;
		}
		else
		{
			keyPressedTime = 0;
			forcedVelocityY = 0f;
		}

		jumpTime += Time.deltaTime;
	}

	/// <summary>
	/// In the air, holds the climb while its upward speed stays above 5 + 5 * jumpKoef (9.25),
	/// slowing it after the first moment as the hero's control does; on the ground, jumps only on
	/// a fresh press.
	/// </summary>
	private void RiderUp()
	{
		if (m_rider.IsFly())
		{
			if (forcedVelocityY > 5f + 5f * jumpKoef)
			{
				if (jumpTime > TOUCH_DELAY_JUMP * (0.5f + 0.5f * jumpKoef))
				{
					forcedVelocityY *= (1.0f - (0.1f - 0.05f * jumpKoef) * Time.deltaTime * 50);
					m_rider.SetUpSpeed(forcedVelocityY);
				}
				else
				{
					m_rider.SetUpSpeed(forcedVelocityY * (0.85f + 0.05f * jumpKoef));
				}
			}
		}
		else
		{
			if (keyPressedTime < TOUCH_DELAY_JUMP)
			{
				GameInfo.GetInstance().JumpCount++;
				m_rider.Jump(MAX_JUMP_SPEED + PropertiesResolverJump.ValuePowerTotal);
				jumpTime = 0;
				keyPressedTime = 100500;
				forcedVelocityY = m_rider.GetVelocity().y;
			}
		}
	}
}
