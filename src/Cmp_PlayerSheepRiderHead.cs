/*
 * Drives the rider's eye and face animations while the player rides a sheep. It listens to the
 * rider for run and jump events and to the emotion manager for emotion changes. Each run or jump
 * either plays the riding expression or leaves the face to the current emotion. The last action is
 * remembered in state so PlayPrevEmotionState can replay it. The face shown on a jump also depends
 * on the static JumpState that Cmp_PlayerSheepRiderVisual sets from its stomp combo.
 */
using UnityEngine;

/// <summary>
/// Cmp_PlayerSheepRiderHead class
/// </summary>
public class Cmp_PlayerSheepRiderHead : Cmp_PlayerHeadModel, PlayerEmotionManager.IListener, IPlayerSheepRider
{
	// state consts
	protected const string HEAD_ANIM_SHEEPRUN = "onBull";
	protected const string HEAD_ANIM_SHEEPJUMP = "onSheepJump";
	
    // state cache
    private string state;

    private static System.Collections.Generic.Dictionary<string, int> ct;
    /// <summary>
    /// Set in Initialize and cleared in Deactivate; while it is null, OnChangeEmotion ignores
    /// emotion changes.
    /// </summary>
    static Cmp_PlayerSheepRiderHead thisRef = null;
    public override void Initialize(bool firstInit)
    {
        base.Initialize(firstInit);

        // The rider's listener list accepts duplicates, so registering only on the first init
        // keeps re-initialized instances from being added twice.
        if (firstInit)
        {
            ((PlayerSheepRider)playObject).AddListener(this);
        }

        EmotionConditionsEnable(true);

        thisRef = this;
        PlayerEmotionManager.AddListener(this);
    }

    public override void Deactivate()
    {
        base.Deactivate();
        PlayerEmotionManager.RemoveListener(this);
        thisRef = null;
    }

    void OnDestroy()
    {
        // Deactivate also removes this object from the emotion manager, so a destroyed head is no
        // longer called back.
        Deactivate();
    }

    public void OnChangeEmotion(PlayerEmotions next, PlayerEmotions prev)
    {
        // Ignores notifications that repeat the same emotion, and those that arrive while this
        // component or its object is inactive.
        if (next != prev)
            if (thisRef != null)
                if (enabled && gameObject != null && gameObject.active)
                    Run();
    }

    public void Run()
    {
        // While emotions are locked, neither the remembered state nor any animation changes.
        if (PlayerEmotionManager.IsEmotionLocked)
            return;

        state = HEAD_ANIM_SHEEPRUN;

		// HAPPY, SUSPICIOUS and SCARY keep emotion conditions on, so the emotion keeps the face;
		// any other emotion turns them off and forces the riding animation on both eyes and face.
		switch (PlayerEmotionManager.GetCurrentEmotion())
		{
		case (PlayerEmotions.HAPPY):
		case (PlayerEmotions.SUSPICIOUS):
		case (PlayerEmotions.SCARY):
			EmotionConditionsEnable(true);
			break;
		default:
			EmotionConditionsEnable(false);
			mHead.PlayEyes(HEAD_ANIM_SHEEPRUN);
			mHead.PlayFace(HEAD_ANIM_SHEEPRUN);
			break;		
		}
    }

    public void Jump()
    {
        if (PlayerEmotionManager.IsEmotionLocked)
            return;

        state = HEAD_ANIM_SHEEPJUMP;

		EmotionConditionsEnable(false);

        mHead.PlayEyes(HEAD_ANIM_SHEEPJUMP);
        // In a Normal jump only the NORMAL emotion swaps the face, and other emotions keep their
        // face; in Serf or Yahoo the face is always "happy".
        if (Cmp_PlayerSheepRiderVisual.JumpState == Cmp_PlayerSheepRiderVisual.JumpStates.Normal)
        {
            switch (PlayerEmotionManager.GetCurrentEmotion())
            {
                case (PlayerEmotions.NORMAL):
                    mHead.PlayFace(HEAD_ANIM_SHEEPJUMP); 
                    break;
            }
        }
        else
        {
            mHead.PlayFace("happy");
        }
    }
	
	protected override void PlayPrevEmotionState()
	{
		base.PlayPrevEmotionState();
		// Replays the last Run or Jump; before either has run, state is null and nothing is
		// replayed.
		switch (state)
		{
		case (HEAD_ANIM_SHEEPRUN):
			Run();
			break;
		case (HEAD_ANIM_SHEEPJUMP):
			Jump();
			break;
		default:
			break;
		}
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
}
