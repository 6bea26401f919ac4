/*
 * Keeps the rider's head on the bull face. It plays that emotion on initialization and on each
 * StartFly notice, and reapplies it after a previous emotion state returns, skipping whenever
 * emotions are locked.
 */
using UnityEngine;

public class Cmp_PlayerBullRiderHead : Cmp_PlayerHeadModel, IPlayerBullRider
{
    protected const string HEAD_ANIM_BULL = "onBull";

    [SerializeField]
    private PlayerBullRider bullRider;

    public override void Initialize(bool firstInit)
    {
        EmotionConditionsEnable(false);
        if (!PlayerEmotionManager.IsEmotionLocked)
        {
            AnimateEmotion(PlayerEmotions.ONBULL);
        }
        base.Initialize(firstInit);

        // Registration happens only on the first init, so later reinitializations keep the one
        // existing entry.
        if (firstInit)
        {
            bullRider.AddListener(this);
        }
    }

    public void StartFly()
    {
        if (PlayerEmotionManager.IsEmotionLocked)
        {
            return;
        }
        mHead.PlayFace(HEAD_ANIM_BULL);
        mHead.PlayEyes(HEAD_ANIM_BULL);
    }
	
	protected override void PlayPrevEmotionState()
	{
		base.PlayPrevEmotionState();
		EmotionConditionsEnable(false);
		StartFly();
	}
}
