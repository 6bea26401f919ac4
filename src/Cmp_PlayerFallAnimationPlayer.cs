/*
 * Makes a falling player's rigidbody follow a reference animation. Each LateUpdate runs the
 * current state delegate, and each state calls MoveBody. MoveBody copies the animated child's
 * scaled local position and its rotation onto the rigidbody, and can replace x with a speed-based
 * advance. Initialize must run first: it registers the model-scheme events, sizes the motion by
 * player speed and resets the timers, flags and state. Animation events then move the state on:
 * phase-one end starts phase two, the ground hit turns on drag, and phase-two end stops the loop
 * and either offers revival or ends the fall.
 */
using UnityEngine;

public class Cmp_PlayerFallAnimationPlayer : ComponentBase, IAnimEventListener
{
    private delegate void AnimState();

    #region Const And Static
    
    public static Cmp_PlayerFallAnimationPlayer Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// The setter writes both static fields, so setting it also resets the live coefficient
    /// m_coefVelocity that MoveBody reads. Because both are static, every instance shares them.
    /// </summary>
    public static float VelocityCoef
    {
        get
        {
            return velocityCoef;
        }
        set
        {
            m_coefVelocity = velocityCoef = value;
        }
    }

    /// <summary>
    /// These are the bounds for m_scale. The scale curves pick a point between them, for example a
    /// curve value of 0.5 gives x = 2.1 + 0.5 * 1.6 = 2.9.
    /// </summary>
    readonly static Vector2 MIN_SCALE = new Vector2(2.1f, 1.2f);
    readonly static Vector2 MAX_SCALE = new Vector2(3.7f, 1.7f);

    
    private const string ANIM_PHASE_1 = "fallStart";
    private const string ANIM_NAME    = "boomFall";
    private const string ANIM_UPS     = "ups";
    private const string MODEL_SHEME_NAME = "boom";

    private const string EVENT_HIT_GROUND = "hitGround";
    private const string EVENT_FALL_PHASE_ONE_END = "phaseOneEnd";
    private const string EVENT_FALL_PHASE_TWO_END = "phaseTwoEnd";
    /// <summary>
    /// Subtracted along with the ground height when Initialize computes m_initialHeight.
    /// </summary>
    private const float HALF_HEIGHT_PERSEY = 1.45f;

    /// <summary>
    /// It can be initialised from a constant declared below it because const values are resolved at
    /// compile time.
    /// </summary>
    private static float velocityCoef = DEFAULT_COEF_VELOCITY;
    public const float DEFAULT_COEF_VELOCITY = 1.5f;

    //singletone
    static Cmp_PlayerFallAnimationPlayer instance = null;

    #endregion

    #region SeriazableField

    [SerializeField]
    private AnimationCurve m_curveStabilization;

    [SerializeField]
    private AnimationCurve m_curveVelocity;

    [SerializeField]
    private AnimationCurve m_curveDrag;

    [SerializeField]
    private AnimationCurve m_curveScaleX;

    [SerializeField]
    private AnimationCurve m_curveScaleY;

    #endregion

    #region Fields

    /// <summary>
    /// Initialize sets these flags. m_useStabilization and m_useVelocity switch themselves off when
    /// their curves finish, and m_useDrag is switched on only by the hitGround event.
    /// </summary>
    bool m_usePlayerVelocity;
    bool m_useDrag;
    bool m_useStabilization;
    bool m_useVelocity;

    PlayerFall m_playerFall;
    Rigidbody m_playerRigidbody;
    Animation m_animation;
    Transform m_animationTrans;
    ModelSheme m_modelScheme;

    Vector3 m_playerInitialPos;
    Vector3 m_animationInitialPos;
    Vector3 m_displacment;

    AnimState m_currentAnimState;

    float m_initialHeight;
    Vector2 m_scale;

    static float m_coefVelocity;
    float m_coefDrag;

    float m_timePhase1;
    float m_timePhase2;
    float m_timeDrag;

    #endregion

    #region MonoBehaviour

