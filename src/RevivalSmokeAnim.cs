/*
 * Plays a one-cycle smoke puff and returns itself to the storage when that cycle ends; Play shifts
 * it 0.15 down in z.
 */
using UnityEngine;

public class RevivalSmokeAnim : PlayObject, IAnimEventListener
{
	private const string ANIM_NAME_SMOKE = "idle";
	
	[SerializeField] private ModelSheme smokeAnim;
	
	public override string GetKeyName()
	{
		return "revivalSmoke";
	}
	
	public override void Initialize(bool firstInit)
	{
		// The cycle listener is registered only on the first init, since later reuses keep it.
		if (firstInit)
		{
			smokeAnim.AddCycleEvent(ANIM_NAME_SMOKE, this);
		}
	}
	
	public void Play(Vector3 pos)
	{
		pos.z -= 0.15f;
		smokeAnim.transform.position = pos;
		smokeAnim.Play(ANIM_NAME_SMOKE);	
	}
	
	public void AnimEvent(string eventName, ModelSheme mdScheme)
	{
	}
	
	public void AnimCycleEvent(string animName, ModelSheme mdScheme)
	{
		if (mdScheme == smokeAnim)
		{
			switch(animName)
			{
			case ANIM_NAME_SMOKE:
				PlayObjectStorage.GetInstance().DeactivatePlayObject(this);
				break;
			}
		}
	}
}
