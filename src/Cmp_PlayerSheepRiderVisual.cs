/*
 * Animates the sheep rider's body and cloak in response to the rider's events: run, jump, stomp
 * collision, landing, death and dismount. Stomps raise a combo counter that chooses the jump-pick,
 * surf-in, surf and yahoo animations. The combo also sets the static JumpState, which the head
 * component reads to pick its face. Consecutive second-variant jumps are counted, and an animation
 * event on that jump plays a narrator sound after several in a row. Each frame the body animation
 * speed follows the player's velocity coefficient unless a jump, hit or dismount has locked it to
 * 1.
 */
using System;
using UnityEngine;

/// <summary>
/// Cmp_PlayerSheepRiderVisual class
/// </summary>
public class Cmp_PlayerSheepRiderVisual : Cmp_VisualBase, IAnimEventListener, IPlayerSheepRider
{
    #region Nested Enum
    /// <summary>
    /// Normal covers plain and pick jumps; ExtraJump sets Serf and Yahoo from the combo count.
    /// </summary>
    public enum JumpStates
    {
        Normal,
        Serf,
        Yahoo,

        Count
    }
    #endregion

    #region Constants
    // extra animation
    private const string EX_ANIMATION_CLOAK = "anim_cloak_animal";

    // extra name
    private const string EX_CLOAK_NAME = "exCloak";

    // body animation params
    private const string ANIMATION_BODY_RUN = "Run";
    private const string ANIMATION_BODY_JUMP = "Jump";
    private const string ANIMATION_BODY_JUMP_PICK = "JumpPick";
    private const string ANIMATION_BODY_IN_SERF = "inSerf";
    private const string ANIMATION_BODY_SERF = "Serf";
    private const string ANIMATION_BODY_YAHOO = "Yahoo";

    // sound's name folder
    private const string SOUND_FOLDER_NAME = "Hero/JumpOn";

	private const string ANIMATION_EVENT_UNIQUE_JUMP = "inJump2";
    
    // body model name
    private const string MODEL_BODY_NAME = "body";

    // head model name
    private const string MODEL_CMP_HEAD_NAME = "head";
    private const string MODEL_ANIM_HEAD_ONSHEEPRUN = "onBull";
    private const string MODEL_ANIM_HEAD_ONSHEEPJUMP = "onSheepJump";

    // combo else serf yahoo
    private const int COMBO_FOR_SERF = 3;
    private const int COMBO_FOR_YAHOO = 10;
    #endregion

    #region Fields
    // count of unique jumps in a row
	private int countUniqueJumpForSay;
	
    // ex animation
    private exSpriteAnimation m_exBody;
    private exSpriteAnimation m_exHand;
    private exSpriteAnimation m_exCloak;
    private exSpriteAnimation m_exSheepHead;

    // player
    private PlayerSheepRider m_playerSheepRider;

    // body model
    private ModelSheme m_modelBody;
    // head headRider in prefab
    [SerializeField] private Cmp_PlayerSheepRiderHead m_modelHead;
    [SerializeField]
    private ModelSheme cmp_HeadRotator;

    // index sound folder
    private int folderIndex = -1;

    // combo skip
    private int comboCount;

    // static
    private static JumpStates _jumpState;

    private bool lockAnimationSpeed = false;
    #endregion

    #region Properties
    /// <summary>
    /// Static, so it is shared by all instances; Cmp_PlayerSheepRiderHead reads it to choose the
    /// jump face.
    /// </summary>
    public static JumpStates JumpState { get { return _jumpState; } private set { _jumpState = value; } }
    #endregion

    #region Life
    public override void Initialize(bool firstInit)
    {
        base.Initialize(firstInit);

        if (firstInit)
        {
            // init
            m_exCloak = transform.FindChild(EX_CLOAK_NAME).GetComponent<exSpriteAnimation>();

            // body
            m_modelBody = transform.FindChild(MODEL_BODY_NAME).GetComponent<ModelSheme>();
            cmp_HeadRotator.AddObjectToParent(m_modelHead.transform, 0);
            m_modelBody.AddObjectToParent(cmp_HeadRotator.transform, 0);

            // animation cloak
            m_modelBody.AddObjectToParent(m_exCloak.transform, 1);

            // event manager
            m_playerSheepRider = playObject.GetComponent<PlayerSheepRider>();
            m_playerSheepRider.AddListener(this);

            // get index sound folder
            folderIndex = SoundsPlayer.Instance.GetFoldexIndex(SOUND_FOLDER_NAME);
        }

		// add anim event
		m_modelBody.AddEvent(ANIMATION_EVENT_UNIQUE_JUMP, ANIMATION_BODY_JUMP+2, this);
		
		countUniqueJumpForSay = 0;
	}

	
	public void AnimEvent(string eventName, ModelSheme mdScheme)
	{
		if (eventName == ANIMATION_EVENT_UNIQUE_JUMP)
		{
			// Jump increments the counter when it starts Jump2, before this event fires. The third
			// Jump2 in a row brings it to 3, which plays the narrator and resets it. A Jump1 or a
			// stomp resets it earlier.
			if (countUniqueJumpForSay > 2)
			{
				// play narrator
				SoundsPlayer.Instance.PlayFolder(
					PlayerSourcesStorage.Instance.AudioSourceJump, 
					folderIndex, 
					QueueType.NotEnqueueForce);
					
					
				// reset counter
				countUniqueJumpForSay = 0;
			}
		}
	}
	