    public override void Initialize(bool firstInit)
    {
        // Component lookups and event registration happen only on first init. A later
        // Initialize(false) reuses these references, so it would fail on a null m_modelScheme if
        // first init never ran.
        if (firstInit)
        {
            m_playerFall = playObject.GetComponent<PlayerFall>();
            m_playerRigidbody = playObject.rigidbody;

            m_animationTrans = playObject.transform.FindChild(ANIM_NAME);

            m_animation = m_animationTrans.GetComponent<Animation>();
            m_modelScheme = playObject.transform.FindChild(MODEL_SHEME_NAME).GetComponentInChildren<ModelSheme>();

            m_modelScheme.AddEvent(EVENT_FALL_PHASE_ONE_END, ANIM_PHASE_1, this);
            m_modelScheme.AddEvent(EVENT_HIT_GROUND,         ANIM_PHASE_1, this);
            m_modelScheme.AddEvent(EVENT_FALL_PHASE_TWO_END, ANIM_PHASE_1, this);
            m_modelScheme.AddCycleEvent(ANIM_UPS, this);
        }

        instance = this;

        // Aligns the model scheme's event timing with the Unity animation state for fallStart
        // before it is played below.
        m_modelScheme.SyncWithUnityAnimationState(m_animation[ANIM_PHASE_1]);

        float speed = PlayerVelocityInfo.Instance.VelocityCoef;
        m_scale.x = MIN_SCALE.x + m_curveScaleX.Evaluate(speed) * (MAX_SCALE.x - MIN_SCALE.x);
        m_scale.y = MIN_SCALE.y + m_curveScaleY.Evaluate(speed) * (MAX_SCALE.y - MIN_SCALE.y);

        m_playerInitialPos = m_playerRigidbody.position;
        // This is the height the stabilization curve scales in AnimPhase1.
        m_initialHeight = m_playerFall.GetHeightUnderGround() - HALF_HEIGHT_PERSEY - Ground.GetInstance().GetHeighGround();

        m_timePhase1 = 0f;
        m_timePhase2 = 0f;
        m_timeDrag   = 0f;

        m_displacment = Vector3.zero;

        // Resets both static coefficients to 1.5, so every fall starts at the default forward
        // speed factor.
        VelocityCoef = DEFAULT_COEF_VELOCITY;

        m_coefDrag = 2f;

        m_usePlayerVelocity = true;
        m_useDrag = false;
        m_useStabilization = true;
        m_useVelocity = true;

        // StartAnimationPhase1 does not run here; the next LateUpdate runs it.
        m_currentAnimState = StartAnimationPhase1;

        m_modelScheme.Play(ANIM_PHASE_1);
    }

    /// <summary>
    /// LateUpdate runs after Unity has evaluated animations this frame, so the child transform
    /// already holds this frame's pose. A null state stops all movement.
    /// </summary>
    void LateUpdate()
    {
        if (m_currentAnimState != null)
            m_currentAnimState();
    }

    #endregion

    #region Anim State Loop

    /// <summary>
    /// Records the child's local position as the reference point that MoveBody subtracts. It then
    /// runs the first phase-one step at once, so no frame goes by without a move.
    /// </summary>
    void StartAnimationPhase1()
    {
        m_animation.Play(ANIM_PHASE_1);

        m_playerFall.MoveStart();

        m_animationInitialPos = m_animationTrans.localPosition;

        m_currentAnimState = AnimPhase1;

        m_currentAnimState();
    }
    
    /// <summary>
    /// The displacement stays at its last curve value once stabilization stops, and MoveBody keeps
    /// subtracting it for the rest of the fall.
    /// </summary>
    void AnimPhase1()
    {
        MoveBody();

        if (m_useStabilization)
        {
            float coef = m_curveStabilization.Evaluate(m_timePhase1);
            m_timePhase1 += Time.deltaTime;

            m_displacment.y = coef * m_initialHeight;
            // Stabilization stops once its own timer reaches the time of the phaseOneEnd event in
            // fallStart.
            if (m_timePhase1 >= m_modelScheme.GetEventTime(EVENT_FALL_PHASE_ONE_END, ANIM_PHASE_1))
                m_useStabilization = false;
        }
    }

    /// <summary>
    /// AnimEvent installs this state on phaseOneEnd, so it runs on the following LateUpdate.
    /// </summary>
    void StartAnimationPhase2()
    {
        m_playerFall.MoveEnd();

        m_currentAnimState = AnimPhase2;

        m_currentAnimState();
    }

    void AnimPhase2()
    {
        MoveBody();

        if (m_useVelocity)
        {
            float coef = m_curveVelocity.Evaluate(m_timePhase2);
            m_timePhase2 += Time.deltaTime;

            // Ramps the live coefficient as curve value times the static VelocityCoef.
            m_coefVelocity = coef * velocityCoef;

            // Exact equality: the ramp stops only if the curve returns exactly 1. Otherwise it
            // keeps being evaluated every frame.
            if (coef == 1f)
                m_useVelocity = false;
        }
    }

