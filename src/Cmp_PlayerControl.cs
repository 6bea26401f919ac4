/*
 * Turns mouse-button or space-bar input into the player's run, jump and levitation each frame.
 * Initialize caches the Player and the shared PlayerVelocityInfo and registers as a listener, so
 * it must run before Update. While input is held, Update calls HeroUp. From the ground, a short
 * press starts a jump. In the air, the upward speed recorded at takeoff is held and then decayed,
 * and once it is low the player levitates.
 */
using UnityEngine;

public class Cmp_PlayerControl : ComponentBase, IPlayer
{
    private const float JUMP_TIME = 0.45f;
    private const float MIN_JUMP_SPEED = 10f;
    private const float LEVITATION_SPEED = -2.5f;
    private const float MAX_JUMP_SPEED = 20f;
    private const float DELTA_JUMP_SPEED = 10f;
    private const float RUN_SPEED = 10f;
    private const float TOUCH_DELAY_JUMP = 0.2f;

    private Player m_player;
    private float jumpTime;
    /// <summary>
    /// Fixed at 0.85, so HeroUp works with a speed threshold of 9.25, a hold window of 0.185 s and
    /// an early hold factor of 0.8925.
    /// </summary>
    private float jumpKoef = 0.85f;
    private float keyPressedTime;
    private PlayerVelocityInfo velInfo;
    private float forcedVelocityY;

    public float JumpTime
    {
        get { return jumpTime; }
        set { jumpTime = value; }
    }

    public float KeyPressedTime
    {
        get
        {
            return keyPressedTime;
        }
        set
        {
            keyPressedTime = value;
        }
    }

    public void Created()
    {
    }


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

    public void DieOf(PlayObject killer)
    {
        
    }

    public void LandGround()
    {
    }

    public void Levitation()
    {
    }

    public void CollisionWith(string tag, bool isJumpDown)
    {
    }

    public void Invulnerable(float time)
    {
    }

    public void PlayerEvent(EPlayerEvent plEvent, object obj)
    {
    }

    public override void Initialize(bool firstInit)
    {
        if (firstInit)
        {
            m_player = playObject.GetComponent<Player>();
            velInfo = PlayerVelocityInfo.Instance;
            m_player.AddListener(this);
        }
    }

    void Update()
    {
        // While paused or while a touch is over the GUI, nothing runs, so jumpTime and
        // keyPressedTime do not advance either.
        if (Time.timeScale == 0 || BoxButtonListener.GetInstance().IsTouchOnGUI)
        {
            return;
        }

        m_player.SetSpeed(velInfo.GetVelocity());
        velInfo.AlgebraicallyIncreaseCoef(0.01f * Time.deltaTime);

        bool isInput = false;

        if (Input.GetMouseButton(0))
        {
            isInput = true;
        }
        else if (Input.GetMouseButtonUp(0))
        {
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
            HeroUp();
            keyPressedTime += Time.deltaTime;
        }
        else if (m_player.IsLevitation)
        {
            m_player.LevitationEnd();
        }
        else
        {
            // Only this reset lets a new press start a jump, because HeroUp requires
            // keyPressedTime under TOUCH_DELAY_JUMP.
            keyPressedTime = 0;
        }

        if (!isInput)
        {
            // Clearing the takeoff speed means a second press in the air goes straight to
            // levitation rather than back to the jump hold.
            forcedVelocityY = 0f;
        }

        jumpTime += Time.deltaTime;
    }

    private void HeroUp()
    {
        if (m_player.IsFly())
        {
            float jumpCoef = jumpKoef;
            if (forcedVelocityY > 5f + 5f * jumpCoef)
            {
                if (jumpTime > TOUCH_DELAY_JUMP * (0.5f + 0.5f * jumpCoef))
                {
                    // The factor is 1 - 2.875 * deltaTime, which at deltaTime 0.02 keeps 94.25%
                    // per frame until the speed drops under 9.25.
                    forcedVelocityY *= (1.0f - (0.1f - 0.05f * jumpCoef) * Time.deltaTime * 50);
                    m_player.SetUpSpeed(forcedVelocityY);
                }
                else
                {
                    m_player.SetUpSpeed(forcedVelocityY * (0.85f + 0.05f * jumpCoef));
                }
            }
            else
            {
                m_player.Levitation(LEVITATION_SPEED + PropertiesResolverLevitation.ValuePowerTotal);
            }
        }
        else
        {
            if (keyPressedTime < TOUCH_DELAY_JUMP)
            {
                GameInfo.GetInstance().JumpCount++;
                m_player.Jump(MAX_JUMP_SPEED + PropertiesResolverJump.ValuePowerTotal);
                jumpTime = 0;
                // Keeps keyPressedTime above TOUCH_DELAY_JUMP, so holding the input after landing
                // starts no new jump until it is released.
                keyPressedTime = 100500;
                // Read after Jump, so the stored value is the takeoff speed that the airborne
                // branch sustains.
                forcedVelocityY = m_player.rigidbody.velocity.y;
            }
        }
    }
}