	public void AnimCycleEvent(string animName, ModelSheme mdScheme)
	{
		
	}
	
	
    #endregion

    #region Action
    public void Run()
    {
        m_exCloak.Play(EX_ANIMATION_CLOAK);
        m_modelBody.CurAnimStop();
        // Random.Range with int bounds returns 0 or 1, giving "Run1" or "Run2".
        m_modelBody.Play(ANIMATION_BODY_RUN + (UnityEngine.Random.Range (0, 2) + 1));
        // Running ends the combo and unlocks velocity-based animation speed, and only Run does so.
        comboCount = 0;
        JumpState = JumpStates.Normal;
        lockAnimationSpeed = false;
    }

    void ExtraJump()
    {
        // CollisionWith increments comboCount before calling this. Counts 1–2 play JumpPick, 3
        // plays inSerf and 4–9 play Serf. At 10 the body plays Yahoo and the count drops back to
        // 3, so the next Yahoo comes after seven more stomps (4 through 10).
        if (comboCount == COMBO_FOR_SERF)
        {
            m_modelBody.Play(ANIMATION_BODY_IN_SERF);
            JumpState = JumpStates.Serf;
        }
        else if (comboCount == COMBO_FOR_YAHOO)
        {
            m_modelBody.Play(ANIMATION_BODY_YAHOO);
            JumpState = JumpStates.Yahoo;
            comboCount = COMBO_FOR_SERF;
        }
        else if  (comboCount > COMBO_FOR_SERF)
        {
            m_modelBody.Play(ANIMATION_BODY_SERF);
            JumpState = JumpStates.Serf;
        }
        else
        {
            m_modelBody.Play(ANIMATION_BODY_JUMP_PICK);
            JumpState = JumpStates.Normal;
        }
    }

    public void Jump()
    {
        lockAnimationSpeed = true;

        // A nonzero count means a stomp happened since the last Run, so the combo animation is
        // replayed instead of a plain jump.
        if (comboCount > 0)
        {
            // stoped animation
            m_modelBody.CurAnimStop();

            // extra jump
            ExtraJump();
        }
        else
        {
            // 1 or 2; only variant 2 builds toward the narrator line.
            int jumpVariant = UnityEngine.Random.Range (0, 2) + 1; 

            m_modelBody.Play(ANIMATION_BODY_JUMP + jumpVariant);
            if (jumpVariant == 2)
            { countUniqueJumpForSay++; }
            else countUniqueJumpForSay = 0;
        }

    }

    public void Die()
    {
        lockAnimationSpeed = true;
    }

    public void CollisionWith(string tag, bool isJumpDown)
    {
        // isJumpDown is true when the rider was falling while airborne, which counts as a stomp.
        // It straightens the rider, breaks the narrator streak and extends the combo.
        if (isJumpDown)
        {
            transform.rotation = Quaternion.identity;
			countUniqueJumpForSay = 0;
            comboCount++;
            ExtraJump();
        }

        // Locks speed on any collision, stomp or not.
        lockAnimationSpeed = true;
    }

    public void LandGround()
    {
        // effect
		Vector3 spawnPos = m_modelBody.transform.position; 
        
        EffectManager.Instance.SpawDustSplash(spawnPos,
                                              0.013f, null, true);        
        EffectManager.Instance.SpawDustCloud(spawnPos,
                                              0.009f, null);
       
        // Landing also clears any tilt left from the air.
        transform.rotation = Quaternion.identity;
    }

    public void ChangeToPlayer()
    {
        lockAnimationSpeed = true;
    }
    #endregion
    void Update()
    {        
        // Unlocked, the speed is 1 + 0.25 × VelocityCoef; for example, a coefficient of 2 gives
        // 1.5. Locked, it stays at 1.
        m_modelBody.SetCurAnimSpeed(lockAnimationSpeed ? 1.0f : 1.0f + 0.25f * PlayerVelocityInfo.Instance.VelocityCoef);
    }
}