    /// <summary>
    /// Example: with m_scale (2.9, 1.45), an initial child position of zero and a current child
    /// position of (1, 2), the offset is (2.9, 2.9) added to the start position. The scaled current
    /// position is offset by the unscaled initial one.
    /// </summary>
    void MoveBody()
    {
        Vector3 newPos = m_animationTrans.localPosition;
        newPos.x *= m_scale.x;
        newPos.y *= m_scale.y;

        Vector3 position = m_playerInitialPos + newPos - m_animationInitialPos;

        if (m_usePlayerVelocity)
        {
            // x is replaced by an advance from the rigidbody's current x. For example, coefficient
            // 1.5, velocity 10 and deltaTime 0.02 move it by 0.3 this frame.
            position.x = m_playerRigidbody.position.x + m_coefVelocity * PlayerVelocityInfo.Instance.GetVelocity() * Time.deltaTime;
            if (m_useDrag)
            {
                // Drag replaces the coefficient with curve value times VelocityCoef. Once that
                // reaches zero or below, it is clamped to 0 and drag stops, so x no longer
                // advances.
                m_coefVelocity = m_curveDrag.Evaluate(m_timeDrag) * velocityCoef;
                m_timeDrag += Time.deltaTime;
                if (m_coefVelocity <= 0f)
                {
                    m_coefVelocity = 0f;
                    m_useDrag = false;
                }
            }
        }

        // Subtracting m_displacment applies the stabilization offset from AnimPhase1 on the y
        // axis.
        m_playerRigidbody.MovePosition(position - m_displacment);
        m_playerRigidbody.MoveRotation(m_animationTrans.localRotation);
    }

    #endregion

    #region Animation Events

    /// <summary>
    /// No cycle event has any effect; the single case is empty.
    /// </summary>
    public void AnimCycleEvent(string animName, ModelSheme mdScheme)
    {
        switch (animName)
        { 
            case EVENT_FALL_PHASE_ONE_END:
            break;
        }
    }

    /// <summary>
    /// Plays the ups animation, which Initialize registered as a cycle event for this listener.
    /// </summary>
    public void PlayHitArrow()
    {
        m_modelScheme.Play(ANIM_UPS);
    }

    public void AnimEvent(string evName, ModelSheme msScheme)
    {
        switch (evName)
        {
            case EVENT_FALL_PHASE_ONE_END:
                Vector3 point = playObject.transform.position;
                point.y = Ground.GetInstance().GetHeighGround() + 0.5f;

                EffectManager.Instance.SpawDustSplash(point, 0.011f);

                // Only the state is swapped here; StartAnimationPhase2 runs on the next
                // LateUpdate.
                m_currentAnimState = StartAnimationPhase2;
            break;
            case EVENT_HIT_GROUND:
                point = playObject.transform.position;
                point.y = Ground.GetInstance().GetHeighGround() + 0.75f;

                Transform[] dust = EffectManager.Instance.SpawDustSplash(point, 0.018f);
                // The first two dust transforms are reparented to the fall body so they move with
                // it. Fewer than two leaves them unparented.
                if (dust != null && dust.Length > 1)
                {
                    dust[0].parent = m_playerFall.transform;
                    dust[1].parent = m_playerFall.transform;
                }

                m_playerFall.LandGround();                

                m_useDrag = true;
            break;
            case EVENT_FALL_PHASE_TWO_END:
                // Stops the LateUpdate loop, so the body stays where it was last moved.
                m_currentAnimState = null;

                if (PlayerRevival.Instance.CanResurrect())
                {
                    SaveMeMenu.GetInstance().ShowMenu();
                    RevivalTimer321.Instance.Play();

                    PlayObjectStorage.GetInstance().CreatePlayObjectByName( "_minigame/SacrificeDevilSheep",
                                                                            m_playerFall.transform.position,
                                                                            Quaternion.identity,
                                                                            null);
                    SacrificeDevilSheepAnim.GetInstance().Play();
                }
                else
                {
                    m_playerFall.End();
                }

                // Looks up the camera sticker among this object's children and unsticks it, which
                // puts the camera controller back into Lerp mode.
                GetComponentInChildren<Cmp_PlayerFallCameraSticker>().IsStickToBody = false;
            break;
        }
    }

    #endregion
}
