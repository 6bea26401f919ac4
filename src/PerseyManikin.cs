/*
 * Drives a display model: it loops run and plays jump once whenever a helmet is set. It registers
 * for the end of jump and then goes back to run. It also forwards animation-name and shader
 * requests to the model.
 */
using UnityEngine;

public class PerseyManikin : MonoBehaviour, IAnimEventListener 
{
    public const string ANIM_NAME_RUN = "run";
    public const string ANIM_NAME_JUMP = "jump";

    [SerializeField]
    private ModelSheme manikinModel;

    [SerializeField]
    private OutfitLinker outfitHelmetLinker;

    [SerializeField]
    private OutfitItem item;

	void Start () 
    {
        // Registering jump as a cycle event is what lets AnimCycleEvent bring the model back to
        // run.
        manikinModel.AddCycleEvent(ANIM_NAME_JUMP, this);
        manikinModel.Play(ANIM_NAME_RUN);
	}

    public void SetHelmet(OutfitItem item)
    {
        // The helmet swap is followed by jump; run resumes when jump ends.
        outfitHelmetLinker.SetOutfitInstance(item);
        manikinModel.Play(ANIM_NAME_JUMP);
    }

    public void PlayAnimation(string animationName)
    {
        // Plays only if the model has an animation by that name.
        manikinModel.PlayIfAnimationExist(animationName);
    }

    public void SetShader(Shader shader)
    {
        manikinModel.SetShader(shader);
    }

    /// <summary>
    /// Вызывается в процессе проигровывания анимации.
    /// </summary>
    /// <param name="eventName">Имя события</param>
    /// <param name="mdScheme">Модель-схема, вызывающая событие</param>
    public void AnimEvent(string eventName, ModelSheme mdScheme)
    {

    }

    /// <summary>
    /// Вызывается по окончанию проигровывания анимации.
    /// </summary>
    /// <param name="animName">Имя анимации</param>
    /// <param name="mdScheme">Модель-схема, вызывающая событие</param>
    public void AnimCycleEvent(string animName, ModelSheme mdScheme)
    {
        switch (animName)
        {
            // Only the end of jump is handled; other cycle events are ignored.
            case ANIM_NAME_JUMP:
                manikinModel.Play(ANIM_NAME_RUN);
            break;
        }
    }
}
