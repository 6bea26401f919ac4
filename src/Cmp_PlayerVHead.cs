/*
 * Plays eyes and face animations on the head to match the player's run, jump, damage and
 * levitation-without-cloak states. Every handler first records the state, even when
 * PlayerEmotionManager has emotions locked. This lets PlayPrevEmotionState replay the last state
 * later. Jumping turns the emotion conditions off and landing turns them back on.
 */
using UnityEngine;

public class Cmp_PlayerVHead : Cmp_PlayerHeadModel, IPlayer
{
    [SerializeField]
    Player m_player;

    enum PlayerHeadState
    {
        Jump, 
        Run,
        Damage,
        LevitationNoCloak
    };

    private PlayerHeadState state;

    public override void Initialize(bool firstInit)
    {
        // The head condition is reset on every initialization, before the base setup runs.
        // Registering as a listener happens only on the first initialization.
        mHead.ResetCondition();
        base.Initialize(firstInit);
        if (firstInit){
            m_player.AddListener(this);
        }
    }

    public void Run()
    {
        state = PlayerHeadState.Run;
        if(PlayerEmotionManager.IsEmotionLocked)
        {
            return;
        }
        mHead.EmotionConditionEnable(true);
    }

    public void Jump()
    {
        state = PlayerHeadState.Jump;
        if(PlayerEmotionManager.IsEmotionLocked)
        {
            return;
        }
        EmotionConditionsEnable(false);
        mHead.PlayEyes("surprise");

        PlayerEmotions currEmotion = PlayerEmotionManager.GetCurrentEmotion();
        // The jump face plays only in the neutral state; an active emotion keeps its face.
        if (currEmotion == default(PlayerEmotions))
        {
            mHead.PlayFace("jump");
        }
    }

    public void Damage()
    {
        state = PlayerHeadState.Damage;
        if(PlayerEmotionManager.IsEmotionLocked)
        {
            return;
        }

        mHead.PlayEyes("damage");
        mHead.PlayFace("damage");
    }

    public void LevitationNoCloak()
    {
        state = PlayerHeadState.LevitationNoCloak;
        if(PlayerEmotionManager.IsEmotionLocked)
        {
            return;
        }

        mHead.PlayEyes("levitationNoCloak");
        PlayerEmotions currEmotion = PlayerEmotionManager.GetCurrentEmotion();
        // Under SUSPICIOUS or HAPPY the levitation face is skipped, so the emotion's face stays;
        // only the eyes change.
        switch(currEmotion)
        {
            case PlayerEmotions.SUSPICIOUS:
            case PlayerEmotions.HAPPY:
                break;
            default:
                mHead.PlayFace("levitationNoCloak");
                break;
        }
    }

    protected override void PlayPrevEmotionState()
    {
        base.PlayPrevEmotionState();
        // After the base replay, the handler for the recorded state runs again, which still
        // respects the emotion lock.
        switch (state)
        {
            case PlayerHeadState.Run: Run(); break;
            case PlayerHeadState.Jump: Jump(); break;
            case PlayerHeadState.Damage: Damage(); break;
            case PlayerHeadState.LevitationNoCloak: LevitationNoCloak(); break;
        }
    }

    public void Die()
    {
    }

    public void DieOf(PlayObject killer)
    {
    }

    public void LandGround()
    {
        // Landing restores the emotion conditions that Jump disabled.
        EmotionConditionsEnable(true);
    }

    public void Levitation()
    {
    }

    public void CollisionWith(string tag, bool isJumpDown)
    {
    }

    public void PlayerEvent(EPlayerEvent plEvent, object obj)
    {
    }

    public void Created()
    {
    }

    public void Invulnerable(float time)
    {
    }
}
