/*
 * Plays the player's revival jump and hands control back to a real player when it ends. Play
 * positions the model, resets cloak life and the helmet, and plays the resurrect line. When
 * AnimCycleEvent reports the end of the jump cycle, it spawns "_persey/Player" where the model
 * stands and restores the emotion and camera. One second later it calls HelmetSheep.NeedSheep and
 * deactivates this object.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerRevivalAnimation : PlayObject, IAnimEventListener
{
	private const string ANIM_NAME_PERSEY_JUMP = "jump";
	
	private const string PERSY_RESURRECT = "Hero/Resurrect";
	
	[SerializeField] private ModelSheme perseyRevivalAnim;
	
	private int resurrectSoundIndex;
	
	public override string GetKeyName()
	{
		return "_persey/StartRevival";
	}
	
	public override void Initialize(bool firstInit)
	{
		// The listener and sound index are set only on the first init; later reuses keep them.
		if (firstInit)
		{
			perseyRevivalAnim.AddCycleEvent(ANIM_NAME_PERSEY_JUMP, this);

			resurrectSoundIndex = SoundsPlayer.Instance.GetFoldexIndex(PERSY_RESURRECT);
		}
	}
	
	public void Play(Vector3 pos)
	{
		perseyRevivalAnim.transform.position = pos;
		perseyRevivalAnim.Play(ANIM_NAME_PERSEY_JUMP);

		PlayerCloakLife.NewLevel();
		
		//обнуляем счетчик на щит
		OutfitItem helmet = OutfitManager.GetOutfitInTypeSlot(OutfitType.HELMET, null);
		if (helmet != null)
			helmet.LevelStart();
		
		SoundsPlayer.Instance.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceReplic, resurrectSoundIndex, QueueType.NotEnqueueForce);
	}
	
	public void AnimEvent(string eventName, ModelSheme mdScheme)
	{
	}
	
	public void AnimCycleEvent(string animName, ModelSheme mdScheme)
	{
		if (mdScheme == perseyRevivalAnim)
		{
			switch(animName)
			{
			case ANIM_NAME_PERSEY_JUMP:
				StartCoroutine(WaitForSheep());
				PlayObjectStorage.GetInstance().CreatePlayObjectByName("_persey/Player", perseyRevivalAnim.transform.position, Quaternion.identity, null, false);
				// Moves this object by -100 on x and +100 on y in its own space, while it stays
				// active for the one-second wait.
				transform.Translate(-100f, 100f, 0f);
				PlayerEmotionManager.UnLockEmotion();
				PlayerEmotionManager.ChangeEmotion(PlayerEmotionManager.GetPreviousEmotion());
				Cmp_CameraSticker cameraSticker = Cmp_CameraStickerBase.currentCameraSticker as Cmp_CameraSticker;
				if(cameraSticker != null)
				{
					cameraSticker.InitRevival();
				}
				break;
			}
		}
	}
	
	private System.Collections.IEnumerator WaitForSheep()
	{
		yield return new WaitForSeconds(1f);

		HelmetSheep.NeedSheep();
		PlayObjectStorage.GetInstance().DeactivatePlayObject(this);
	}
}
