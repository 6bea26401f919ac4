/*
 * Keeps a dust particle system under the running player and plays footstep sounds. Initialize
 * subscribes to step events on the run animations and to player callbacks. Each left or right step
 * sets the dust alpha from the current speed coefficient and plays a step sound. Landing turns the
 * dust on and makes it loop, while jumping and levitating stop the loop so the dust runs out.
 * Update pins the emitter to the body's x at floor height.
 */
using UnityEngine;

public class Cmp_PlayerEffect : ComponentBase, IAnimEventListener, IPlayer
{
    private const string EVENT_STEP_L = "stepL";
    private const string EVENT_STEP_R = "stepR";
    private const string EVENT_STEP_L2 = "stepL2";
    private const string EVENT_STEP_R2 = "stepR2";

    private float floorOffset;

    private Player         m_player;
    private PlayerSounds   m_playerSounds;
    [SerializeField]
    private ParticleSystem pSysDust;
    [SerializeField]
    private ModelSheme     m_modelBody;

    private Transform eff_DustTransform;
    private Transform bodyTransform;
    private Color clr;

    public override void Initialize(bool firstInit)
    {
        if (firstInit)
        {
            m_player = playObject.GetComponent<Player>();
            m_playerSounds = playObject.GetComponent<PlayerSounds>();
            eff_DustTransform = pSysDust.transform;
            bodyTransform = m_modelBody.transform;

            m_modelBody.AddEvent(EVENT_STEP_L, "run", this);
            m_modelBody.AddEvent(EVENT_STEP_R, "run", this);
            // Reads Cmp_PlayerVisual.RUN_NAME, whose array Cmp_PlayerVisual fills during its own
            // first Initialize, so that must already have run. Names containing 4 or 5 also get
            // the second pair of step events.
            for (int i = 0; i < Cmp_PlayerVisual.RUN_ANIMS_COUNT; i++)
            {
                m_modelBody.AddEvent(EVENT_STEP_L, Cmp_PlayerVisual.RUN_NAME[i], this);
                m_modelBody.AddEvent(EVENT_STEP_R, Cmp_PlayerVisual.RUN_NAME[i], this);
				if(Cmp_PlayerVisual.RUN_NAME[i].Contains("4") || Cmp_PlayerVisual.RUN_NAME[i].Contains("5")){
					m_modelBody.AddEvent(EVENT_STEP_L2, Cmp_PlayerVisual.RUN_NAME[i], this);
                	m_modelBody.AddEvent(EVENT_STEP_R2, Cmp_PlayerVisual.RUN_NAME[i], this);
				}
            }

            m_player.AddListener(this);
			
            if(!QualityEnabler.EnableParticles)
           	{
            	pSysDust.enableEmission = false;
            }
			else
			{
				pSysDust.Play();
			}

            clr = pSysDust.startColor;
        }

		// Runs on every initialization: it re-reads the floor height, hides the dust and sets its
		// alpha to 0, so no dust shows before the first step.
		floorOffset = Ground.GetInstance().GetHeighGround();

        pSysDust.loop = false;
        pSysDust.gameObject.active = false;
        pSysDust.startColor = new Color(clr.r, clr.g, clr.b, 0);
    }

    public void AnimEvent(string eventName, ModelSheme mdScheme)
    {
        switch (eventName)
        {
            case EVENT_STEP_L:
            case EVENT_STEP_R:
                float velocityCoef = PlayerVelocityInfo.Instance.VelocityCoef;
                // The alpha is the square of the speed coefficient, e.g. a coefficient of 0.5
                // gives alpha 0.25. Only the first step pair changes the alpha.
                clr.a = 1.0f * velocityCoef * velocityCoef;
                pSysDust.startColor = clr;
                break;
        }

        // Both step pairs play sounds: true for a left step, false for a right step.
        switch (eventName)
        {
            case EVENT_STEP_L:
            case EVENT_STEP_L2:
                m_playerSounds.PlayRunSounds(true);
                break;
            case EVENT_STEP_R:
            case EVENT_STEP_R2:
                m_playerSounds.PlayRunSounds(false);
                break;
        }
    }

    public void AnimCycleEvent(string animName, ModelSheme mdScheme)
    {
    }

    public void Created()
    {
    }

    void Update()
    {
        Vector3 newPos = eff_DustTransform.position;
        newPos.y = floorOffset;
        newPos.x = bodyTransform.position.x;
        eff_DustTransform.position = newPos;
    }

    public void Invulnerable(float time)
    {
    }

    public void Run()
    {
    }

    public void Jump()
    {
        pSysDust.loop = false;
    }

    public void Die()
    {
    }

    public void DieOf(PlayObject killer)
    {
    }

    public void LandGround()
    {
        pSysDust.loop = true;
        pSysDust.gameObject.active = true;
        // Clears leftover particles before play restarts, and plays only while this component's
        // own object is active.
        pSysDust.Clear(true);

        if(gameObject.active)
        {
            pSysDust.Play();
        }

    }

    public void Levitation()
    {
        pSysDust.loop = false;
    }

    public void CollisionWith(string tag, bool isJumpDown)
    {
    }

    public void PlayerEvent(EPlayerEvent plEvent, object obj)
    {
    }
}
