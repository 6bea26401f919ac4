/*
 * Drives the player's body model and cloak sprites from player callbacks. The body can show an
 * emotion-dependent run, jump variants, combo jumps, levitation with a rocking tilt, and damage
 * runs. The animation names are built into static arrays on the first Initialize and read through
 * indexer classes, which return null out of range. Animation-end callbacks chain the states: jump
 * ends into jumpIdle, levitation into levitationIdle, and a damage run back into run or jumpIdle.
 * Bounces counted in comboCount choose between ordinary jumps and combo jumps. Update scales the
 * animation speed with the player's velocity unless a state has locked it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Cmp_PlayerVisual : Cmp_VisualBase, IAnimEventListener, IPlayer, PlayerEmotionManager.IListener
{
    public class RunName
    {
        public string this[int index]
        {
            // Returns null for indexes outside 0 to runAnimsCount - 1, e.g. index 5 when the count
            // is 5.
            get { return index >= 0 && index < runAnimsCount ? RUNS_NAMES[index] : null; }
        }
    }

    public class JumpName
    {
        public string this[int index]
        {
            get { return index >= 0 && index < jumpAnimsCount ? JUMPS_NAMES[index] : null; }
        }
    }

    public class ComboJumpName
    {
        public string this[int index]
        {
            get { return index >= 0 && index < comboJumpAnimsCount ? COMBO_JUMPS_NAMES[index] : null; }
        }
    }

    private const string EX_CLOAK_NAME = "exCloak";
    private const string MODEL_BODY_NAME = "body";
    private const string EX_CLOAK_LEVITATION_NAME = "exCloakLevitation";

    public const string EX_AMIN_CLOAK = "anim_cloak_single";
    public const string EX_ANIM_CLOAK_FLY = "anim_cloak_fly";
    public const string EX_ANIM_CLOAK_FLY_SUPPORT = "anim_cloak_fly_support";
    public const string ANIM_RUN = "run";
    public const string ANIM_JUMP = "jump";
    public const string ANIM_JUMPIDLE = "jumpIdle";
    public const string ANIM_LEVITATION = "levitation";
    public const string ANIM_LEVITATION_NO_CLOAK = "levitationNoCloak";
    public const string ANIM_LEVITATION_IDLE = "levitationIdle";
    public const string ANIM_DAMAGE_RUN = "damageRun";
    
    private const float SPEED_TO_ANIM_COEF = 0.5f;

    private const float ANIM_SPEED_UPDATE_INTERVAL = 5.0f;

    private const int COMBOS_FOR_SWITCH = 3;

    [SerializeField]
    private Cmp_PlayerVHead cmp_PlayerHead;
    [SerializeField]
    private ModelSheme cmp_HeadRotator;

    private exSpriteAnimation m_exCloak;
    private ModelSheme m_modelBody;

    private Player m_player;
    private CapsuleCollider m_collider;
    private Transform m_selfTransform;

    private exSpriteAnimation m_exCloakLevitation;

    /// <summary>
    /// Static initializers run before any instance exists, so the first target tilt is 10 degrees.
    /// Levitation flips the shared sign later.
    /// </summary>
    private Quaternion newRotation = Quaternion2DHelper.RotationWithDegrees(MAX_LEVITATON_ROTATION);
    private float vSpeed = 8.5f;
    bool lockAnimationSpeed;

    private static float MAX_LEVITATON_ROTATION = 10f;

    /// <summary>
    /// Set on each Initialize and cleared in Deactivate, so OnChangeEmotion only restarts the run
    /// while an instance is active.
    /// </summary>
    private static Cmp_PlayerVisual thisRef = null;

    [SerializeField]
    private static int runAnimsCount = 5;
    private static int runCurrentIndex = 0;
    public static int RUN_ANIMS_COUNT
    {
        get { return runAnimsCount; }
    }
    public static readonly RunName RUN_NAME = new RunName();
    private static string[] RUNS_NAMES;

    [SerializeField]
    private static int jumpAnimsCount = 3;
    private static int jumpCurrentIndex = 0;
    public static int JUMP_ANIMS_COUNT
    {
        get { return jumpAnimsCount; }
    }
    public static readonly JumpName JUMP_NAME = new JumpName();
    private static string[] JUMPS_NAMES;
    
    [SerializeField]
    private static int comboJumpAnimsCount = 2;
    private static int comboCurrentIndex = 0;
    public static int COMBO_JUMP_ANIMS_COUNT
    {
        get { return comboJumpAnimsCount; }
    }
    public static readonly ComboJumpName COMBO_JUMP_NAME = new ComboJumpName();
    private static string[] COMBO_JUMPS_NAMES;
    
    private static bool canReverseHead = true;

    private int comboCount;
	private float firstDust;
	
    public override void Initialize(bool firstInit)
    {
        // Runs on every initialization. Only the first one caches components, re-parents the head
        // and cloak under the body, and builds the name arrays, e.g. run1 to run5 and jump1 to
        // jump3.
        thisRef = this;
        base.Initialize(firstInit);
        if (firstInit)
        {
            m_player = playObject as Player;
            m_player.AddListener(this);

            m_selfTransform = base.transform;
            m_collider = (CapsuleCollider)m_player.collider;
            m_modelBody = base.transform.FindChild(MODEL_BODY_NAME).GetComponent<ModelSheme>();
            m_exCloak = base.transform.FindChild(EX_CLOAK_NAME).GetComponent<exSpriteAnimation>();

            cmp_HeadRotator.AddObjectToParent(cmp_PlayerHead.transform);
            m_modelBody.AddObjectToParent(cmp_HeadRotator.transform);
            m_modelBody.AddObjectToParent(m_exCloak.transform, 1);

            m_exCloakLevitation = base.transform.FindChild(EX_CLOAK_LEVITATION_NAME).GetComponent<exSpriteAnimation>();
            m_modelBody.AddCycleEvent(ANIM_LEVITATION, this);
            m_modelBody.AddCycleEvent(ANIM_JUMP, this);
            m_modelBody.AddCycleEvent(ANIM_DAMAGE_RUN, this);

            RUNS_NAMES = new string[runAnimsCount];
            for (int i = 0; i < runAnimsCount; i++)
            {
                RUNS_NAMES[i] = ANIM_RUN + (i + 1);
            }

            JUMPS_NAMES = new string[jumpAnimsCount];
            for (int i = 0; i < jumpAnimsCount; i++)
            {
                JUMPS_NAMES[i] = ANIM_JUMP + (i + 1);
            }

            COMBO_JUMPS_NAMES = new string[comboJumpAnimsCount];
            for (int i = 0; i < comboJumpAnimsCount; i++)
            {
                COMBO_JUMPS_NAMES[i] = "comboJump" + (i + 1);
            }
        }

        SetAnimationRun();
        
		// LandGround waits until 0.3 s after this time before spawning dust.
		firstDust = Time.time;
        PlayerEmotionManager.AddListener(this);
        // Integer Random.Range excludes its maximum, so the start index is 0, 1 or 2 with three
        // jump animations.
        jumpCurrentIndex = Random.Range(0, jumpAnimsCount);
        
        comboCurrentIndex = 0;
        
        comboCount = 0;
    }

    public override void Deactivate()
    {
        base.Deactivate();
        thisRef = null;
    }
    
    public void OnChangeEmotion(PlayerEmotions emotion, PlayerEmotions prev)
    {
        // Maps each emotion to a run variant, e.g. ANGRY to index 4, which is run5. Any other
        // emotion keeps the current index.
        switch(emotion)
        {
            case PlayerEmotions.HAPPY:
                runCurrentIndex = 0;
                canReverseHead = true;
                break;
            case PlayerEmotions.SUSPICIOUS:
                runCurrentIndex = 1;
                // The head turns around once on SUSPICIOUS, and HAPPY re-arms it.
                if(canReverseHead)
                {
                    Cmp_PlayerHeadModel.ReverseHead(1f,0);
                    canReverseHead = false;
                }
                break;
            case PlayerEmotions.SCARY:
                runCurrentIndex = 2;
                break;
            case PlayerEmotions.HYSTERIC:
                runCurrentIndex = 3;
                break;
            case PlayerEmotions.ANGRY:
                runCurrentIndex = 4;
                break;
            default: break;
        }
		
        // Only on the ground is Run called, so the new run variant starts at once. In the air it
        // waits for the next Run.
        if(thisRef != null && !thisRef.m_player.IsFly())
        {
            thisRef.Run();
        }
    }

    private IEnumerator ReturnHead(float delay)
    {
        yield return new WaitForSeconds(delay);
        if( enabled &&
            gameObject != null &&
            gameObject.active)
        {
        }
    }

    public void Created()
    {
        if (m_player.IsFly())
        {
            JumpDown();
        }
        else
        {
			Run();
        }
    }

    public void Run()
    {
        StopLevitationAnimation();
        // The run variant is not restarted if it is already playing. A damage run is not cut short
        // either, since its end calls Run on the player.
        if (!m_modelBody.IsPlaying(RUNS_NAMES[runCurrentIndex])
            && !m_modelBody.IsPlaying(ANIM_DAMAGE_RUN)
            )
        {
            SetAnimationRun();
        }
        // Unlocking lets Update scale the run speed with velocity again.
        lockAnimationSpeed = false;
    }

    private void SetAnimationRun()
    {
        m_modelBody.Play(RUNS_NAMES[runCurrentIndex]);
        m_exCloak.Play(EX_AMIN_CLOAK);
    }

    private void ExtraJump(bool changeIndex = true)
    {
        // Up to COMBOS_FOR_SWITCH (3) bounces, ordinary jump variants are used; from 4 bounces on,
        // the two combo jumps alternate.
        if (comboCount <= COMBOS_FOR_SWITCH)
        {
            comboCurrentIndex = 0;
            if (changeIndex)
            {
                // Wraps around, e.g. with 3 jumps, index 2 advances to 0.
                jumpCurrentIndex = (jumpCurrentIndex = jumpCurrentIndex + 1) >= jumpAnimsCount ? 0 : jumpCurrentIndex;
            }
            if(!m_modelBody.IsPlaying(JUMPS_NAMES[jumpCurrentIndex]))
            {
                m_modelBody.Play(JUMPS_NAMES[jumpCurrentIndex]);
                
            }
        }
        else
        {
            Debug.Log("ComboJump choose #"+comboCurrentIndex);
            if (changeIndex)
            {
                comboCurrentIndex = (comboCurrentIndex = comboCurrentIndex + 1) >= comboJumpAnimsCount ? 0 : comboCurrentIndex;
            }
            m_modelBody.Play(COMBO_JUMPS_NAMES[comboCurrentIndex]);
        }
    }

    public void Jump()
    {
        lockAnimationSpeed = true;
        StopLevitationAnimation();
        // After a bounce, a new jump uses a jump variant or combo jump instead of the base jump
        // animation.
        if (comboCount > 0)
        {
            ExtraJump();
            return;
        }

        comboCurrentIndex = 0;
        
        if(!m_modelBody.IsPlaying(ANIM_JUMP))
        {
            m_modelBody.Play(ANIM_JUMP);
        }
    }

    public void Invulnerable(float time)
    {
    }

    void Update()
    {
        // With the lock off, the speed is 1 + 0.3 * VelocityCoef, e.g. 1.3 at coefficient 1.
        m_modelBody.SetCurAnimSpeed(lockAnimationSpeed ? 1.0f : 1.0f + (SPEED_TO_ANIM_COEF - 0.2f) * PlayerVelocityInfo.Instance.VelocityCoef);
    }
    
    public void Die()
    {
        lockAnimationSpeed = true;
    }

    public void DieOf(PlayObject killer)
    {
        lockAnimationSpeed = true;
    }

    public void LandGround()
    {
		if(firstDust + 0.3f < Time.time)
		{
			Vector3 p = m_selfTransform.position + m_collider.center;
			// With collider height 2, the dust point sits 0.4 below the collider center and 0.4
			// ahead of it.
			p.y = p.y - 0.4f * m_collider.height + 0.4f;
			p.x = p.x + 0.4f;
            EffectManager.Instance.SpawDustSplash(p, 0.013f);
		}
        // Landing ends the bounce chain.
        comboCount = 0;
        comboCurrentIndex = 0;
    }

    public void Levitation()
    {
        if (!m_player.IsFly())
        {
            return;
        }
        lockAnimationSpeed = true;

        m_exCloak.gameObject.active = false;
        m_exCloakLevitation.gameObject.active = true;

        // The levitation animation starts only when neither levitation animation is playing, so
        // repeated calls do not restart it.
        switch(m_modelBody.GetCurAnimStateName())
        {
            case ANIM_LEVITATION:
            case ANIM_LEVITATION_IDLE:
                break;
            default:
                m_modelBody.Play(ANIM_LEVITATION);
                m_exCloakLevitation.Play(EX_ANIM_CLOAK_FLY_SUPPORT);
                break;
        }

        Quaternion currentRotation = selfTransform.rotation;
        // When the tilt reaches its target, the target flips between +10 and -10 degrees, so the
        // body rocks back and forth. It turns at most 36 degrees per second of smoothDeltaTime
        // each call.
        if (base.transform.rotation == newRotation)
        {
            MAX_LEVITATON_ROTATION = MAX_LEVITATON_ROTATION * (-1f);
            newRotation = Quaternion2DHelper.RotationWithDegrees(MAX_LEVITATON_ROTATION);
        }

        selfTransform.rotation = Quaternion.RotateTowards(currentRotation, newRotation, 36.0f * Time.smoothDeltaTime);
    }

    public void JumpDown()
    {
        StopLevitationAnimation();
        lockAnimationSpeed = true;

        if (comboCount > COMBOS_FOR_SWITCH)
        {
            // The combo index advances only when coming from levitation; otherwise the current
            // combo jump plays again.
            ExtraJump(m_player.IsLevitation);
        }
        else if (!m_modelBody.IsPlaying(ANIM_JUMPIDLE) && !m_player.IsLevitation && m_player.IsFly())
        {
            if(m_modelBody.IsPlaying() && m_modelBody.GetCurAnimStateName() == ANIM_LEVITATION)
            {
                // Coming out of levitation, the cloak is tilted 45 degrees before jumpIdle plays.
                m_exCloak.transform.rotation = Quaternion2DHelper.RotationWithDegrees(45f);
            }
            m_modelBody.Play(ANIM_JUMPIDLE);
        }
        if(!m_exCloak.IsPlaying(EX_AMIN_CLOAK))
        {
            m_exCloak.Play(EX_AMIN_CLOAK);
        }
    }

    public void CollisionWith(string tag, bool isJumpDown)
    {
        lockAnimationSpeed = true;

        if (isJumpDown)
        {
            // Each bounce is counted, but only the first one, from 0, plays a jump variant at
            // once. After 4 bounces, the next Jump or JumpDown picks combo jumps.
            if (this.comboCount++ < 1)
            {
				ExtraJump(true);
            }
        }
    }

    public void PlayerEvent(EPlayerEvent plEvent, object obj)
    {
        switch(plEvent)
        {
            case EPlayerEvent.DamageRun:
            case EPlayerEvent.DamageJump:
                cmp_PlayerHead.Damage();
                // The current animation is stopped first, so the damage run starts even if another
                // animation is mid-cycle.
                m_modelBody.CurAnimStop();
                m_modelBody.Play(ANIM_DAMAGE_RUN);
                break;
            case EPlayerEvent.Fly:
                JumpDown();
                break;
            case EPlayerEvent.LevitationNoCloak:
                if(!m_modelBody.IsPlaying(ANIM_LEVITATION_NO_CLOAK)
                   && !m_modelBody.IsPlaying(ANIM_DAMAGE_RUN))
                {
                    m_modelBody.Play(ANIM_LEVITATION_NO_CLOAK);
                    // This animation plays at fixed speed 1 and stays locked until Run unlocks it.
                    m_modelBody.SetCurAnimSpeed(1f);
                    lockAnimationSpeed = true;
                    cmp_PlayerHead.LevitationNoCloak();
                }
                break;
            case EPlayerEvent.LevitationEnd:
                JumpDown();
                break;
        }
    }

    private void StopLevitationAnimation()
    {
        m_exCloakLevitation.gameObject.active = false;
        // The regular cloak is shown only while the object is active. Resetting the rotation
        // undoes the levitation tilt.
        if (gameObject.active)
        {
            m_exCloak.gameObject.active = true;
        }

        selfTransform.rotation = Quaternion.identity;
    }

    public void AnimEvent(string eventName, ModelSheme mdScheme)
    {
    }

    public void AnimCycleEvent(string animName, ModelSheme mdScheme)
    {
        switch (animName)
        {
            case ANIM_LEVITATION:
                m_exCloakLevitation.Play(EX_ANIM_CLOAK_FLY);
                m_modelBody.Play(Cmp_PlayerVisual.ANIM_LEVITATION_IDLE);
                break;
            case ANIM_JUMP:
                JumpDown();
                break;
            case ANIM_DAMAGE_RUN:
                // When the damage run ends, the player falls if airborne and otherwise runs.
                if (m_player.IsFly())
                {
                    JumpDown();
                }
                else
                {
                    m_player.Run();
                }
                break;
        }
    }
}
